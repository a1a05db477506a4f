/*
 * Fills a card's UI once at Start from the original values in its BCardInfo: art, cost, attack,
 * defence and HP, plus the localized name from the LocalDesc on the object tagged "God". Magic
 * cards hide their three stat badges and show a magic description instead. Units with a skill show
 * the skill's name, description and a type icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInfoRender : MonoBehaviour {
    public Text costText;
    public Text apText;
    public Text dpText;
    public Text hpText;
    public Text NameText;
    public Text SkillText;
    public Text SkillDescText;

    public Image skillTypeIcon;
    public Sprite attSkillIcon;
    public Sprite defSkillIcon;
    public Sprite supportSkillIcon;

	// Use this for initialization
    void Start() {
        LocalDesc cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();

        GetComponent<SpriteRenderer>().sprite = GetComponent<BCardInfo>().GetOriImage();
        costText.text = GetComponent<BCardInfo>().GetOriCost().ToString();
        apText.text = GetComponent<BCardInfo>().GetOriAttack().ToString();
        dpText.text = GetComponent<BCardInfo>().GetOriDefence().ToString();
        hpText.text = GetComponent<BCardInfo>().GetOriHp().ToString();

        NameText.text = cLocalDesc.GetName(GetComponent<BCardInfo>().GetOriIdx());

        SkillText.text = string.Empty;
        SkillDescText.text = string.Empty;

        if (GetComponent<BCardInfo>().GetOriCardType() == eCardType.MAGIC) {
            apText.text = string.Empty;
            dpText.text = string.Empty;
            hpText.text = string.Empty;

            // Deactivating the nearest parent Image hides each stat's background together with its
            // text.
            apText.GetComponentInParent<Image>().gameObject.SetActive(false);
            dpText.GetComponentInParent<Image>().gameObject.SetActive(false);
            hpText.GetComponentInParent<Image>().gameObject.SetActive(false);
            
            //Description
            SkillDescText.text = cLocalDesc.GetMagicDesc(GetComponent<BCardInfo>().GetOriIdx());
        }else if(GetComponent<BCardInfo>().GetOriUnitSkill() != eUnitSkill.NONE) {
            SkillText.text = cLocalDesc.GetSkillName(GetComponent<BCardInfo>().GetOriUnitSkill());
            //Description
            SkillDescText.text = cLocalDesc.GetSkillDesc(GetComponent<BCardInfo>().GetOriUnitSkill());
        }

        // For example, a skill value above DefenceSkillStartNum but not above SupportSkillStartNum
        // shows the defence icon. Values at or below DefenceSkillStartNum show the attack icon,
        // and with no skill the icon object is hidden.
        if(GetComponent<BCardInfo>().GetOriUnitSkill() != eUnitSkill.NONE)
        {
            if((int)eUnitSkill.SupportSkillStartNum < (int)GetComponent<BCardInfo>().GetOriUnitSkill()){
                skillTypeIcon.sprite = supportSkillIcon;                                
            }else if((int)eUnitSkill.DefenceSkillStartNum < (int)GetComponent<BCardInfo>().GetOriUnitSkill()){
                skillTypeIcon.sprite = defSkillIcon;                
            }else{
                skillTypeIcon.sprite = attSkillIcon;                
            }
        }else{
            skillTypeIcon.gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
    void Update() {
	
	}
}
