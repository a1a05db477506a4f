/*
 * Shows one card slot of a battle hand. GetCard copies a card's CardInfo into the slot's texts,
 * icons and sprite, and SummonFin empties the slot again. While the slot belongs to the user,
 * Update checks the mana and ready state of the BattleLogic object every frame to decide whether
 * the slot shows the "can play" effect or the mana-shortage notice. Start must run before GetCard
 * or Update, because both use the localization component that Start looks up. Two animator bools,
 * bGet and bMove, are each set by one method and cleared by its partner.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class HandCard : MonoBehaviour {

	public GameObject Card;
	public Text CostText;
	public Image CostImage;
	public Text NameText;
	public Text AKText;
	public Image APImage;
	public Text DPText;
	public Image DPImage;
	public Text HPText;
	public Image HPImage;
	public Text SkillDescText;
	public GameObject ActingEff;			//발동가능 이펙트
	public GameObject disActingBG;			//발동불가능 배경
	public Text disActingText;				//발동불가능 텍스트
	private LocalDesc clocalDesc;

	public Text SkillText;					//유닛카드 정보보기 스킬 타이틀
	public Image skillTypeIcon;				//유닛카드 정보보기 스킬 타입 이미지
	public Sprite attSkillIcon;				//공격 스킬 타입 이미지
	public Sprite defSkillIcon;				//방어 스킬 타입 이미지
	public Sprite supportSkillIcon;			//서포트 스킬 타입 이미지
	public Toggle cardLock;					//카드 잠금
	public GameObject summonFinEff;			//소환 완료시 사라지는 이펙트
	/// <summary>
	/// When false, Update does nothing, and SummonFin clears only Card and the sprite, leaving the
	/// texts and icons untouched.
	/// </summary>
	public bool User = true;

	// Use this for initialization
	void Start () {

		clocalDesc = GameObject.FindGameObjectWithTag ("God").GetComponent<LocalDesc> ();

		if (null != ActingEff) {
			ActingEff.SetActive (false);
			ActingEff.GetComponent<Text>().text = clocalDesc.GetUIMsg(eUIMsg.BATTLE_ACTINGCARD_MSG);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!User)
		{
			return;
		}
		// An empty slot hides the play effect and skips the mana checks, which all read Card.
		if (null == Card) {
			ActingEff.SetActive(false);
			return;
		}

		//코스트 보다 지닌 마나가 많고 플레이어턴과 피격턴이 아닐 경우
		if (GameObject.FindGameObjectWithTag ("GameController").GetComponent<BattleLogic> ().Mana >= Card.GetComponent<CardInfo> ().Cost
		    && GameObject.FindGameObjectWithTag ("GameController").GetComponent<BattleLogic> ().IsReadyState()) {
			// There are three outcomes: with enough mana and a ready battle state the effect
			// shows; with enough mana but no ready state everything is hidden; with too little
			// mana the shortage background and text show.
			ActingEff.SetActive(true);
			disActingBG.SetActive(false);
			disActingText.gameObject.SetActive (false);
		}
		else if (GameObject.FindGameObjectWithTag ("GameController").GetComponent<BattleLogic> ().Mana >= Card.GetComponent<CardInfo> ().Cost){
			ActingEff.SetActive(false);
			disActingBG.SetActive(false);
			disActingText.gameObject.SetActive (false);
		}
		else
		{	
			ActingEff.SetActive(false);
			disActingBG.SetActive(true);
			
			// This branch is reached only when Mana is below Cost, so the value is at least 1; for
			// example, cost 5 with mana 3 gives 2.
			int mannaLack = Card.GetComponent<CardInfo> ().Cost - GameObject.FindGameObjectWithTag ("GameController").GetComponent<BattleLogic> ().Mana;
			// Korean puts the mana word, the amount and the shortage message on one line; other
			// languages put the shortage message first, then a line break, then the amount and the
			// mana word.
			if(clocalDesc.lan == eLan.Korean)
			{
				disActingText.text = clocalDesc.GetUIMsg(eUIMsg.MANA_MSG) + " " + mannaLack + clocalDesc.GetUIMsg(eUIMsg.BATTLE_MANALACK_MSG);
			}
			else
			{
				disActingText.text = clocalDesc.GetUIMsg(eUIMsg.BATTLE_MANALACK_MSG) + "\n" + mannaLack + " " + clocalDesc.GetUIMsg(eUIMsg.MANA_MSG);
			}

			disActingText.gameObject.SetActive (true);
		}



	}

	public void SummonFin()
	{
		if(User)
		{
			Instantiate(summonFinEff,this.gameObject.transform.position,new Quaternion(0,0,0,0));
		}

		// With Card cleared, the next Update for a user slot hides the effect and returns early.
		Card = null;
		this.GetComponent<SpriteRenderer>().sprite = null;

		if(User)
		{
			NameText.text = string.Empty;
			CostText.text = string.Empty;
			CostImage.gameObject.SetActive(false);
			AKText.text = string.Empty;
			APImage.gameObject.SetActive(false);
			DPText.text = string.Empty;
			DPImage.gameObject.SetActive(false);
			HPText.text = string.Empty;
			HPImage.gameObject.SetActive(false);
			SkillDescText.text = string.Empty;
			SkillText.text = string.Empty;
			skillTypeIcon.gameObject.SetActive(false);
			ActingEff.SetActive(false);
			// The lock is switched off before it is hidden, because GetCard shows the toggle
			// without setting its state, so the next card placed here starts unlocked.
			cardLock.isOn = false;
			cardLock.gameObject.SetActive(false);
		}
	}

	public void GetCard(GameObject cardObj)
	{
		CardInfo info = cardObj.GetComponent<CardInfo> ();

		Card = cardObj;
		NameText.text = string.Empty + clocalDesc.GetName(info.CardIdx); 
		CostText.text = string.Empty + info.Cost.ToString ();
		CostImage.gameObject.SetActive(true);
		cardLock.gameObject.SetActive(true);
		// Unit cards show attack, defence, HP and their skill; every other card type blanks those
		// and shows its magic description instead.
		if(info.cardType == eCardType.UNIT)
		{
			AKText.text = string.Empty + info.Attack.ToString();
			APImage.gameObject.SetActive(true);
			DPText.text = string.Empty + info.Defence.ToString();
			DPImage.gameObject.SetActive(true);
			HPText.text = string.Empty + info.Hp.ToString();
			HPImage.gameObject.SetActive(true);

			if(eUnitSkill.NONE != info.unitSkill)
			{
				SkillText.gameObject.SetActive(true);
				SkillText.text = clocalDesc.GetSkillName(info.unitSkill);
				SkillDescText.gameObject.SetActive(true);
				SkillDescText.text = clocalDesc.GetSkillDesc(info.unitSkill);
			}
			else
			{
				SkillText.text = string.Empty;
				SkillText.gameObject.SetActive(false);
				SkillDescText.text = string.Empty;
				SkillDescText.gameObject.SetActive(false);
			}

			//스킬 타입 아이콘.
			if(eUnitSkill.NONE != info.unitSkill)	//스킬없음.
			{
				// The skill type comes from the enum's numeric value: above 20000 is support,
				// 10001 to 20000 is defence, and anything lower is attack. For example, 15000
				// gives defence and 10000 gives attack.
				if(20000 < (int)info.unitSkill)
				{
					skillTypeIcon.sprite = supportSkillIcon;
				}
				else if(10000 < (int)info.unitSkill)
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
		else
		{
			AKText.text = string.Empty;
			APImage.gameObject.SetActive(false);
			DPText.text = string.Empty;
			DPImage.gameObject.SetActive(false);
			HPText.text = string.Empty;
			HPImage.gameObject.SetActive(false);
			SkillDescText.gameObject.SetActive(true);	//에로우 이미지가 보이지 않도록 조정
			SkillDescText.text = clocalDesc.GetMagicDesc(info.CardIdx);	//마법카드 정보보기 설명출력.
			skillTypeIcon.gameObject.SetActive(false);

		}
		this.GetComponent<SpriteRenderer>().sprite = info.Image;

		Animator ani = this.GetComponent<Animator> ();


		// Slots without an Animator simply skip the get animation; on others, bGet stays true
		// until GetAniFin clears it.
		if (null != ani) {
			ani.SetBool ("bGet", true);
		}
	}

	public void GetAniFin()
	{
		Animator ani = this.GetComponent<Animator> ();
		
		if (null != ani) {
			ani.SetBool ("bGet", false);
		}
	}

	/// <summary>
	/// bMove stays true until SetAniFinMoveCard sets it back to false.
	/// </summary>
	public void SetAniMoveCard()
	{
		Animator ani = this.GetComponent<Animator> ();
		
		if (null != ani) {
			ani.SetBool ("bMove", true);

		}
	}
	
	public void SetAniFinMoveCard()
	{
		Animator ani = this.GetComponent<Animator> ();
		
		if (null != ani) {
			ani.SetBool ("bMove", false);
		}
	}
}
