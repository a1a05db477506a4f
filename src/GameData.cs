using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {
	public EffInfo effInfo;

	//버전 정보
	public int MajorVersion;
	public int MinorVersion;
	public int Revision;

	//각 종족을 대표하는 문양 이미지
	public Sprite OMark;
	public Sprite MMark;
	public Sprite AMark;
	public Sprite DMark;
	public Sprite TMark;

	public Sprite OCardInfoTopBG;		//각 상세정보창의 배경 이미지
	public Sprite MCardInfoTopBG;
	public Sprite ACardInfoTopBG;
	public Sprite DCardInfoTopBG;
	public Sprite TCardInfoTopBG;

	public Sprite APSkillIcon;			//스킬 아이콘
	public Sprite DPSkillIcon;
	public Sprite SupSkillIcon;

	public Sprite GPIcon;				//게임 내에서 사용되는 재화 아이콘
	public Sprite SGPIcon;				// ( 여정시 모험에서 보상용도로 주는 것 )
	public Sprite CPIcon;				//현금 재화 아이콘
	

	
	public AudioSource esIntroBGMInfo;		//인트로 배경음악 오디오 소스
	private AudioSource esIntroBGM;
	public AudioSource esMainBGMInfo;		//일반(메인)배경 음악 오디오 소스
	private AudioSource esMainBGM;
	public AudioSource esBattleBGMInfo;		//전투배경 음악 오디오 소스
	private AudioSource esBattleBGM;
	public AudioSource esUnitSummonInfo;	//유닛 소환시 사운드
	private AudioSource esUnitSummon;
	public AudioSource esUnitDeadInfo;		//유닛 죽을시 사운드
	private AudioSource esUnitDead;



	public int normaStonePrice = 2000;		//카드팩 가격 [ N ]
	public int rareStonePrice = 5000;		//[ R ]
	public int sRareStonePrice = 20000;		//[ SR ]
	public int uRareSStonePrice = 1000;		//[ URS ] CP 구매

	public int normaStoneSellPrice = 250;	//카드팩 판매가격 [ N ]
	public int rareStoneSellPrice = 1000;	//[ R ]
	public int sRareStoneSellPrice = 5000;	//[ SR ]
	public int uRareSStoneSellPrice = 250;	//[ URS ] CP 구매
	
	public int heroCashPrice = 900;			//히어로 구매 가격 ( 현금 )
	public int heroGamePointPrice = 60000;	//히어로 구매 가격 ( 게임재화 )
	public int cardPackCashPrice = 300;		//카드팩 구매 가격 ( 현금 )


	// 여정시 모험 
	public List<int> StoryRewardCardIdxList;	//카드 보상 카드 인덱스 목록
	public List<int> StoryRewardCPList;			//CP 보상 CP 수량 목록
	public List<int> StoryRewardSGPList;		//SGP 보상 SGP 수량 목록

	public List<int> StoryTextList;						//텍스트 목록

	public int rewardStageClecr_Arena = 100;			// SGP 보상 AI 난이도 3 클리어 보상값

	public int arenaPlayRewardCnt1 = 1;					//스테이지 보답 갯수 1 1승 보상.
		public int arenaPlayReward1 = 100;				//스테이지 보답 갯수 1 1승 보상.

	public int arenaPlayRewardCnt2 = 5;					//스테이지 보답 갯수 2
		public int arenaPlayReward2 = 10;				//스테이지 보답 5승 보상
	
	public int arenaPlayRewardCnt3 = 10;				//스테이지 보답 갯수 3
		public int arenaPlayReward3 = 25;				//스테이지 보답 10승 보상

	void Start () 
	{		
		esIntroBGM = Instantiate(esIntroBGMInfo) as AudioSource;						//인트로 배경음악 초기화
		DontDestroyOnLoad(esIntroBGM);
		
		esMainBGM = Instantiate(esMainBGMInfo) as AudioSource;					//메인 배경음 초기화
		DontDestroyOnLoad(esMainBGM);

		esBattleBGM = Instantiate(esBattleBGMInfo) as AudioSource;					//배틀 배경음 초기화
		DontDestroyOnLoad(esBattleBGM);
	}
	
	void Update () 
	{
	}

	public void SoundPlayIntroBGM()												//인트로 배경음악재생
	{		
		if (esIntroBGM.isPlaying) {												//재생중이면 다시 호출안함.
			return;
		}
		
		if (esMainBGM.isPlaying) {												//메인 배경음악 재생중일경우 정지시킴.
			esMainBGM.Stop();
		}
		
		esIntroBGM.Play();
	}

	public void SoundPlayMainBGM()												//메인 배경음악 재생
	{
		if (esMainBGM.isPlaying) {												//재생중이면 다시 호출안함.
			return;
		}
		
		if (esBattleBGM.isPlaying) {											//전투음악이 재생중일경우 정지시킴.
			esBattleBGM.Stop();
		} else if(esIntroBGM.isPlaying){										//메인화면 오기전 배경음악 재생중일경우 정지시킴.
			esIntroBGM.Stop();
		}
		
		esMainBGM.Play();
	}

	public void SoundPlayBattleBGM()											//배틀 배경음악 재생
	{
		if("TestCard" == Application.loadedLevelName)						//테스트 카드 일경우 배경음 재생 안함.
		{
			return;
		}
		
		if (esBattleBGM.isPlaying) {											//재생중이면 다시 호출안함.
			return;
		}
		
		if (esMainBGM.isPlaying) {												//메인 배경음악 재생중일경우 정지시킴.
			esMainBGM.Stop();
		}else if(esIntroBGM.isPlaying){										//메인화면 오기전 배경음악 재생중일경우 정지시킴.
			esIntroBGM.Stop();
		}
		
		esBattleBGM.Play();
	}

	public void SoundBGMAllStop()												//모든 BGM 중지
	{
		esMainBGM.Stop();
		esBattleBGM.Stop();
		esIntroBGM.Stop();
	}
	
	public void SoundPlayUnitSummon()											//유닛 소환사운드
	{
		if(null == esUnitSummon)
		{
			esUnitSummon = Instantiate(esUnitSummonInfo) as AudioSource;
		}
		
		if (esUnitSummon.isPlaying) {											//재생중이면 다시 호출안함.
			return;
		}

		esUnitSummon.Play ();
	}

	public void SoundPlayUnitDead()												//유닛 죽을시 사운드
	{
		if(null == esUnitDead)
		{
			esUnitDead = Instantiate(esUnitDeadInfo) as AudioSource;
		}
		
		if (esUnitDead.isPlaying) {											//재생중이면 다시 호출안함.
			return;
		}

		esUnitDead.Play ();
	}


	//============================================= 각 종족별 문양 이미지
	public Sprite GetGodICon(eCardRace race)						//종족별 문양 이미지 반환
	{
		switch(race)
		{
		case eCardRace.MACHINA:
			return MMark;

		case eCardRace.ANGEL:
			return AMark;

		case eCardRace.DEVIL:
			return DMark;

		case eCardRace.ODIN:
			return OMark;

		case eCardRace.TIAMAT:
			return TMark;

		default:
			return null;
		}


	}

	//============================================= 카드팩 가격 관련
	public int GetStonePrice(eCardGrade grade)						//등급별 카드팩 구매가격 반환
	{																//ULTRA_RARE 는 CP로만 구매
		switch (grade)
		{
		case eCardGrade.NORMAL:
			return normaStonePrice;

		case eCardGrade.RARE:
			return rareStonePrice;

		case eCardGrade.SRARE:
			return sRareStonePrice;

		case eCardGrade.URARE:
			return uRareSStonePrice;

		default:
			return 0;
			
		}
	}

	public int GetStoneSellPrice(eCardGrade grade)					//등급별 카드팩 파는 가격 반환
	{
		switch (grade)
		{
		case eCardGrade.NORMAL:
			return normaStoneSellPrice;
			
		case eCardGrade.RARE:
			return rareStoneSellPrice;
			
		case eCardGrade.SRARE:
			return sRareStoneSellPrice;
			
		case eCardGrade.URARE:
			return uRareSStoneSellPrice;
			
		default:
			return 0;			
		}
	}


	//============================================= 여정시 모험 ( 스토리 타입 ) 
	// 여정시 모험 스테이지 보상 카드가 지정되어있다면 알맞은 카드 반환
	public int GetStoryRewardCardIdx(int idx)
	{
		return StoryRewardCardIdxList[idx];
	}

	public int GetStoryRewardCP(int idx)
	{
		return StoryRewardCPList[idx];
	}

	public int GetStoryRewardSGP(int idx)
	{
		return StoryRewardSGPList[idx];
	}

	//여정시 모험 스토리 텍스트.
	public int GetStoryText(int idx)
	{
		return StoryTextList[idx];
	}
}
