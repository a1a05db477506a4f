/*
 * Tracks a hero's hit points, starting from CardInfo.Hp, through damage and stat changes. Each
 * loss spawns a DamageEff object showing the change, and HPText redraws the label with a colour
 * set by comparing current HP to CardInfo.Hp.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroAI : MonoBehaviour {

	public bool bEnemy;
	public int hpPoint;
	public Text HPPt;
	public GameObject DamageEff;		//대미지 이펙트

	// Use this for initialization
	void Start () {
		hpPoint = this.GetComponent<CardInfo>().Hp;
		
		HPText ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool  DamagedCheckDead(int damage)
	{
		hpPoint -= damage;

		// Negated only for display, so a 30 damage hit shows as "-30".
		damage *= -1;

		SetDamagedAni ();

		Object obj =  Instantiate(DamageEff, transform.localPosition, Quaternion.identity);
		GameObject effobj = obj as GameObject;
		
		effobj.GetComponentInChildren<Text>().text = damage.ToString();

		HPText ();
		
		// Death means HP at or below zero, for example 20 HP hit for 25 leaves -5 and returns
		// true.
		if(hpPoint <= 0)
		{
			return true;
		}
		return false;
	}



	/// <summary>
	/// A positive hp heals with no effect, and a negative one spawns the effect with its own sign.
	/// Death is not reported here, so callers use CheckDead.
	/// </summary>
	public void StatApply(int hp)
	{
		hpPoint += hp;
		
		if(0 > hp)
		{
			SetDamagedAni ();
		}
		
		if (0 > hp) {
			GameObject obj =  Instantiate (DamageEff, transform.localPosition, Quaternion.identity) as GameObject;
			
			obj.GetComponentInChildren<Text> ().text = hp.ToString ();
		}
		
		HPText ();
	}

	public bool CheckDead()
	{
		if(hpPoint <= 0)
		{
			return true;
		}
		
		return false;
	}

	void HPText()
	{
		HPPt.text = "H : " + hpPoint.ToString ();
		
		// Green above the card's base HP, white at exactly base, red below.
		if (hpPoint > this.GetComponent<CardInfo> ().Hp)
		{
			HPPt.color = new Color(0.0f, 255.0f, 0.0f);			//초록
		}
		else if(hpPoint == this.GetComponent<CardInfo>().Hp){
			
			HPPt.color = new Color(255.0f, 255.0f, 255.0f);		//흰색
		}
		else
		{
			HPPt.color = new Color(255.0f, 0.0f, 0.0f);			//빨강
		}
	}

	void SetMoveAni()
	{
		GetComponentInChildren<UnitAnimation> ().SendMessage ("setMoveAni");
	}
	
	void SetIdleAni()
	{
		GetComponentInChildren<UnitAnimation> ().SendMessage ("setIdleAni");
	}
	
	void SetAttackAni()
	{
		GetComponentInChildren<UnitAnimation> ().SendMessage ("setAttackAni");
	}
	
	void SetDamagedAni()
	{
	}



}
