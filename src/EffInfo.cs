/*
 * Holds a button sound and the effect prefabs. Callers fetch a prefab through one of the getters
 * and pass it to PlayEffOnce, which clones it at a transform's world position. The clone can be
 * mirrored on X or made a child of that transform.
 */
using UnityEngine;
using System.Collections.Generic;

// 이펙트 정보: the effect prefabs of the game, played once where they are asked for (each removes itself by AutoDelEff)
public class EffInfo : MonoBehaviour
{
	public AudioSource esButton;					//버튼 효과음

	public GameObject manaHurryUpEff;
	public GameObject readyButtonDisableEff;
	public GameObject shuffleSetCardEff;
	public GameObject shuffleButtonDisableEff;
	public GameObject moveSmokeEff;
	public GameObject arriveSmokeEff;
	public GameObject enemySummonEff;
	public GameObject summonEff;
	public List<GameObject> applyTypeEffList;		//eEFFApplyType 순서
	public List<GameObject> castingTypeEffList;		//eEFFCastingType 순서

	public void ButtonEffPlay()
	{
		esButton.Play();
	}

	public void PlayEffOnce(Transform pos, GameObject eff, bool flipX = false, bool child = false)
	{
		GameObject effObj = Instantiate(eff, pos.position, new Quaternion(0, 0, 0, 0)) as GameObject;

		if (flipX)
		{
			// This replaces the whole local scale, so any scale the prefab had is lost.
			effObj.transform.localScale = new Vector3(-1, 1, 1);
		}

		if (child)
		{
			// Setting parent after placement keeps the clone's world position, and it then moves
			// with pos.
			effObj.transform.parent = pos;
		}
	}

	public GameObject EFFManaHurryUp()			{ return manaHurryUpEff; }
	public GameObject EFFReadyButtonDisable()	{ return readyButtonDisableEff; }
	public GameObject EFFShuffleSetCard()		{ return shuffleSetCardEff; }
	public GameObject EFFShuffleButtonDisable()	{ return shuffleButtonDisableEff; }
	public GameObject EFFMoveSmoke()			{ return moveSmokeEff; }
	public GameObject EFFArriveSmoke()			{ return arriveSmokeEff; }
	public GameObject EffEnemySummon()			{ return enemySummonEff; }
	public GameObject EffSummon()				{ return summonEff; }

	public GameObject EffApplyType(eEFFApplyType type)
	{
		// The enum's integer value is the index, so the list must hold an entry for every member
		// used, or this throws ArgumentOutOfRangeException.
		return applyTypeEffList[(int)type];
	}

	public GameObject EffCastingType(eEFFCastingType type)
	{
		return castingTypeEffList[(int)type];
	}
}
