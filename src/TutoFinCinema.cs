using UnityEngine;
using UnityEngine.UI;

// 튜토리얼 종료 연출: BattleLogic shows it at the last talk of scene 8 (41040) and stops the cinema there;
// it says the tutorial is over and goes on to the main title.
public class TutoFinCinema : MonoBehaviour {

	public Text tutoLastText;

	private float cinemaETime;
	private float cinemaTime = 3f;

	void Start(){
		tutoLastText.text = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>().GetTextBoxMsg(eTextBoxMsg.TUTO_LAST_MSG);
	}

	void Update(){
		cinemaETime += Time.deltaTime;

		if( cinemaETime > cinemaTime ){
			cinemaETime = 0;
			Application.LoadLevel((int)eIngameScene.MAIN_HOME);
		}
	}
}
