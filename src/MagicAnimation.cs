/*
 * Plays a card's summon, move, arrive and casting visuals by setting Animator bools and spawning
 * effects through the scene object named "EffInfo". Enemy or user variants are chosen from the
 * parent CardMove's bEnemyCard flag. SetInit must run before the other public methods, because it
 * caches the EffInfo and Animator they use, and it also plays the summon effect.
 */
using UnityEngine;

public class MagicAnimation : MonoBehaviour {

	private Animator anim;
	
	private EffInfo cEffInfo;
	
	void Start () {
	
	
	}
	
	public void SetInit()
	{
		cEffInfo=GameObject.Find ("EffInfo").GetComponent<EffInfo>();
		
		anim			=	GetComponent<Animator>();
		
		if(GetComponentInParent<CardMove>().bEnemyCard == true)
		{
			EnemyAni();
		}
		else
		{
			UserAni();
		}
		
	}
	
	public void MoveAni()
	{
		if(GetComponentInParent<CardMove>().bEnemyCard == true)
		{
			// Enemy cards move with bLmove and get the smoke flipped (third argument true, which
			// CastingAni labels flipX); user cards use bRmove unflipped.
			anim.SetBool("bLmove", true);		
			
			cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EFFMoveSmoke(), true, false);
			
		}
		else
		{
			anim.SetBool("bRmove", true);
			
			cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EFFMoveSmoke(), false, false);

		}
	}
	public void EndMoveAni()
	{
		// Clears both direction bools, so the move ends whichever side set one.
		anim.SetBool("bLmove", false);
		anim.SetBool("bRmove", false);
	}
	
	public void ArriveAni()
	{
		if(GetComponentInParent<CardMove>().bEnemyCard == true)
		{		
			cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EFFArriveSmoke(), true, false);
		}
		else
		{		
			cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EFFArriveSmoke(), false, false);
		}

	}
	
	
	private void EnemyAni()
	{
		cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EffEnemySummon(), false, false);
				
		anim.SetBool("bEnemy", true);
		
	}
	
	private void UserAni()
	{
		
		cEffInfo.PlayEffOnce (GetComponentInParent<CardMove>().transform, cEffInfo.EffSummon(), false, false);
		
		anim.SetBool("bUser", true);
	
	}
	
	public void CastingAni(eEFFCastingType effCasingType)
	{
		// The casting effect is placed at the hero position from the parent MagicAI, not at the
		// card itself.
		cEffInfo.PlayEffOnce (
				GetComponentInParent<MagicAI>().GetHeroPos(),
				cEffInfo.EffCastingType(effCasingType), 
				false,//flipX
				false //child 
				);
		anim.SetBool("bUsing", true);
		
	}
	
	public void CastingAniEnd()
	{
	}
}
