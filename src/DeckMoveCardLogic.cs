/*
 * Shows one deck card slot: SetCardInfo fills the labels, icons and art from Card, and SetInit
 * blanks them back to the card back. The empty flag set by these two makes BtnClick ignore clicks
 * on a blank slot. Filled slots ask EditDeckLogic to remove them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckMoveCardLogic : MonoBehaviour
{
    public CardInfo Card;
    public Text CostText;
    public Image CostTextIcon;
    public Text NameText;
    public Text AKText;
    public Image AKTextIcon;
    public Text DPText;
    public Image DPTextIcon;
    public Text HPText;
    public Image HPTextIcon;
    public Text SkillText;
    public Text SkillDescText;
    public GameObject popCardRenderInfo;
    public Image skillTypeIcon;
    public Sprite attSkillIcon;
    public Sprite defSkillIcon;
    public Sprite supportSkillIcon;

    public Sprite backCardImage;

    private LocalDesc cLocalDesc;
    private EditDeckLogic cEditDeckLogic;

    /// <summary>
    /// Starts true, so a slot that has never been filled ignores clicks.
    /// </summary>
    private bool empty = true;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Resets the slot to the card-back sprite and clears Card. Every stat icon is hidden, so a
    /// blank slot shows no leftover numbers.
    /// </summary>
    public void SetInit()
    {
        empty = true;
        this.GetComponent<Image>().sprite = backCardImage;
        Card = null;
        CostText.text = string.Empty;
        CostTextIcon.gameObject.SetActive(false);
        NameText.text = string.Empty;
        AKText.text = string.Empty;
        AKTextIcon.gameObject.SetActive(false);
        DPText.text = string.Empty;
        DPTextIcon.gameObject.SetActive(false);
        HPText.text = string.Empty;
        HPTextIcon.gameObject.SetActive(false);
        SkillText.text = string.Empty;
        SkillDescText.text = string.Empty;
        skillTypeIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires Card to be assigned first, since its image, cost and index are read straight away.
    /// </summary>
    public void SetCardInfo()
    {
        empty = false;
        cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();

        // cEditDeckLogic stays unset when no DeckEditController is in the scene.
        if (null != GameObject.FindGameObjectWithTag("DeckEditController"))
        {
            cEditDeckLogic = GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>();
        }
        this.GetComponent<Image>().sprite = Card.Image;
        CostText.text = Card.Cost.ToString();
        NameText.text = cLocalDesc.GetName(Card.CardIdx);

        // Unit cards show attack, defence, HP and skill text. Any other type clears those fields
        // and uses the magic description keyed by CardIdx instead.
        if (Card.cardType == eCardType.UNIT)
        {
            AKText.text = Card.Attack.ToString();
            DPText.text = Card.Defence.ToString();
            HPText.text = Card.Hp.ToString();
            SkillText.text = cLocalDesc.GetSkillName(Card.unitSkill);
            SkillDescText.text = cLocalDesc.GetSkillDesc(Card.unitSkill);

            AKTextIcon.gameObject.SetActive(true);
            DPTextIcon.gameObject.SetActive(true);
            HPTextIcon.gameObject.SetActive(true);
            CostTextIcon.gameObject.SetActive(true);
        }
        else
        {
            AKText.text = string.Empty;
            AKTextIcon.gameObject.SetActive(false);
            
            DPText.text = string.Empty;
            DPTextIcon.gameObject.SetActive(false);
            
            HPText.text = string.Empty;
            HPTextIcon.gameObject.SetActive(false);
            
            SkillText.text = string.Empty;
            skillTypeIcon.gameObject.SetActive(false);

            SkillDescText.text = cLocalDesc.GetMagicDesc(Card.CardIdx);
            CostTextIcon.gameObject.SetActive(true);
        }

        // This check runs for every card type. A non-unit card whose unitSkill is not NONE
        // therefore gets the icon shown again after the else branch hid it.
        if (Card.unitSkill != eUnitSkill.NONE)
        {
            // The icon is picked from the skill's numeric value. Above 20000 gives support, 10001
            // to 20000 gives defence, and anything else gives attack. For example, 15000 selects
            // defSkillIcon.
            if (20000 < (int)Card.unitSkill)
            {
                skillTypeIcon.sprite = supportSkillIcon;
            }
            else if (10000 < (int)Card.unitSkill)
            {
                skillTypeIcon.sprite = defSkillIcon;
            }
            else
            {
                skillTypeIcon.sprite = attSkillIcon;
            }
            skillTypeIcon.gameObject.SetActive(true);
        }
        else
        {
            skillTypeIcon.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BtnClick()
    {
        // SetInit sets this flag, so clicks on a blanked slot do nothing.
        if (empty == true)
        {
            return;
        }
        GameObject.FindGameObjectWithTag("DeckEditController").GetComponent<EditDeckLogic>().RemoveCardDeck(this.gameObject);
    }

    /// <summary>
    /// cEditDeckLogic is only assigned inside SetCardInfo. SetCol therefore relies on SetCardInfo
    /// having run while a DeckEditController existed.
    /// </summary>
    public void SetCol()
    {
        cEditDeckLogic.ShwoCardColSet();
    }

}
