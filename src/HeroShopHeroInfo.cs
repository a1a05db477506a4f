/*
 * Runs one hero entry in the shop. Start fills the button labels from HeroShopLogic's localized
 * messages. Each Update shows the price and then checks ownership, and once the hero is owned it
 * disables both buy buttons, shows the owned label and stops polling. The buttons forward heroIdx
 * to HeroShopLogic, and every access finds the controller again by the "HeroShopController" tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroShopHeroInfo : MonoBehaviour {
	public int heroIdx;			//영웅 인덱스
	public Button heroBuyBtn;
	public Button heroCashBuyBtn;
	public Text heroBuyText;
	public Text heroBuyGamePointText;
	public Text heroGetText;	//이미 보유
	public Sprite heroIamge;
	public Text priceText;
	public Text cashPriceText;
	
	private bool heroGeted;


	// Use this for initialization
	void Start () {
	
		heroBuyText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cLocalDesc.
			GetUIMsg (eUIMsg.BTN_BUY_MSG);
		heroBuyGamePointText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cLocalDesc.
			GetUIMsg (eUIMsg.BTN_BUY_MSG);
		heroGetText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cLocalDesc.
			GetUIMsg (eUIMsg.HEROSHOP_GET_BTN_MSG);


	}
	
	// Update is called once per frame
	void Update () {
	
			if (heroGeted)
			{
				return;
			}
		
			//최초로 히어로를 구매하는지 체크 후 0원표시를 출력.
			if(GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().GetHeroCnt() == 1)									
			{
				priceText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cLocalDesc.
					GetUIMsg(eUIMsg.FIRST_BUY_0_CASH_MSG);
				cashPriceText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cLocalDesc.
					GetUIMsg(eUIMsg.FIRST_BUY_0_CASH_MSG);
			}
			else
			{
				priceText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cGameData.heroGamePointPrice.ToString();
				cashPriceText.text = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().cGameData.heroCashPrice.ToString();
			}


			// heroGeted is never reset, so once GetHero returns true the early return above stops
			// all further updates.
			heroGeted = GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().GetHero (heroIdx);
	
			if (heroGeted) 
			{
				heroBuyBtn.interactable = false;
				heroCashBuyBtn.interactable = false;
				heroGetText.gameObject.SetActive(true);
			}
	}

	//idx : 영웅인덱스
	//히어로구매 버튼
	public void HeroBuyBtn(bool cash)
	{//cash가 트루일경우 현금결제
		// The cash flag is passed through unchanged together with this entry's heroIdx.
		GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().HeroBuyBtn (heroIdx, cash);
	}

	//idx : 영웅인덱스
	//히어로상세정보 버튼
	public void HeroDetailBtn()
	{
		GameObject.FindGameObjectWithTag ("HeroShopController").GetComponent<HeroShopLogic> ().HeroDetailBtn (heroIdx);
	}
}
