using UnityEngine;
using UnityEngine.UI;
using ExCore.Net;


public class HeroShopLogic : MonoBehaviour {

	private UserData userData;
	public LocalDesc cLocalDesc;
	private ALLCardInfo allCardData;
	public GameData cGameData;

	public GameObject heroDetailPop;	//영웅 상세정보 팝업
	public GameObject heroDetailPop2;	//영웅 상세정보 팝업2
	public Text heroName;				//영웅 이름
	public Text heroDesc;				//영웅 설명
	public Image heroImage;				//영웅 이미지
	public Image godImage;				//영웅 종족 이미지 원형
	public Text godText;				//영웅 종족 이름
	
	public Text APText;					//영웅 공격패
	public Text DPText;					//영웅 방어패
	public Text HPText;					//영웅 HP
	
	public GameObject waitingServer;
	public bool bWaitingServer;
	
	public Text gpText;		//게임재화
	public Text cpText;		//현금재화

	public Text titleText;
	
	public Text waitingText;
	
	public Scrollbar scrollbarHeroDetailText;	//스크롤 바
	
	private GameObject heroAni;					//영웅 애니메이션
	
	public Text errNotice;						//오류팝업 텍스트
	// Use this for initialization
	void Start () {

		userData = GameObject.FindGameObjectWithTag ("God").GetComponent<UserData> ();
		cLocalDesc = GameObject.FindGameObjectWithTag ("God").GetComponent<LocalDesc> ();
		allCardData = GameObject.FindGameObjectWithTag ("God").GetComponent<ALLCardInfo> ();
		cGameData = GameObject.FindGameObjectWithTag ("God").GetComponent<GameData>();

		cGameData.SoundPlayMainBGM ();

		userData.SetPvPPossibleState (false);

		titleText.text = cLocalDesc.GetUIMsg (eUIMsg.HEROSHOP_TITLE_MSG);

		waitingText.text = cLocalDesc.GetUIMsg (eUIMsg.NET_WAITING_MSG);
	
	}
	
	// Update is called once per frame
	void Update () {
	
			gpText.text = userData.GetGP ().ToString ();
			cpText.text = userData.GetCP ().ToString ();

	}


	//셀렉트 튜토리얼 진행 했는지 체크
	//진행했다면 세이브 클리어 및 유닛판매창으로
	public bool CheckTuto()
	{
		// The tutorial counts as not done while the clear flag is 0.
		if (userData.GetTutoHeroSelectClear() == 0)
		{
			return true;
		}
		
		return false;
	}
	
	public void BtnExit()
	{
		// Leaving also marks the tutorial done, even if nothing was bought.
		if (CheckTuto()) {
			userData.TutoHeroSelectClear();
		}

		Application.LoadLevel(2);
	}


	//영웅이 있는지 없는지 체크
	public bool GetHero(int idx)
	{
		GameObject Hero;
		
		Hero = userData.GetHero (idx);
		
		if( Hero)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	//오류팝업
	private void SetErrNotice(string text)
	{
		errNotice.gameObject.SetActive (true);
		errNotice.text = text;
		// The notice hides itself after 3 seconds.
		errNotice.GetComponent<AutoObjActive> ().SetActiveFalseTime (3.0f);

	}

	public int GetHeroCnt()
	{
		return userData.heroList.Count;
	}

	//히어로 구매 버튼.
	public void HeroBuyBtn(int idx, bool cash)
	{	
		// The button effect plays even when the tap is then ignored.
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer)
		{
			return;
		}

		//2개 이상일경우 결제 가능 재화 체크.
		//현금재화 부족
		if (1 < GetHeroCnt())		
		{
			// Balances are only checked locally when the player already owns more than one hero.
			// With zero or one hero the purchase request is sent without a balance check.
			if (cash) {
				if (cGameData.heroCashPrice > userData.GetCP ())
				{
					
					SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.ERR_NOT_ENOUGH_CASH_MSG));
					return;
				}
			} else {
				if (cGameData.heroGamePointPrice > userData.GetGP ())
				{
					
					SetErrNotice (cLocalDesc.GetUIMsg (eUIMsg.ERR_NOT_ENOUGH_GAMEMONEY_MSG));
					return;
				}
			}
		}
		
		// Set before sending so repeated taps here and in HeroDetailBtn are ignored until
		// BuyHeroOK clears it, on both error and success.
		bWaitingServer = true;
		waitingServer.SetActive (true);
		
		userData.SendBuyHero (idx, cash);
	}



	//영웅 구매관련 처리.
	public void BuyHeroOK(bool bError)
	{
		if (bError)
		{
			waitingServer.SetActive (false);
			bWaitingServer = false;
			return;
		}
		
		waitingServer.SetActive (false);
		bWaitingServer = false;
		
		// While the hero-select tutorial is not yet cleared, the first successful purchase clears
		// it and leaves for scene 2. Otherwise the shop stays open.
		if(CheckTuto())
		{	
			userData.TutoHeroSelectClear();
			Application.LoadLevel (2);
		}
	}

	//영웅 상세정보 버튼.
	public void HeroDetailBtn(int idx)
	{	
		cGameData.effInfo.ButtonEffPlay ();

		if (bWaitingServer)
		{
			return;
		}
		
		heroName.text = cLocalDesc.GetName (idx);
		heroDesc.text = cLocalDesc.GetHeroDesc (idx);
		
		CardInfo info = allCardData.GetHeroCardInfo (idx);
		godText.text = cLocalDesc.GetRaceName (info.cardRace);
		APText.text = info.Attack.ToString();
		DPText.text = info.Defence.ToString();
		HPText.text = info.Hp.ToString();
		
		godImage.sprite = cGameData.GetGodICon (info.cardRace);
		
		heroDetailPop.SetActive (true);
		heroDetailPop2.SetActive (true);
		
		// The instance is kept in heroAni so HeroDetailBackBtn can destroy it.
		heroAni = Instantiate(info.ChrAni, heroImage.transform.position, new Quaternion(0,0,0,0)) as GameObject;
		// The root and every child sprite get the same sorting layer.
		heroAni.GetComponent<SpriteRenderer> ().sortingLayerName = "Must";
		foreach(SpriteRenderer spr in heroAni.GetComponentsInChildren<SpriteRenderer>())
		{
			spr.GetComponent<SpriteRenderer>().sortingLayerName = "Must";
		}
		
	}


	//영웅상세 뒤로가기 버튼.
	public void HeroDetailBackBtn()
	{
		cGameData.effInfo.ButtonEffPlay ();

		Destroy (heroAni);	//애니메이션 삭제
		
		heroDetailPop.SetActive (false);
		heroDetailPop2.SetActive (false);
	}

	//상세팝업에서 사용되는 히어로 애니메이션 가져오기.
	public GameObject GetChrAni(int idx)
	{ 
		CardInfo info = allCardData.GetHeroCardInfo (idx);
		return info.ChrAni;
	}
}
