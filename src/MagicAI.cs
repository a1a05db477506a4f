/*
 * Runs one magic card in battle. SetInit copies the card's stats from its CardInfo and fills the
 * name, description and cost labels. CastingMagic plays the cut scene and the casting animation,
 * posts a notice, then runs ApplyWholeMagic and UsingMagic. UsingMagic switches on the magic type
 * of the card summoned at the using position and passes the side lists to effect helpers; these
 * change units and heroes through UnitAI calls and set bDestroyState on positions whose unit died.
 * SetInit must run before anything that uses cBattleLogic, and CastingMagic must run before the
 * helpers that read the stored fields.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MagicAI : MonoBehaviour
{
	/// <summary>
	/// Found by tag in SetInit; every method that reaches battle state, heroes or localized text
	/// needs SetInit to have run first.
	/// </summary>
	BattleLogic cBattleLogic;

	/// <summary>
	/// Filled in SetInit, read by CastingMagic to build the notice message, and emptied by Update
	/// once the casting timer runs out.
	/// </summary>
	public Text nameText;
	public Text skillDescText;
	public Text costText;

	/// <summary>
	/// Must be assigned before SetInit, which copies its stats and types into the fields below; the
	/// effect helpers also read equal stats, unitSkill, magicTargetHeroForbid and effApplyType
	/// straight from it.
	/// </summary>
	public CardInfo cCardInfo;

	/// <summary>
	/// Chooses the enemy cut scene in CastingMagic and the enemy hero in GetHeroPos; the effect
	/// helpers instead pick sides from the caster card's CardMove.bEnemyCard.
	/// </summary>
	public bool bEnemy;
	/// <summary>
	/// Copied from cCardInfo in SetInit; magicAp, magicDp and magicHp are the amounts the effect
	/// helpers pass to StatApply, EqualStatApply and MagicPhysicalDamaged.
	/// </summary>
	public int magicCost;
	public int magicAp;
	public int magicDp;
	public int magicHp;
	public int magicMaxhp;
	public eMagicType magicType;
	public eEFFCastingType effCastingType;
	public eEFFApplyType effApplyType;
	
	/// <summary>
	/// Chosen board position for single-target and row effects. Several helpers check it for null,
	/// but InnerFire, ArmorMaterial, AtSpg, Repentance, BurntOffering and Devastate dereference it
	/// directly, so those magic types need it set.
	/// </summary>
	public GameObject targetPos;

	/// <summary>
	/// Set by CastingMagic. UsingMagic and the parameterless helpers reach the caster MagicAI
	/// through this position's BattlePosInfo.cardSummonInfo, so they throw if called before a cast.
	/// </summary>
	private GameObject usingCardInfo = null;
	/// <summary>
	/// Caster-side and opposing-side position lists, also stored by CastingMagic; helpers whose
	/// parameters have the same names use those parameters instead.
	/// </summary>
	private List<GameObject> usingSidePosList;
	private List<GameObject> targetSidePosList;

	public GameObject attackCutScene;
	public GameObject eAttackCutScene;

	/// <summary>
	/// Backgrounds for the attack cut scene, picked by GetAttackCutSceneBack from castingObj's card
	/// race.
	/// </summary>
	public Sprite machinaBack;
	public Sprite angelBack;
	public Sprite devilBack;
	public Sprite odinBack;
	public Sprite tiamatBack;
	/// <summary>
	/// Unit whose card image, race and name fill the cut scene; it must carry a UnitAI component.
	/// </summary>
	public GameObject castingObj;

	/// <summary>
	/// bCasting starts the label-clearing timer in Update; castingETime adds up frame time until it
	/// passes castingTime, in seconds.
	/// </summary>
	bool bCasting = false;
	float castingETime = 0.0f;
	float castingTime = 2.0f;

	void Start()
	{

	}

	public void SetInit()
	{
		// Needs an object tagged GameController with a BattleLogic component; without one this
		// line throws.
		cBattleLogic = GameObject.FindGameObjectWithTag ("GameController").GetComponent<BattleLogic> ();
		// Labels are emptied before being refilled below.
		nameText.text = string.Empty;
		skillDescText.text = string.Empty;
		costText.text = string.Empty;
		
		// magicMaxhp starts equal to magicHp.
		magicCost = cCardInfo.Cost;
		magicAp   = cCardInfo.Attack;
		magicDp   = cCardInfo.Defence;
		magicHp   = cCardInfo.Hp;
		magicMaxhp= magicHp;
		magicType = cCardInfo.magicType;
		
		effCastingType = cCardInfo.effCastingType;
		effApplyType   = cCardInfo.effApplyType;
		// Finds the child by the name Ani; SetBattleMagicCardInfo relies on the same child name.
		transform.FindChild ("Ani").GetComponent<SpriteRenderer> ().sprite = cCardInfo.BattleCardImage;
		// Multiplies the current scale, so each further SetInit call triples it again: 1 becomes
		// 3, then 9.
		transform.localScale *= 3;
		// Name and description come from the localized table by card index; costText shows the
		// cost as a plain integer.
		nameText.text = cBattleLogic.cLocalDesc.GetName (cCardInfo.CardIdx);
		skillDescText.text = cBattleLogic.cLocalDesc.GetMagicDesc (cCardInfo.CardIdx);
		costText.text = magicCost.ToString ();


		// Initializes the first MagicAnimation found on this object or its children, after the
		// card data above is in place.
		GetComponentInChildren<MagicAnimation> ().SetInit ();
	}

	/// <summary>
	/// Acts only while a cast is in progress. Once the summed frame time passes castingTime, it
	/// resets the timer, ends the casting state and blanks all three labels. With castingTime 2.0
	/// and frames of 0.5 s, the sums run 0.5, 1.0, 1.5, 2.0, 2.5, so the labels clear on the fifth
	/// frame, because 2.0 is not greater than 2.0.
	/// </summary>
	void Update ()
	{
		if( true == bCasting ) {
			castingETime += Time.deltaTime;
			if (castingETime > castingTime) {
				castingETime = 0.0f;
				bCasting = false;
				nameText.text = string.Empty;
				skillDescText.text = string.Empty;
				costText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Reapplies only the battle image to the Ani child, leaving stats, labels and scale unchanged.
	/// </summary>
	public void SetBattleMagicCardInfo()
	{
		transform.FindChild ("Ani").GetComponent<SpriteRenderer> ().sprite = cCardInfo.BattleCardImage;
	}

	/// <summary>
	/// Returns the enemy hero's transform when bEnemy is set, otherwise the player hero's;
	/// cBattleLogic must already be set by SetInit.
	/// </summary>
	public Transform GetHeroPos()
	{
		if( bEnemy )
			return cBattleLogic.GetComponent<BattleLogic> ().enemyHero.transform;
		else
			return cBattleLogic.GetComponent<BattleLogic> ().hero.transform;
	}

	/// <summary>
	/// Maps castingObj's card race to one of the five background sprites; any other race returns
	/// null, and that null is assigned to the Back renderer.
	/// </summary>
	Sprite GetAttackCutSceneBack()
	{
		switch (castingObj.GetComponent<UnitAI> ().cCardInfo.cardRace) {
		case eCardRace.MACHINA:
			return machinaBack;
		case eCardRace.ANGEL:
			return angelBack;
		case eCardRace.DEVIL:
			return devilBack;
		case eCardRace.ODIN:
			return odinBack;
		case eCardRace.TIAMAT:
			return tiamatBack;
		}
		return null;
	}

	/// <summary>
	/// Fills a cut scene object by child name. Sprite renderers named Chr and Back get the caster
	/// unit's battle image and race background. NameText gets the caster unit's localized name,
	/// SkillText gets this magic card's name, and the cost, AP, DP, HP and talk labels are cleared.
	/// Children with other names are left as they are. GetComponentsInChildren is called without
	/// includeInactive, so inactive children are skipped.
	/// </summary>
	void AttackCutScenePlay(GameObject obj)
	{
		SpriteRenderer[] objChilds = obj.GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < objChilds.Length; i++) {
			if( "Chr" == objChilds[i].name )
			{
				objChilds[i].sprite = castingObj.GetComponent<UnitAI>().cCardInfo.BattleCardImage;
			}
			else if( "Back" == objChilds[i].name )
			{
				objChilds[i].sprite = GetAttackCutSceneBack();
			}
		}
		
		Text[] objTextChilds = obj.GetComponentsInChildren<Text> ();
		for (int i = 0; i < objTextChilds.Length; i++) {
			if( "NameText" == objTextChilds[i].name )
			{
				objTextChilds[i].text =	cBattleLogic.cLocalDesc.GetName(castingObj.GetComponent<UnitAI>().cCardInfo.CardIdx);
			}
			else if( "CostText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = string.Empty;
			}
			else if( "APText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = string.Empty;
			}
			else if( "DPText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = string.Empty;
			}
			else if( "HPText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = string.Empty;
			}
			else if( "TalkText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = string.Empty;
			}
			else if( "SkillText" == objTextChilds[i].name )
			{
				objTextChilds[i].text = cBattleLogic.cLocalDesc.GetName(cCardInfo.CardIdx);
			}
		}
	}

	/// <summary>
	/// Entry point for a cast, and the order matters. The cut scene and casting animation start
	/// first. The three arguments are stored for the helpers. The notice is built from nameText and
	/// skillDescText before bCasting lets Update clear them. ApplyWholeMagic runs before
	/// UsingMagic, so any whole-screen effect starts ahead of the stat changes.
	/// </summary>
	public void CastingMagic( GameObject iusingCardInfo, List<GameObject> iusingSidePosList, List<GameObject> itargetSidePosList )
	{
		// bEnemy decides which of the two cut scene objects is filled.
		if (bEnemy) {
			AttackCutScenePlay(cBattleLogic.cutEnemy);
		} else {
			AttackCutScenePlay(cBattleLogic.cutUser);
		}
		
		usingCardInfo = iusingCardInfo;
		usingSidePosList = iusingSidePosList;
		targetSidePosList = itargetSidePosList;

		// Uses the effCastingType of the MagicAI on the card summoned at the using position,
		// looked up through that position rather than taken from this instance.
		GetComponentInChildren<MagicAnimation> ().CastingAni (usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effCastingType);

		// Moves the sprite and the canvas onto the Must sorting layer, with canvas order 4, for
		// the duration of the cast.
		GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Must";
		GetComponentInChildren<Canvas> ().sortingLayerName = "Must";
		GetComponentInChildren<Canvas> ().sortingOrder = 4;


		// Gives the Rigidbody2D an upward velocity of 0.5 units per second; the Vector3 converts
		// implicitly to Vector2 and drops z.
		GetComponent<Rigidbody2D>().velocity = new Vector3(0.0f,0.5f,0.0f);         
		// The message is the name, a space, the localized magic message, then the description with
		// no separator added.
		string castingMsg = nameText.text + " " + cBattleLogic.cLocalDesc.GetUIMsg( eUIMsg.BATTLE_MAGIC_MSG ) + skillDescText.text;
		cBattleLogic.BattleNoticeMsg (castingMsg, bEnemy);

		// Starts the two-second timer in Update that blanks the labels read just above.
		bCasting = true;

 		ApplyWholeMagic ();
		UsingMagic ();
	}

	/// <summary>
	/// Dispatches on the magic type of the caster card's MagicAI; the local variable hides this
	/// instance's field of the same name. Damage types aim at targetSidePosList, STAT_APPLY_UNIT
	/// types at usingSidePosList and STAT_APPLY_EUNIT types at targetSidePosList. A count of 1
	/// means only targetPos, and 0 means every unit in the list. Types with no matching case fall
	/// to default and change nothing.
	/// </summary>
	public void UsingMagic()
	{
		eMagicType magicType = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicType;
		
		switch (magicType) 
		{
		// Count 1: only the unit at targetPos takes magicAp as magic physical damage.
		case eMagicType.PHYSICAL_DAMAGE_UNIT_1:
			UsingMagicPhysicalDamageUnit(1, usingCardInfo, targetSidePosList);
			break;
		// Row variants match positions against targetPos: the HROW helpers compare vRow and the
		// VROW helpers compare hRow.
		case eMagicType.PHYSICAL_DAMAGE_UNIT_HROW_ALL:
			UsingMagicPhysicalDamageUnitHrow(usingCardInfo, targetSidePosList);
			break;
		case eMagicType.PHYSICAL_DAMAGE_UNIT_VROW_ALL:
			UsingMagicPhysicalDamageUnitVrow(usingCardInfo, targetSidePosList);
			break;
		case eMagicType.PHYSICAL_DAMAGE_UNIT_ALL:
			UsingMagicPhysicalDamageUnit(0, usingCardInfo, targetSidePosList);
			break;
		// Plays the caster's apply effect over the whole screen once, then damages every unit on
		// both sides, the opposing list first.
		case eMagicType.PHYSICAL_DAMAGE_ALL:
			cBattleLogic.EffWholeApply(usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effApplyType, false);
			UsingMagicPhysicalDamageUnitALL(usingCardInfo, targetSidePosList);
			UsingMagicPhysicalDamageUnitALL(usingCardInfo, usingSidePosList);
			break;
		// Hits the hero opposite the caster card: an enemy card damages cBattleLogic.hero, a
		// player card damages enemyHero.
		case eMagicType.PHYSICAL_DAMAGE_EHERO:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )	UsingMagicPhysicalDamageHero(usingCardInfo, cBattleLogic.hero );
			else																										UsingMagicPhysicalDamageHero(usingCardInfo, cBattleLogic.enemyHero );
			break;

		// STAT_APPLY_UNIT types apply to the caster's own side; the HP_UP variants also pass
		// magicHp as StatApply's fourth argument.
		case eMagicType.STAT_APPLY_UNIT_1:
			UsingMagicStatApplyUnit(1, usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_HROW_ALL:
			UsingMagicStatApplyUnitHrow(usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_VROW_ALL:
			UsingMagicStatApplyUnitVrow(usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_ALL:
			UsingMagicStatApplyUnit(0, usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_HP_UP_1:
			UsingMagicStatApplyUnitHpUp(1, usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_HP_UP_HROW_ALL:
			UsingMagicStatApplyUnitHpUpHrow(usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_HP_UP_VROW_ALL:
			UsingMagicStatApplyUnitHpUpVrow(usingCardInfo, usingSidePosList);
			break;
		case eMagicType.STAT_APPLY_UNIT_HP_UP_ALL:
			UsingMagicStatApplyUnitHpUp(0, usingCardInfo, usingSidePosList);
			break;

		// STAT_APPLY_EUNIT types use the same helpers on the opposing side.
		case eMagicType.STAT_APPLY_EUNIT_1:
			UsingMagicStatApplyUnit(1, usingCardInfo, targetSidePosList);
			break;
		case eMagicType.STAT_APPLY_EUNIT_HROW_ALL:
			UsingMagicStatApplyUnitHrow(usingCardInfo, targetSidePosList);
			break;
		case eMagicType.STAT_APPLY_EUNIT_VROW_ALL:
			UsingMagicStatApplyUnitVrow(usingCardInfo, targetSidePosList);
			break;
		case eMagicType.STAT_APPLY_EUNIT_ALL:
			UsingMagicStatApplyUnit(0, usingCardInfo, targetSidePosList);
			break;

		case eMagicType.ROCK_SPIRIT:
			UsingMagicRockSprit(usingCardInfo, usingSidePosList, targetSidePosList );
			break;
		case eMagicType.INNER_FIRE:
			UsingMagicInnerFire(usingCardInfo);
			break;
		case eMagicType.MIND_BLAST:
			UsingMagicMindBlast(targetSidePosList);
			break;
		case eMagicType.ARMOR_MATERIAL:
			UsingMagicArmorMaterial();
			break;
		case eMagicType.AT_SPG:
			UsingMagicAtSpg();
			break;
		case eMagicType.REPENTANCE:
			UsingMagicRepentance();
			break;
		case eMagicType.BURNT_OFFERING:
			UsingMagicBurntOffering();
			break;
		case eMagicType.SHOUT_FROM_ABOVE:
			// Sets both action-forbid flags on BattleLogic, so the effect covers both sides; no
			// unit is touched here.
			cBattleLogic.actForbidUnit = true;
			cBattleLogic.actForbidEUnit = true;
			break;
		case eMagicType.ECLIPSE:
			// Takes 2 from the caster side's maximum mana and plays that side's mana-use
			// particles, then removes the HP of every non-hero unit on both boards.
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
			{
				cBattleLogic.EnemyMaxMana -= 2;
				cBattleLogic.effEnemyManaUse.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				cBattleLogic.MaxMana -= 2;
				cBattleLogic.effManaUse.GetComponent<ParticleSystem>().Play();
			}
			// Uses BattleLogic's full userList and enemyList rather than the stored side lists.
			UsingMagicEclipse(cBattleLogic.userList);
			UsingMagicEclipse(cBattleLogic.enemyList);
			break;
		case eMagicType.DEVASTATE:
			UsingMagicDevastate();
			break;
		case eMagicType.SURVIVORS_HATE:
			UsingMagicSurvivorsHate(usingSidePosList, targetSidePosList );
			break;
		case eMagicType.MASS_OVERRUN:
			UsingMagicMassOverrun(usingSidePosList, targetSidePosList );
			break;
		case eMagicType.RETURN_TO_HELL:
			UsingMagicReturnToHell(usingSidePosList);
			break;
		case eMagicType.BOTTOMS:
			UsingMagicBottoms(usingSidePosList);
			break;
		case eMagicType.ENERGY_RESERVE:
			UsingMagicEnergyReserve();
			break;
		case eMagicType.OVER_EVOLVE:
			UsingMagicOverEvolve(usingSidePosList);
			break;
		// Raises both the extra maximum mana counter and the maximum mana of the caster side by
		// one.
		case eMagicType.FALLOW:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
			{
				cBattleLogic.enemyExtraMaxMana++;
				cBattleLogic.EnemyMaxMana ++;
				cBattleLogic.effEnemyManaUP.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				cBattleLogic.extraMaxMana++;
				cBattleLogic.MaxMana ++;
				cBattleLogic.effManaUP.GetComponent<ParticleSystem>().Play();
			}
			break;
		case eMagicType.CLUSTER:
			UsingMagicCluster(usingSidePosList);
			break;
		case eMagicType.DEADLY_POISON:
			UsingMagicDeadlyPoison();
			break;
		// EQUAL_STAT types pass magicAp, magicDp and magicHp to EqualStatApply instead of
		// StatApply.
		case eMagicType.EQUAL_STAT_APPLY_EUNIT_1:
			UsingMagicEqualStatApplyUnit(1, usingCardInfo, targetSidePosList);
			break;
		case eMagicType.EQUAL_STAT_APPLY_EUNIT_HROW_ALL:
			break;
		case eMagicType.EQUAL_STAT_APPLY_EUNIT_VROW_ALL:
			break;
		case eMagicType.EQUAL_STAT_APPLY_EUNIT_ALL:
			UsingMagicEqualStatApplyUnit(0, usingCardInfo, targetSidePosList);
			break;
		// Covers both sides, the caster side first; heroes are skipped.
		case eMagicType.EQUAL_STAT_APPLY_ALL_ONLY_UNIT:
			UsingMagicEqualStatApplyUnitOnlyUnit(usingCardInfo, usingSidePosList );
			UsingMagicEqualStatApplyUnitOnlyUnit(usingCardInfo, targetSidePosList );
			break;
		case eMagicType.EQUAL_STAT_APPLY_UNIT_1:
			UsingMagicEqualStatApplyUnit(1, usingCardInfo, usingSidePosList);
			break;
		case eMagicType.EQUAL_STAT_APPLY_UNIT_ALL:
			UsingMagicEqualStatApplyUnit(0, usingCardInfo, usingSidePosList);
			break;
		// Gives the card's unitSkill to the unit at targetPos only; the ALL variant covers the
		// whole caster side.
		case eMagicType.SKILL_APPLY_UNIT_1:
			UsingMagicSkillAplly(usingCardInfo);
			break;
		case eMagicType.SKILL_APPLY_UNIT_ALL:
			UsingMagicSkillApllyUnitAll(usingCardInfo, usingSidePosList);
			break;
		// The helper applies the stats to every unit on the opposing side, then raises the
		// caster's own hero.
		case eMagicType.GRAND_WITCH:
			UsingMagicGrandWitch(0, usingCardInfo, targetSidePosList);
			break;
		// Unlike STAT_APPLY_UNIT_ALL, this skips the hero-forbid check and the per-unit animation,
		// and it uses BattleLogic's full lists for both sides after one whole-screen effect.
		case eMagicType.STAT_APPLY_ALL:
			cBattleLogic.EffWholeApply(usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effApplyType, false);
			UsingMagicStatApplyUnitALL(usingCardInfo, cBattleLogic.userList);
			UsingMagicStatApplyUnitALL(usingCardInfo, cBattleLogic.enemyList);
			break;
		// STAT_APPLY_HERO targets the caster's own hero; STAT_APPLY_EHERO below targets the
		// opposing one.
		case eMagicType.STAT_APPLY_HERO:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard ) UsingMagicStatApplyHero(usingCardInfo, cBattleLogic.enemyHero);
			else																						   			    UsingMagicStatApplyHero(usingCardInfo, cBattleLogic.hero);
			break;
		case eMagicType.STAT_APPLY_EHERO:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard ) UsingMagicStatApplyHero(usingCardInfo, cBattleLogic.hero);
			else                                   												   UsingMagicStatApplyHero(usingCardInfo, cBattleLogic.enemyHero);
			break;
		case eMagicType.SACRED_BEAST:
			UsingMagicSacredBeast();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Starts a whole-screen effect for five apply types read from the caster card's MagicAI; any
	/// other type does nothing here. GRANDWITCH, NETHERLORDSSTAFF and SHOUTFROMABOVE always pass
	/// false as the second argument, while WELCOMETOHELL and SACREDBEAST pass true when the caster
	/// is an enemy card.
	/// </summary>
	void ApplyWholeMagic()
	{
		switch (usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().effApplyType) 
		{
		case eEFFApplyType.GRANDWITCH:
			cBattleLogic.EffWholeApply( eEFFApplyType.GRANDWITCH, false );
			break;
		case eEFFApplyType.NETHERLORDSSTAFF:
			cBattleLogic.EffWholeApply( eEFFApplyType.NETHERLORDSSTAFF, false );
			break;
		case eEFFApplyType.SHOUTFROMABOVE:
			cBattleLogic.EffWholeApply( eEFFApplyType.SHOUTFROMABOVE, false );
			break;
		case eEFFApplyType.WELCOMETOHELL:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard ) cBattleLogic.EffWholeApply( eEFFApplyType.WELCOMETOHELL, true );
			else																											cBattleLogic.EffWholeApply( eEFFApplyType.WELCOMETOHELL, false );
			break;
		case eEFFApplyType.SACREDBEAST:
			if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard ) cBattleLogic.EffWholeApply( eEFFApplyType.SACREDBEAST, true );
			else																											cBattleLogic.EffWholeApply( eEFFApplyType.SACREDBEAST, false);
			break;
		}
	}

	/// <summary>
	/// Shared body for the stat helpers. Heroes are skipped when the card forbids hero targets, and
	/// the apply animation plays first. With hpUP, StatApply gets magicHp as both its third and
	/// fourth arguments; without it the fourth is 0. Equal stats are set when any of the card's
	/// equal values differs from -1, so -1 marks an unused one. A position whose unit CheckDead
	/// reports dead gets bDestroyState.
	/// </summary>
	void UsingMagicStatApply(MagicAI magic, GameObject TatgetPos, bool hpUP)
	{
		if (true == magic.cCardInfo.magicTargetHeroForbid) {
			if( true == TatgetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero )
				return;
		}

		TatgetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		if (true == hpUP) {
			// Example: magicAp 1, magicDp 0 and magicHp 2 send StatApply(1, 0, 2, 2).
			TatgetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().StatApply (magic.magicAp, magic.magicDp, magic.magicHp, magic.magicHp);
		}
		else {
			// Checks the card's own values, which SetInit copied into magicAp, magicDp and
			// magicHp. Attack, Defence and Hp all 0 skip the call; Attack 2 sends (2, magicDp,
			// magicHp, 0).
			if( (0 != magic.cCardInfo.Attack) || (0 != magic.cCardInfo.Defence) || (0 != magic.cCardInfo.Hp) )
				TatgetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().StatApply (magic.magicAp, magic.magicDp, magic.magicHp, 0);
		}

		// Example: EqualAttack 3 with the other two at -1 passes (3, -1, -1), and the -1 values go
		// through unchanged.
		if ((-1 != magic.cCardInfo.EqualAttack) || (-1 != magic.cCardInfo.EqualDefence) || (-1 != magic.cCardInfo.EqualHp)) {
			TatgetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().EqualStatApply (magic.cCardInfo.EqualAttack, magic.cCardInfo.EqualDefence, magic.cCardInfo.EqualHp);
		}
		// Dead units are only flagged on their position; nothing here removes them.
		if (true == TatgetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead ()) {
			TatgetPos.GetComponent<BattlePosInfo> ().bDestroyState = true;
		}
	}

	/// <summary>
	/// ApplyCnt 1 applies only to targetPos, and only when it is set and holds a unit. ApplyCnt 0
	/// applies to every unit position in the list. Any other count applies to the first that many
	/// unit positions in list order: with count 2 and a list of empty, unit, unit, unit, indexes 1
	/// and 2 are hit. The parameters hide the fields of the same names.
	/// </summary>
	void UsingMagicStatApplyUnit(int ApplyCnt, GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if (1 == ApplyCnt) 	if( null != magic.targetPos )			
								if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
									UsingMagicStatApply(magic, magic.targetPos, false );
		
		// Count 1 ends here whether or not targetPos held a unit, so the list is never used as a
		// fallback.
		if (1 == ApplyCnt)
			return;

		int cnt = 0;
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				UsingMagicStatApply(magic, targetSidePosList[i], false );
				cnt += 1;
				// A count of 0 never matches here, so the loop covers the whole list.
				if( (0 != ApplyCnt) && ( ApplyCnt == cnt ) )
					break;
			}
		}
	}

	/// <summary>
	/// Same selection as UsingMagicStatApplyUnit, but with hpUP true, so magicHp is also passed as
	/// the fourth StatApply argument.
	/// </summary>
	void UsingMagicStatApplyUnitHpUp(int ApplyCnt, GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();

		if (1 == ApplyCnt)	if( null != magic.targetPos )			
								if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
									UsingMagicStatApply(magic, magic.targetPos, true );

		if (1 == ApplyCnt)
			return;

		int cnt = 0;
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				UsingMagicStatApply(magic, targetSidePosList[i], true );
				cnt += 1;
				if( (0 != ApplyCnt) && ( ApplyCnt == cnt ) )
					break;
			}
		}
	}

	/// <summary>
	/// Needs targetPos set and holding a unit. Every position in the list with the same vRow as
	/// targetPos and bUsingPos true then gets the stats; this loop filters by bUsingPos rather than
	/// by cardType.
	/// </summary>
	void UsingMagicStatApplyUnitHrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
				for (int i = 0; i < targetSidePosList.Count; i++) {
					if( ( magic.targetPos.GetComponent<BattlePosInfo>().vRow == targetSidePosList[i].GetComponent<BattlePosInfo>().vRow ) && 
					    ( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos ) ) {
						UsingMagicStatApply(magic, targetSidePosList[i], false );
					}
				}
	}

	/// <summary>
	/// Same as the vRow version, but it matches hRow.
	/// </summary>
	void UsingMagicStatApplyUnitVrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
				for (int i = 0; i < targetSidePosList.Count; i++) {
					if( ( magic.targetPos.GetComponent<BattlePosInfo>().hRow == targetSidePosList[i].GetComponent<BattlePosInfo>().hRow ) &&
					    ( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos ) ) {
						UsingMagicStatApply(magic, targetSidePosList[i], false );
					}
				}
	}

	/// <summary>
	/// HP-up version of the vRow helper, passing hpUP true.
	/// </summary>
	void UsingMagicStatApplyUnitHpUpHrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
				for (int i = 0; i < targetSidePosList.Count; i++) {
					if( ( magic.targetPos.GetComponent<BattlePosInfo>().vRow == targetSidePosList[i].GetComponent<BattlePosInfo>().vRow ) && 
					    ( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos ) ) {
						UsingMagicStatApply(magic, targetSidePosList[i], true );
					}
				}
	}
	
	/// <summary>
	/// HP-up version of the hRow helper, passing hpUP true.
	/// </summary>
	void UsingMagicStatApplyUnitHpUpVrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
				for (int i = 0; i < targetSidePosList.Count; i++) {
					if( ( magic.targetPos.GetComponent<BattlePosInfo>().hRow == targetSidePosList[i].GetComponent<BattlePosInfo>().hRow ) &&
					    ( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos ) ) {
						UsingMagicStatApply(magic, targetSidePosList[i], true );
					}
				}
	}

	/// <summary>
	/// Applies the caster's magicAp, magicDp and magicHp, with fourth argument 0, to every unit
	/// position, reading the caster MagicAI again for each stat. It has no hero-forbid check, no
	/// per-unit animation and no skip for zero stats, which sets it apart from UsingMagicStatApply.
	/// </summary>
	void UsingMagicStatApplyUnitALL(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicAp,
				                                                                                                     usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicDp,
				                                                                                                     usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicHp,
				                                                                                                     0);
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Selects targets like UsingMagicStatApplyUnit, but each target plays the apply animation,
	/// gets EqualStatApply with the magic's AP, DP and HP, and then gets the death check. The
	/// card's EqualAttack, EqualDefence and EqualHp are not read here.
	/// </summary>
	void UsingMagicEqualStatApplyUnit(int ApplyCnt, GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if (1 == ApplyCnt) 
		{
			if( null != magic.targetPos )			
				if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
			{
				magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().EqualStatApply( magic.magicAp,
				                                                                                                    magic.magicDp,
				                                                                                                    magic.magicHp );
				if( true == magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					magic.targetPos.GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
		
		if (1 == ApplyCnt)
			return;
		
		int cnt = 0;
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().EqualStatApply( magic.magicAp,
				                                                                                                    	 magic.magicDp,
				                                                                                                    	 magic.magicHp );
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
				cnt += 1;
				if( (0 != ApplyCnt) && ( ApplyCnt == cnt ) )
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets equal stats on every non-hero unit in the list, with no count limit; heroes are skipped
	/// by the bHero test whatever magicTargetHeroForbid says.
	/// </summary>
	void UsingMagicEqualStatApplyUnitOnlyUnit(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
				if( false == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().EqualStatApply( magic.magicAp,
				                                                                                                    	 magic.magicDp,
				                                                                                                    	 magic.magicHp );
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Follows the same count rules as the stat helpers: 1 hits only targetPos, 0 hits every unit,
	/// n hits the first n units. Each hit plays the apply animation, passes magicAp to
	/// MagicPhysicalDamaged and flags the position if the unit died.
	/// </summary>
	void UsingMagicPhysicalDamageUnit(int ApplyCnt, GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if (1 == ApplyCnt) 
		{
			if( null != magic.targetPos )			
				if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
			{
				magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().MagicPhysicalDamaged( magic.magicAp );
				if( true == magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					magic.targetPos.GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
		
		if (1 == ApplyCnt)
			return;
		
		int cnt = 0;
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().MagicPhysicalDamaged( magic.magicAp );
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
				cnt += 1;
				if( (0 != ApplyCnt) && ( ApplyCnt == cnt ) )
					break;
			}
		}
	}

	/// <summary>
	/// Plays the local effect on every position in targetPos's vRow, empty or not, but only
	/// positions with bUsingPos take damage.
	/// </summary>
	void UsingMagicPhysicalDamageUnitHrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
			for (int i = 0; i < targetSidePosList.Count; i++) {
					if( magic.targetPos.GetComponent<BattlePosInfo>().vRow == targetSidePosList[i].GetComponent<BattlePosInfo>().vRow ) {
							cBattleLogic.EffLocalApply(targetSidePosList[i].transform, magic.cCardInfo.effApplyType );
							if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos )
							{
								targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().MagicPhysicalDamaged( magic.magicAp );
								if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
									targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
								}
							}
					}
				}
	}
	
	/// <summary>
	/// Column counterpart of the vRow helper: it matches hRow instead.
	/// </summary>
	void UsingMagicPhysicalDamageUnitVrow(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
				for (int i = 0; i < targetSidePosList.Count; i++) {
					if( magic.targetPos.GetComponent<BattlePosInfo>().hRow == targetSidePosList[i].GetComponent<BattlePosInfo>().hRow ) {
						cBattleLogic.EffLocalApply(targetSidePosList[i].transform, magic.cCardInfo.effApplyType );
						if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().bUsingPos  )
						{
							targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().MagicPhysicalDamaged( magic.magicAp );
							if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
								targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
							}
						}
					}
				}
	}
	
	/// <summary>
	/// Damages every unit position in the list by the caster's magicAp without a per-unit
	/// animation; the PHYSICAL_DAMAGE_ALL case plays one whole-screen effect first.
	/// </summary>
	void UsingMagicPhysicalDamageUnitALL(GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().MagicPhysicalDamaged( usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicAp );
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Heroes are passed as objects, not positions, so there is no bDestroyState to set.
	/// </summary>
	void UsingMagicPhysicalDamageHero(GameObject usingCardInfo, GameObject applyHero )
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		applyHero.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		applyHero.GetComponent<UnitAI>().MagicPhysicalDamaged(magic.magicAp);
		applyHero.GetComponent<UnitAI> ().CheckDead ();
	}

	/// <summary>
	/// Applies the caster's magicAp, magicDp and magicHp to a hero with fourth argument 0;
	/// magicTargetHeroForbid is not consulted.
	/// </summary>
	void UsingMagicStatApplyHero(GameObject usingCardInfo, GameObject applyHero )
	{
		applyHero.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effApplyType);
		applyHero.GetComponent<UnitAI>().StatApply( usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicAp,
		                                            usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicDp,
		                                            usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().magicHp,
		                                            0);
		applyHero.GetComponent<UnitAI> ().CheckDead ();
	}

	/// <summary>
	/// Does nothing unless targetPos is set and holds a unit; then it plays the effect and passes
	/// the card's unitSkill to SetSkill.
	/// </summary>
	void UsingMagicSkillAplly(GameObject usingCardInfo)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();

		if( null != magic.targetPos )			
			if( eCardType.UNIT == magic.targetPos.GetComponent<BattlePosInfo>().cardType )
		{
			magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
			magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SetSkill( magic.cCardInfo.unitSkill );
		}
	}

	/// <summary>
	/// Gives the card's unitSkill to every unit on the caster side, skipping heroes only when the
	/// card forbids hero targets.
	/// </summary>
	void UsingMagicSkillApllyUnitAll(GameObject usingCardInfo, List<GameObject> usingSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if( eCardType.UNIT == usingSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				if( true == magic.cCardInfo.magicTargetHeroForbid )
				{
					if( true == usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero )
						continue;
				}
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SetSkill( magic.cCardInfo.unitSkill );
			}
		}
	}

	/// <summary>
	/// Picks the non-hero unit on the caster side with the highest unitAp; on a tie the earlier one
	/// stays, because the comparison is strict. With no such unit nothing happens. Every unit on
	/// the opposing side, heroes included, then loses that AP as HP, and the chosen unit gets
	/// EqualStatApply(-1, -1, 0). Example: own APs 2, 5, 5 select the first 5, so each opposing
	/// unit gets StatApply(0, 0, -5, 0).
	/// </summary>
	void UsingMagicRockSprit(GameObject usingCardInfo, List<GameObject> usingSidePosList, List<GameObject> targetSidePosList)
	{
		GameObject maxAPTargetPos = null;
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if( eCardType.UNIT == usingSidePosList[i].GetComponent<BattlePosInfo>().cardType )
				if( false == usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				if( null == maxAPTargetPos )
				{
					maxAPTargetPos = usingSidePosList[i];
				}
				else if( usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp > maxAPTargetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp )
				{
					maxAPTargetPos = usingSidePosList[i];
				}
			}
		}
		if (null == maxAPTargetPos)
			return;

		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0, 0, maxAPTargetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp * -1, 0);
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
		// Runs after the damage loop, so the chosen unit's AP has already been read for every
		// opposing unit before this call.
		maxAPTargetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().EqualStatApply( -1, -1, 0);
		if( true == maxAPTargetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
			maxAPTargetPos.GetComponent<BattlePosInfo>().bDestroyState = true;
		}
	}

	/// <summary>
	/// Passes the target's current unitHp as the first EqualStatApply argument and -1 for the other
	/// two, the value UsingMagicStatApply treats as an unset equal stat. targetPos must be set.
	/// </summary>
	void UsingMagicInnerFire(GameObject usingCardInfo)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().EqualStatApply( magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp,
		                                                                                                	-1, 
		                                                                                                      -1);
	}

	/// <summary>
	/// Each opposing unit loses half of its own AP as HP, and the cast truncates toward zero: AP 5
	/// gives (int)(-2.5) = -2, and AP 1 gives 0. The animation type comes through the field
	/// usingCardInfo, so a cast must have stored it.
	/// </summary>
	void UsingMagicMindBlast(List<GameObject> targetSidePosList)
	{
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0, 
				                                                                                                    0, 
				                                                                                                    (int)(targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp * -0.5), 
				                                                                                                    0);
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Moves the target's whole DP into HP: DP 3 gives StatApply(0, -3, 3, 3).
	/// </summary>
	void UsingMagicArmorMaterial()
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		int orgDp = magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0, 
		                                                                                               orgDp * -1 ,
		                                                                                               orgDp,
		                                                                                               orgDp);
	}

	/// <summary>
	/// Moves the target's whole DP into AP: DP 4 gives StatApply(4, -4, 0, 0).
	/// </summary>
	void UsingMagicAtSpg()
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		int orgDp = magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( orgDp, 
		                                                                                               orgDp * -1, 
		                                                                                               0,
		                                                                                               0);
	}

	/// <summary>
	/// Moves the target's AP and DP into HP: AP 2 and DP 3 give StatApply(-2, -3, 5, 5).
	/// </summary>
	void UsingMagicRepentance()
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		int orgAp = magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp;
		int orgDp = magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( orgAp * -1, 
		                                                                                               orgDp * -1, 
		                                                                                               orgAp + orgDp,
		                                                                                               orgAp + orgDp );
	}

	/// <summary>
	/// Takes all HP from the target and flags it if dead, then hits a hero for half the original HP
	/// by integer division: HP 7 deals 3.
	/// </summary>
	void UsingMagicBurntOffering()
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		int orgHp = magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
		magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().StatApply (0, 0, orgHp * -1, 0);

		if (true == magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead ()) {
			magic.targetPos.GetComponent<BattlePosInfo> ().bDestroyState = true;
		}

		// The hero is chosen by the target unit's bEnemy: an enemy target hurts cBattleLogic.hero,
		// any other target hurts enemyHero.
		if( true == magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy )
		{
			cBattleLogic.hero.GetComponent<UnitAI>().StatApply( 0, 0, (orgHp / 2) * -1, 0);
			cBattleLogic.hero.GetComponent<UnitAI>().CheckDead();
		}
		else
		{
			cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply( 0, 0, (orgHp / 2) * -1, 0);
			cBattleLogic.enemyHero.GetComponent<UnitAI>().CheckDead();
		}
	}

	/// <summary>
	/// Removes all HP from each non-hero unit in the list with the DAM_BLOW animation and flags the
	/// dead.
	/// </summary>
	void UsingMagicEclipse(List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++) {
			if (eCardType.UNIT == list [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == list [i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				list [i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (eEFFApplyType.DAM_BLOW);
				int hp = list [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
				list [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().StatApply (0, 0, hp * -1, 0);

				if (true == list [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead ()) {
					list [i].GetComponent<BattlePosInfo> ().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Takes all of the target's HP and flags it if dead; targetPos must be set.
	/// </summary>
	void UsingMagicDevastate()
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		magic.targetPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		int hp = magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
		magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().StatApply (0, 0, hp * -1, 0);
		if (true == magic.targetPos.GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead ()) {
			magic.targetPos.GetComponent<BattlePosInfo> ().bDestroyState = true;
		}
	}

	/// <summary>
	/// Each non-hero unit on the caster side loses 2 HP, and only those not reported dead are
	/// counted. Every unit on the opposing side, heroes included, then loses that count in HP.
	/// Example: with three own units, one reported dead, cnt is 2, so each opposing unit gets
	/// StatApply(0, 0, -2, 0).
	/// </summary>
	void UsingMagicSurvivorsHate(List<GameObject> usingSidePosList, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		int cnt = 0;
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0,
				                                                                                                   0,
				                                                                                                 -2,
				                                                                                                  0);
				if( true == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead() ) {
					usingSidePosList [i].GetComponent<BattlePosInfo> ().bDestroyState = true;
				}
				else {
					cnt++;
				}
			}
		}
		
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0,
				                                                                                                   0,
				                                                                                                   cnt * -1,
				                                                                                                   0);
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
			}
		}
	}

	/// <summary>
	/// Takes all HP from every non-hero unit on the caster side and counts them, dead or not. It
	/// then takes all HP from opposing unit positions in list order, one per counted unit. Example:
	/// two own units mean the first two opposing unit positions are hit; with none, no opposing
	/// unit is touched.
	/// </summary>
	void UsingMagicMassOverrun(List<GameObject> usingSidePosList, List<GameObject> targetSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		int cnt = 0;
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				int hp = usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0,
				                                                                                                   0,
				                                                                                                   hp * -1,
				                                                                                                   0);
				if( true == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead() ) {
					usingSidePosList [i].GetComponent<BattlePosInfo> ().bDestroyState = true;
				}
				cnt++;
			}
		}
		for (int i = 0; i < targetSidePosList.Count; i++) {
			if( eCardType.UNIT == targetSidePosList[i].GetComponent<BattlePosInfo>().cardType )
			{
				// Checked before each opposing unit, so the loop stops after exactly cnt hits.
				if( 0 == cnt )
					return;
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				int hp = targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp;
				targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0,
				                                                                                                   0,
				                                                                                                   hp * -1,
				                                                                                                   0);
				if( true == targetSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ) {
					targetSidePosList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
				}
				cnt--;
			}
		}
	}

	/// <summary>
	/// Sums the AP of every non-hero unit on the caster side, reading each AP before that unit's HP
	/// is removed, then deals the sum as HP loss to the opposing hero. Example: units with AP 3 and
	/// 4 lose all their HP, and the hero gets StatApply(0, 0, -7, 0).
	/// </summary>
	void UsingMagicReturnToHell(List<GameObject> usingSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		int cnt = 0;
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				int hp = usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
				cnt += usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitAp;
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( 0,
				                                                                                                   	0,
				                                                                                                   	hp * -1,
				                                                                                                   	0);
				if( true == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().CheckDead() ) {
					usingSidePosList [i].GetComponent<BattlePosInfo> ().bDestroyState = true;
				}
			}
		}

		// An enemy card hits cBattleLogic.hero; a player card hits enemyHero.
		if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
		{
			cBattleLogic.hero.GetComponent<UnitAI>().StatApply( 0,
			                                                    0,
			                                                   cnt * -1,
			                                                   0);
			cBattleLogic.hero.GetComponent<UnitAI>().CheckDead();
		}else
		{
			cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply( 0,
			                                                    0,
			                                                     	cnt * -1,
			                                                     	0);
			cBattleLogic.enemyHero.GetComponent<UnitAI>().CheckDead();
		}
	}

	/// <summary>
	/// Each non-hero unit on the caster side with unitCost 2 or less gets its current AP passed as
	/// StatApply's first argument: AP 3 gives StatApply(3, 0, 0, 0).
	/// </summary>
	void UsingMagicBottoms(List<GameObject> usingSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				if( 2 >= usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().unitCost)
				{
					usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
					int ap = usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitAp;
					usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( ap,
					                                                                                                   0,
					                                                                                                   0,
					                                                                                                   0);
				}
			}
		}
	}

	/// <summary>
	/// Adds 2 to the caster side's extra mana and plays its mana-up particles; maximum mana is left
	/// as it is.
	/// </summary>
	void UsingMagicEnergyReserve()
	{
		if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
		{
			cBattleLogic.enemyExtraMana += 2;
			cBattleLogic.effEnemyManaUP.GetComponent<ParticleSystem>().Play();
		}
		else
		{
			cBattleLogic.extraMana += 2;
			cBattleLogic.effManaUP.GetComponent<ParticleSystem>().Play();
		}
	}

	/// <summary>
	/// Raises unitCost by 2 on every non-hero unit of the caster side by writing the field
	/// directly, not through StatApply.
	/// </summary>
	void UsingMagicOverEvolve(List<GameObject> usingSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		for (int i = 0; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
				if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitCost += 2;
			}
		}
	}

	/// <summary>
	/// Starts at index 3, so the first three positions of the caster list are skipped. Each
	/// remaining non-hero unit moves all but one HP into AP: HP 5 gives StatApply(4, 0, -4, 0), and
	/// HP 1 gives StatApply(0, 0, 0, 0).
	/// </summary>
	void UsingMagicCluster(List<GameObject> usingSidePosList)
	{
		MagicAI magic = usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>();
		for (int i = 3; i < usingSidePosList.Count; i++) {
			if (eCardType.UNIT == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardType )
					if( false == usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI>().bHero )
			{
				usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponentInChildren<UnitAnimation> ().EffApplyPlay (magic.cCardInfo.effApplyType);
		
				int hp = usingSidePosList [i].GetComponent<BattlePosInfo> ().cardSummonInfo.GetComponent<UnitAI> ().unitHp;
				hp--;
				usingSidePosList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply( hp,
				                                                                                                   0,
				                                                                                                 hp*-1,
				                                                                                                   0);
			}
		}
	}

	/// <summary>
	/// Takes a third of the opposing hero's current HP by integer division, so HP 10 loses 3, and
	/// plays the ORGANICBATTERY effect on that hero. An enemy card hits cBattleLogic.hero.
	/// </summary>
	void UsingMagicDeadlyPoison()
	{
		if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
		{
			cBattleLogic.hero.GetComponent<UnitAI>().StatApply( 0,
			                                                   0,
			                                                   (cBattleLogic.hero.GetComponent<UnitAI>().unitHp / 3) * -1,
			                                                   0);
			cBattleLogic.EffLocalApply(cBattleLogic.hero.transform, eEFFApplyType.ORGANICBATTERY );
		}
		else
		{
			cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply( 0,
			                                                    0,
			                                                    	(cBattleLogic.enemyHero.GetComponent<UnitAI>().unitHp / 3) * -1,
			                                                    	0);
			cBattleLogic.EffLocalApply(cBattleLogic.enemyHero.transform, eEFFApplyType.ORGANICBATTERY );
		}
	}

	/// <summary>
	/// Applies the stats to every unit on the given side through UsingMagicStatApplyUnit with count
	/// 0, then passes 1 as the first StatApply argument to the caster's own hero.
	/// </summary>
	void UsingMagicGrandWitch(int ApplyCnt, GameObject usingCardInfo, List<GameObject> targetSidePosList)
	{
		UsingMagicStatApplyUnit(0, usingCardInfo, targetSidePosList);
		
		if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
		{
			cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply( 1, 0, 0, 0);
		}
		else
		{
			cBattleLogic.hero.GetComponent<UnitAI>().StatApply( 1, 0, 0, 0);
		}
	}

	/// <summary>
	/// Passes 999999 as the HP argument to the caster's own hero; for a card whose apply type is
	/// SACREDBEAST, ApplyWholeMagic has already started the whole-screen effect.
	/// </summary>
	void UsingMagicSacredBeast()
	{
		if( true == usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<CardMove>().bEnemyCard )
		{
			cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply( 0, 0, 999999, 0);
		}
		else
		{
			cBattleLogic.hero.GetComponent<UnitAI>().StatApply( 0, 0, 999999, 0);
		}
	}
}
