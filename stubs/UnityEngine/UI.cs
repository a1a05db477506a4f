// Stand-in for the Unity engine (UnityEngine.UI): UI components that only hold their values.
namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class Text : UIBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f);
        public Font font { get; set; }
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Button : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // value is kept within 0..maxValue, as Unity's Slider.
    public class Slider : UIBehaviour
    {
        float current;
        float max = 1f;

        public float value
        {
            get { return current; }
            // Setting value here raises no change event, unlike Unity's Slider, which invokes
            // onValueChanged when the clamped value changes.
            set { current = System.Math.Clamp(value, 0f, System.Math.Max(0f, max)); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; current = System.Math.Clamp(current, 0f, System.Math.Max(0f, max)); }
        }
    }

    public class Toggle : UIBehaviour
    {
        public bool isOn { get; set; }
    }

    public class Scrollbar : UIBehaviour
    {
    }

    public class Outline : UIBehaviour
    {
    }
}
