using UnityEngine;
using System.Collections.Generic;

// 시나리오 연출 정보: the talks of a scenario cinema (BattleLogic.scenarioInfo, outroScenarioInfo,
// HeroAllAttackScenarioCinema) in speaking order, odd lines by the enemy and even lines by the user,
// then its help pictures; and the tip shown at the end of the stage.
public class ScenarioCinemaInfo : MonoBehaviour {

	public List<int> talkNumList;			// 대사 번호 (LocalDesc.GetScenarioTalk)
	public List<Sprite> helpBGList;			// 도움말 그림
	public Sprite userTalkChr;
	public Sprite enemyTalkChr;
	public GameObject TipUIStageEnd;		// 스테이지 종료 팁

	private int talkCnt;					// 지나간 대사 수

	public bool CheckRemainCinema(){
		return talkCnt < talkNumList.Count;
	}

	public void DeleteScenarioCinema(){
		if( CheckRemainCinema() ){
			talkCnt++;
		}
	}

	public int GetTalkNum(){
		if( CheckRemainCinema() ){
			return talkNumList[talkCnt];
		}
		return 0;
	}

	public bool GetUser(){
		return 1 == talkCnt % 2;
	}

	public Sprite GetTalkChr(){
		if( GetUser() ){
			return userTalkChr;
		}
		return enemyTalkChr;
	}

	public string GetTalk(){
		return GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>().GetScenarioTalk(GetTalkNum());
	}

	public Sprite GetHelpBG(){
		if( 0 < helpBGList.Count ){
			return helpBGList[0];
		}
		return null;
	}

	public void DeleteHelpBG(){
		if( 0 < helpBGList.Count ){
			helpBGList.RemoveAt(0);
		}
	}

	public void PlayTipUIStageEnd(){
		TipUIStageEnd.SetActive(true);
	}
}
