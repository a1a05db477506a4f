/*
 * Drives one battlefield card or hero through its whole battle life. SetInit reads the card's base
 * stats, reshapes them by skill, field position and race, and sets up the speech bubble and
 * sprite, and SummonImageFin then fills in the stat labels. Using starts an attack, and the end of
 * its animation reaches BattleLogic through TargetDamStart; the target's Damaged then computes and
 * applies damage and the on-hit skills. Every stat change goes through StatApply or
 * EqualStatApply, which refresh the colored labels, and zero HP leads to a once-only death path.
 * Support, summon and death skills reach other units through BattleLogic's hero objects and
 * position lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Skill behavior is keyed to eUnitSkill's numeric ranges. Zero means no skill. Values above 20000
/// act from the support positions, values strictly between 10000 and 20000 act from the defense
/// positions, and any other nonzero value acts from the attack positions.
/// </summary>
public class UnitAI : MonoBehaviour{
	/// <summary>
	/// Marks the hero card. A hero's attack ignores defender DP unless a skill returns its own
	/// damage, its death triggers GameOver, it keeps its DP when hit, and it is excluded from most
	/// debuffs and from every skill target search.
	/// </summary>
	public bool               bHero;
	/// <summary>
	/// Side flag. It selects enemyHero, enemyList and EnemyMana instead of hero, userList and Mana,
	/// and it tags battle notices and GameOver with this unit's side.
	/// </summary>
	public bool               bEnemy;
	public GameObject         attackCutScene;
	public GameObject         eAttackCutScene;
	public Sprite             machinaBack;
	public Sprite             angelBack;
	public Sprite             devilBack;
	public Sprite             odinBack;
	public Sprite             tiamatBack;
	public int                unitSummonOrder;
	private string            unitName;
	private string            unitAttacktext;
	public int                unitCost;
	public int                unitAp;
	public int                unitDp;
	public int                unitHp;
	public int                unitMaxhp;
	public eUnitSkill         unitSkill;
	public Text               attackOrderText;		
	public Text               enemyAttackOrderText;	
	public Text               CostPt;	
	public Text               AKPt;
	public Image              APICon;
	public Text               DPPt;	
	public Image              DPICon;
	public Text               HPPt;	
	public Text               TalkText;		
	public GameObject         talkBG;		
	public Text               SkillText;		
	public Sprite             heroTalkChrImage; 
	public GameObject         DamageEff;
	public GameObject         waitingEff;
	public GameObject         unitUiCanva;
	public BattleLogic        cBattleLogic;
	public CardInfo           cCardInfo;
	/// <summary>
	/// Index of this unit's slot. SetInit passes it to BattleLogic's position checks and also tests
	/// it directly (6 and 8 for the AP bonus, 3 to 5 for angels), so it must be assigned before
	/// SetInit runs.
	/// </summary>
	public int                fieldPos;
	public GameObject         attPos;
	public GameObject         defPos;
	
	[HideInInspector]
	public bool               bUnitSkillBlindAttack;
	
	/// <summary>
	/// Guards SetDestroyAni so the death effects, death skills and hero joy animation run only
	/// once, even if several paths see zero HP.
	/// </summary>
	private bool              bDead;
	/// <summary>
	/// While true, this unit's attack counts as AP/1.5 truncated, shown in red by Update and used
	/// in SkillApplyDamageCalc. SetInit turns it on except for F14DSkill, ReadySummon and defense
	/// positions, and SetDisSummonPenalty turns it off.
	/// </summary>
	public  bool              summonPenalty;
    /// <summary>
    /// Charges that each cancel one incoming damage. StatApply, MagicPhysicalDamaged and Damaged
    /// spend them, and spending the last one clears the skill.
    /// </summary>
    public  int               invincibleCnt;	
	
	// 전투 애니메이션 시간
	private bool              bRangeAttacking;
	/// <summary>
	/// Seconds elapsed since a ranged attack without a bullet began. Update ends the attack after
	/// RangeAttackingTime and calls FinAttackAni.
	/// </summary>
	private float             RangeAttackingETime;
	private float			  RangeAttackingTime = 0.3f;	
	private bool              bAniAttacking;
	/// <summary>
	/// Seconds elapsed since Using started the attack pose. After AniAttackingTime, Update restores
	/// the battle sprite.
	/// </summary>
	private float             AniAttackingETime;
	private float			  AniAttackingTime = 0.7f;	
	
	public GameObject		  damagedAni;
	public GameObject         UnitAni;
		
	void Start(){
	
	}
	
	/// <summary>
	/// Needs cCardInfo and fieldPos assigned first. Order matters: skill conversion runs before the
	/// position bonuses, so those bonuses use the converted stats. For example, ChangeHPUp turns AP
	/// 3, DP 2, HP 4 into AP 0, DP 0, HP 9 before the defense step.
	/// </summary>
	public void SetInit(){
		// 각 포지션, 각 캐릭터에 대한 초기화.
		cBattleLogic    = GameObject.FindGameObjectWithTag("GameController").GetComponent<BattleLogic>();
		unitName        = cBattleLogic.cLocalDesc.GetName(cCardInfo.CardIdx);
		unitAttacktext  = cBattleLogic.cLocalDesc.GetAttackText(cCardInfo.CardIdx);
		
		// UnitUI에 해당유닛 능력치를 보여준다
		unitCost        = cCardInfo.Cost;
		unitAp          = cCardInfo.Attack;
		unitDp          = cCardInfo.Defence;
		unitHp          = cCardInfo.Hp;
		unitMaxhp       = unitHp;
		unitSkill       = cCardInfo.unitSkill;
		heroTalkChrImage= cCardInfo.TalkChrImage;
		summonPenalty   = true;
		
		// 유닛 체력, 방어, 코스트는 0일경우 표시 안 함.
		CostPt.text     = string.Empty;
		AKPt.text       = string.Empty;
		DPPt.text       = string.Empty;
		HPPt.text       = string.Empty;		
		TalkText.text   = string.Empty;
		SkillText.text  = string.Empty;		
		
		// 스킬 타입에 따라 발동위치에 있으면 효과 발동
		// 전황타입
		if( 0 != (int)unitSkill && 
			20000 < (int)unitSkill) {
				
			// 서포트 포지션에 있지 않으면 마취.
			if( cBattleLogic.CheckSupportPos(fieldPos) ){
				SkillText.text = cBattleLogic.cLocalDesc.GetSkillName(unitSkill);
			}else{
				unitSkill  = eUnitSkill.NONE;
			}
		}
		// 수비타입
		else if( 0 != (int)unitSkill    &&
				 10000 < (int)unitSkill &&
				 20000 > (int)unitSkill){
				
			// 디펜스 포지션에 있지 않으면 마취.
			if( cBattleLogic.CheckDefPos(fieldPos) ){
				SkillText.text = cBattleLogic.cLocalDesc.GetSkillName(unitSkill);
			}else{
				unitSkill  = eUnitSkill.NONE;
			}
		}
		// 공격타입
		else if( 0 != (int)unitSkill ){
				
			// 공격 포지션에 있지 않으면 마취.
			if( cBattleLogic.CheckAttPos(fieldPos) ){
				SkillText.text = cBattleLogic.cLocalDesc.GetSkillName(unitSkill);
			}else{
				unitSkill  = eUnitSkill.NONE;
			}
		}
		
			#region
		// 공격 HP변경 스킬
		if( eUnitSkill.ChangeHPUp == unitSkill ){
			// AP and DP are folded into HP and max HP: AP 3, DP 2, HP 4 becomes AP 0, DP 0, HP 9.
			int tempAttack = (unitAp + unitDp);
			unitAp = 0;
			unitDp 	       = 0;
			unitHp         += tempAttack;
			unitMaxhp      += tempAttack;
		}
		// 방어 DP변경 스킬
		else if( eUnitSkill.ChangeDPUp == unitSkill ){
			// AP moves into DP: AP 3, DP 1 becomes AP 0, DP 4.
			int tempDefence = unitAp;
			unitAp   = 0;
			unitDp            += tempDefence;
		}
		// 댄스 봄바르디아스.
		else if( eUnitSkill.F14DSkill == unitSkill ){
			// These two skills start without the summon penalty, just like defense-position units.
			summonPenalty     = false;
		}
		// F/19 FUGA-TYPE.
		else if( eUnitSkill.ReadySummon == unitSkill ){
			summonPenalty     = false;
		}
		else if( eUnitSkill.OnceInvincible == unitSkill){
            // OnceInvincible starts with one charge; SetSkill adds another each time the skill is
            // set again.
            invincibleCnt = 1;
		}
		else if( eUnitSkill.HeroHpRecovery1 == unitSkill){
			// Heals this side's hero by 3, 5 or 7. StatApply caps the gain at the hero's current
			// max HP, because the max is left unchanged.
			HeroApplyStat( bEnemy, 0, 0, 3, 0 );
		}
		else if( eUnitSkill.HeroHpRecovery2 == unitSkill){
			HeroApplyStat( bEnemy, 0, 0, 5, 0 );
		}
		else if( eUnitSkill.HeroHpRecovery3 == unitSkill){
			HeroApplyStat( bEnemy, 0, 0, 7, 0 );
		}
		
		
		// 수비 유닛 보정.
		// 체력 1/4, 공격의 1/3만큼 방어력 증가.
		// 공격력  50% 감소/ 체력 2배 증가.
		if( cBattleLogic.CheckDefPos(fieldPos) ){
			summonPenalty         = false;
			
			unitDp += unitHp/4;
			unitDp += (int)unitAp/3;
			if( 0 < unitAp ){
				unitDp++;
			}
			unitHp                = (int)(unitHp*2.0f);
			unitMaxhp             = unitHp;		
			unitAp                = (int)(unitAp/2);
			
			// 기계병은 방어력 +1.
			if( cCardInfo.cardRace == eCardRace.MACHINA ){
				string tempMsg = unitName + " "
								 + cBattleLogic.cLocalDesc.GetRaceName(cCardInfo.cardRace)
								 + " "
								 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_FACTION_BUFF_MSG);
				
				cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );
				
				unitDp++;
			}
		}
		
		// 6, 8 포지션 유닛 공격력 보정.
		if( 6 == fieldPos || 8 == fieldPos ){
			unitAp++;
			if( cCardInfo.cardRace == eCardRace.DEVIL ){
				string tempMsg = unitName + " "
								 + cBattleLogic.cLocalDesc.GetRaceName(cCardInfo.cardRace)
								 + " "
								 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_FACTION_BUFF_MSG);
				
				cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );
				unitAp++;
			}
		}
		
		// 3~5포지션 유닛 보정.
		// 천사.
		if( (3 <= fieldPos && 5 >= fieldPos) &&
			cCardInfo.cardRace == eCardRace.ANGEL){
			string tempMsg = unitName + " "
							 + cBattleLogic.cLocalDesc.GetRaceName(cCardInfo.cardRace)
							 + " "
							 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_FACTION_BUFF_MSG);
			
			cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );
			unitMaxhp++;
			unitHp++;
		}
		#endregion
		
		// 대사 출력 + 2초동안 대사 출력 유지
		talkBG.SetActive(true);
		
		// 대사 출력
		TalkText.text    	= cBattleLogic.cLocalDesc.GetSummonText(cCardInfo.CardIdx);
		
		// 2초 후에 대사 꺼짐
		talkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(2);
		
		// 인게임 기본 이펙트 설정.
		GetComponentInChildren<UnitAnimation>().SetInit();
		
		// 사일런스 설정 시 스킬 보여주지 않고 패시브 이펙트 보여주지 않음.
		if( eUnitSkill.VisionBane != unitSkill ){
			// 패시브 이펙트만 추가/제거.
			GetComponentInChildren<UnitAnimation>().EffSkillActive();
		}
		
		// 애니메이션 이미지 전장 이미지로 수정.
		if( cCardInfo.ChrAni ){
			
			// 임시프리팹 스프라이트 지우기.
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite = null;
			
			// 배틀 유니트
			UnitAni 						= Instantiate(cCardInfo.ChrAni, new Vector3( transform.position.x + cCardInfo.ChrAni.GetComponent<HeroAniCon>().pivotX,
																						 transform.position.y + cCardInfo.ChrAni.GetComponent<HeroAniCon>().pivotY, 
																					     transform.position.z
																						), transform.FindChild("Ani").transform.localRotation) as GameObject;
			
			// 크기 조절
			UnitAni.transform.localScale *= 0.22f;
			
			// 소팅레이어 변경
			int tempLayerNum = ((int)transform.FindChild("Ani").transform.position.z + 1);
			string tempLayerNameStr = "FGUnit"+tempLayerNum.ToString();
			UnitAni.GetComponent<SpriteRenderer>().sortingLayerName = tempLayerNameStr;
			
			foreach( SpriteRenderer child in UnitAni.GetComponentsInChildren<SpriteRenderer>() ) {
				child.GetComponent<SpriteRenderer>().sortingLayerName = tempLayerNameStr;
			}	
		}else{		
			// 전장 임시 유니트 소팅레이어 변경
			int tempLayerNum = ((int)transform.FindChild("Ani").transform.position.z + 1);
			string tempLayerNameStr = "FGUnit"+tempLayerNum.ToString();
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sortingLayerName = tempLayerNameStr;
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite           = cCardInfo.BattleCardImage;
		}
	}
	
	/// <summary>
	/// Runs every frame. It redraws the penalty AP label while summonPenalty holds and advances the
	/// two attack timers started by Using.
	/// </summary>
	void Update(){
		// 유닛별 패널티 텍스트 항시체크.
		if( summonPenalty ){
			// Penalty AP is truncated: AP 5 shows 3 and AP 1 shows 0. This overwrites whatever
			// AKText wrote, every frame until the penalty is lifted.
			int tempDownStat      = (int)(unitAp / 1.5f);
			AKPt.color    = new Color(255, 0, 0);
			AKPt.text     = tempDownStat.ToString();
		}
		
		// range 공격 타이머
		if( true == bRangeAttacking){
			RangeAttackingETime += Time.deltaTime;
			
			// After 0.3 s the ranged attack counts as landed, and FinAttackAni hands control to
			// BattleLogic.
			if(RangeAttackingETime > RangeAttackingTime){
				RangeAttackingETime = 0;
				bRangeAttacking = false;
				
				FinAttackAni();
			}
		}				
		
		// 공격애니메이션 타이머
		if( true == bAniAttacking){
			AniAttackingETime += Time.deltaTime;
			
			// After 0.7 s the attack sprite set in Using is replaced: the animated prefab is shown
			// again, or else the static battle image is restored.
			if(AniAttackingETime > AniAttackingTime){
				AniAttackingETime = 0;
				bAniAttacking = false;
				
				if( UnitAni ){
					UnitAni.SetActive(true);
					transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite = null;
				}else{
					transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite = cCardInfo.BattleCardImage;
				}
			}
		}		
	}
	
	/// <summary>
	/// UnitAni is dereferenced without a check, so this needs a card that was set up with ChrAni.
	/// </summary>
	public void TutoFinSetHeroImage(){
		// 배틀 유니트
		UnitAni.gameObject.SetActive(false);
	
		// 전장 임시 유니트 소팅레이어 변경
		int tempLayerNum = ((int)transform.FindChild("Ani").transform.position.z + 1);
		string tempLayerNameStr = "FGUnit"+tempLayerNum.ToString();
		transform.FindChild("Ani").GetComponent<SpriteRenderer>().sortingLayerName = tempLayerNameStr;
		transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite           = cCardInfo.BattleCardImage;
	}
	
	// 페널티 해제
	public void SetDisSummonPenalty(){
		// Calling AKText right away replaces the red penalty figure that Update was drawing.
		summonPenalty = false;
		AKText();
	}
		
	public void HeroWarModeBuff(int ap, int hp){
		// 아이콘 점멸.
		GetComponentInChildren<UnitAnimation>().ApplyEff(eEFFApplyType.STAT_UP);
		// The HP amount raises both current and max HP, so the gain is not trimmed by the cap.
		StatApply(ap, 0, hp, hp);
	}
	
	// 소환 순서 설정
	public void SetUnitSummonOrder(int num){
		unitSummonOrder = num;
	}
	
	// 유닛이 있는 포지션 할당 함수
	public void SetFieldPos(int pos){
		fieldPos = pos;
	}
	
	/// <summary>
	/// Fills the labels that SetInit left blank. AP and DP labels stay empty when their value is 0
	/// or below.
	/// </summary>
	public void SummonImageFin(){
		// UI Text 표기 관련		
		// 유닛 체력, 방어, 코스트는 0일경우 표시 안 함.
		AKText();
		DPText();
		HPText();
		CostPt.text = unitCost.ToString();
	}
	
	/// <summary>
	/// Starts this unit's attack on defObj, and the 0.7 s sprite timer always starts. Weapons above
	/// 1000 attack from where the unit stands; the rest move to the target with a raised
	/// sortingOrder. Attack-group skills (nonzero, below 10000) are announced here, while
	/// defense-group skills are announced by the target in Damaged.
	/// </summary>
	public void Using(GameObject attObj, GameObject defObj){
		bAniAttacking = true;
		attPos = attObj;
		defPos = defObj;
		
		// 실명 스킬.
		if( eUnitSkill.VisionBane == unitSkill){
			// Arms the blind flag so the next hit this unit takes becomes a MISS. SetSkill then
			// shows the VisionBane text and effect, which it withholds while the flag is off.
			bUnitSkillBlindAttack = true;
            SetSkill(unitSkill);
		}
		// 재생 스킬.
		if( eUnitSkill.Regeneration == unitSkill){
			// Regeneration heals 2 on every attack, capped at max HP.
			StatApply(0, 0, 2);
		}
		
		// 무기에 따라 범위공격 유무 결정.
		if( 1000 < (int)cCardInfo.effWeaponType ){
			
			GetComponentInChildren<UnitAnimation>().RangeAttackAni();
			
			// 원거리 공격
			if( 0 == (int)cCardInfo.effBulletType ){
				// Only this case starts the 0.3 s timer that calls FinAttackAni.
				bRangeAttacking = true;
			}
			// 불릿 액션
			else{
				GetComponentInChildren<UnitAnimation>().BulletAni(defPos.gameObject.transform.position);
			}
		}else{
		
			// 공격하는 유닛을 제일 앞으로 오게 소팅오더 변경
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sortingOrder = 1;
			
			// 공격 이동 이벤트 발동.
			GetComponent<CardMove>().SetMove(defPos.gameObject.transform.position);
			
			// 공격 애니메이션 요청.
			SetAttackAni();
		}
		
		// 대기이펙트 Off
		waitingEff.SetActive(false);
		
		// 애니메이션 이미지 전장 이미지로 수정.
		if( cCardInfo.AttackChrImage ){
			// The attack pose sprite replaces the idle image until Update's 0.7 s timer puts it
			// back.
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite =  cCardInfo.AttackChrImage;
			
			if( UnitAni ){
				UnitAni.SetActive(false);
			}
		}
		
		// 전투 시작 시 스킬 사용에 대한 배틀 노티스 메세지 (스킬_스킬사용_스킬설명)
		if( 0 != (int)unitSkill && 10000 > (int)unitSkill ){
			string tempMsg = unitName + " "
							 + cBattleLogic.cLocalDesc.GetSkillName(unitSkill)
							 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_UNITSKILL_MSG)
							 + cBattleLogic.cLocalDesc.GetSkillDesc(unitSkill);
							
			cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );			
		}
		// 일반 공격 메시지. (<이름> 연격 시작.)
		else{
			string tempMsg = unitName + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_UNITATTACK_MSG);
			cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );
		}
		
		// 공격 순서 텍스트 지우기.
		if( bEnemy ){
			enemyAttackOrderText.text = string.Empty;
		}else{
			attackOrderText.text      = string.Empty;
		}
	}
	
	// 공격컷씬애니메이션을 위해 네모컷의 그림변환.
	private void AttackCutScenePlay(GameObject obj){

		// Fills a cut-scene object by child name. Sprites named Chr and Back get the talk portrait
		// and the race background. Text children named NameText, CostText, APText, DPText, HPText,
		// TalkText and SkillText get this unit's current values, and other children are left
		// alone.
		SpriteRenderer[] tempCutSceneChild = obj.GetComponentsInChildren<SpriteRenderer>();
		
		for( int i=0; i<tempCutSceneChild.Length; i++){
			if( "Chr" == tempCutSceneChild[i].name ){
				tempCutSceneChild[i].sprite = heroTalkChrImage;
			}else if( "Back" == tempCutSceneChild[i].name){
				tempCutSceneChild[i].sprite = GetAttackCutSceneBack();
			} 
		}
		
		
		Text[] tempLabelCutSceneChild = obj.GetComponentsInChildren<Text>();

		for( int i=0; i<tempLabelCutSceneChild.Length; i++){
			if( "NameText" == tempLabelCutSceneChild[i].name ){
				tempLabelCutSceneChild[i].text = unitName;
			}else if( "CostText" == tempLabelCutSceneChild[i].name){
				tempLabelCutSceneChild[i].text = unitCost.ToString();
			}else if( "APText" == tempLabelCutSceneChild[i].name){
				tempLabelCutSceneChild[i].text = unitAp.ToString();
			}else if( "DPText" == tempLabelCutSceneChild[i].name){
				tempLabelCutSceneChild[i].text = unitDp.ToString();
			}else if( "HPText" == tempLabelCutSceneChild[i].name){
				tempLabelCutSceneChild[i].text = unitHp.ToString();
			}else if( "TalkText" == tempLabelCutSceneChild[i].name){
				// TalkText shows the skill name, or stays blank when the unit has no skill.
				if( 0 != (int)unitSkill ){
					tempLabelCutSceneChild[i].text = cBattleLogic.cLocalDesc.GetSkillName(unitSkill);
				}else{
					tempLabelCutSceneChild[i].text = string.Empty;
				}
			}else if( "SkillText" == tempLabelCutSceneChild[i].name){
				tempLabelCutSceneChild[i].text = unitAttacktext;
			}
		}
	}
	
	/// <summary>
	/// Races other than the five listed get null, which clears the Back sprite.
	/// </summary>
	private Sprite GetAttackCutSceneBack(){
		
		switch( cCardInfo.cardRace ){
			case eCardRace.MACHINA: 		return machinaBack;
			
			case eCardRace.ANGEL: 			return angelBack;
			
			case eCardRace.DEVIL: 			return devilBack;
			
			case eCardRace.ODIN: 			return odinBack;
			
			case eCardRace.TIAMAT: 			return tiamatBack;
			
		}
		
		return null;
	}
	
	// 유닛 ap,dp,hp 변경 함수
	public void StatApply(int ap,int dp,int hp, int hpMax = 0){
		
		// 스탯 상승 시 이펙트 보이기.
		if( 0 > ap ){
			GetComponentInChildren<UnitAnimation>().EffAPStatDown();
		}else if( 0 < ap ){
			GetComponentInChildren<UnitAnimation>().EffAPStatUp();
		}
		
		if( 0 > dp ){
			GetComponentInChildren<UnitAnimation>().EffDPStatDown();
		}else if( 0 < dp ){
			GetComponentInChildren<UnitAnimation>().EffDPStatUp();
		}
		
		// 인빈시블 체크.
        if (0 > hp && 0 < invincibleCnt)
        {
            // An invincible charge absorbs only a negative HP change. The HP and max HP deltas
            // become 0 and one charge is spent, while the AP and DP deltas still apply.
            hp = 0;
			hpMax = 0;
            DecreaseOnceInvincibleCnt();
        }
				
		// 스탯 적용.
		unitAp += ap;
        
        // AP is floored at 0.
        if (0 > unitAp)
        {
            unitAp = 0;
        }
		
        unitDp += dp;
        // PerdurableDef holds DP at 3 or more after any change, even a rise that ends below 3.
        // Other units stop at 0.
        if (unitSkill == eUnitSkill.PerdurableDef)
        {
            if (unitDp < 3)
            {
                unitDp = 3;
            }
        }
        else if (0 > unitDp)//미니언 방어력 0 이하로 내려가면 조건 추가
        {
            unitDp = 0;
        }


		 
		// Max HP changes first, then HP, and HP is clipped only from above: healing 5 at 8/10
		// gives 10/10. Damage may leave HP at 0 or below, for CheckDead to see.
		unitMaxhp += hpMax;
		unitHp    += hp;
		
		if( 0 > unitAp ){
			unitAp = 0;
		}
		if( unitMaxhp < unitHp ){
			unitHp = unitMaxhp;
		}
		
		// 데미지 값 출력.
		if( 0 > hp ){
			// 데미지 에니매이션 실행.			
			SetDamagedAni();
			
			// 데미지 UI 표시.
			damagedAni.SetActive(true);
			// The damage popup shows the signed delta, for example "-3". A zero HP change shows no
			// popup.
			damagedAni.GetComponentInChildren<Text>().text = hp.ToString();			
		}else if( 0 < hp ){
			GetComponentInChildren<UnitAnimation>().EffApplyPlay(eEFFApplyType.HP_UP );
		}
		
		// The labels refresh after every call, even one whose deltas are all zero.
		AKText();
		DPText();
		HPText();
	}
	
	// 유닛 ap,dp,hp 인자값 대입 함수
	public void EqualStatApply(int ap,int dp,int hp){
		// 소단위 하락 이펙트 적용하도록 수정.
		if( -1 != ap ){
			// 삭감되는 경우.
			if( unitAp > ap ){
					// Sets absolute values, where -1 means keep the current one. A lower AP plays
					// the down effect and a higher one the up effect, and AP is then taken as
					// given.
					GetComponentInChildren<UnitAnimation>().EffAPStatDown();
					
				// 모자는 부분은 0으로 수정
				if( 0 > unitAp ){
					unitAp = 0;
				}
			}
			// 증가되는 경우.
			else if( unitAp < ap ){
				GetComponentInChildren<UnitAnimation>().EffAPStatUp();
			}
			
			unitAp = ap;
		}
			
		// DP changes only when the value differs. On a drop, PerdurableDef keeps it at 3 or more,
		// so asking for 0 gives 3.
		if( -1 != dp ){
			// 삭감되는 경우.
			if( unitDp > dp ){
				GetComponentInChildren<UnitAnimation>().EffDPStatDown();
				
				// 퍼듀어블 타입의 경우 3 미만으로 떨어지지 않도록 체크.
				if( eUnitSkill.PerdurableDef == unitSkill ){
					if( dp > 3){
						unitDp = dp;
					}else{
						unitDp = 3;
					}
				}
				// 모자는 부분은 0으로 수정
				else if( 0 > unitDp ){
					unitDp = 0;
				}else{
					unitDp = dp;
				}
			}
			// 증가되는 경우.
			else if( unitDp < dp ){
				GetComponentInChildren<UnitAnimation>().EffDPStatUp();
				
				unitDp = dp;
			}
		}
		
		// HP 대입.
		if( -1 != hp ){
			// HP is set directly, with no max-HP cap and no death check.
			unitHp = hp;
		}
		
		AKText();
		DPText();
		HPText();
	}
	
	#region HeroApplyStat
	/// <summary>
	/// The bEnemy parameter hides the field of the same name. The chosen side's hero gets the
	/// change only if BattleLogic holds one.
	/// </summary>
	private void HeroApplyStat( bool bEnemy, int ap, int dp, int hp, int maxHp){
		
		if( bEnemy ){
			if( cBattleLogic.enemyHero ){
				cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply(ap, dp, hp, maxHp);
			}
		}else{
			if( cBattleLogic.hero ){
				cBattleLogic.hero.GetComponent<UnitAI>().StatApply(ap, dp, hp, maxHp);
			}
		}
	}
	#endregion
	
	// 유닛이 죽었는지를 체크해 주는 함수
	public bool CheckDead(){
		// Zero or below counts as dead. A dead hero ends the game through GameOver with this
		// unit's side, and any unit starts SetDestroyAni, which runs only once. True is still
		// returned on every call while HP stays at or below 0.
		if( 0 >= unitHp ){
			// 영웅 체력이 모두 소진되면 패배 처리.
			if( true == bHero ){
				Debug.Log("hero dead");
				cBattleLogic.GameOver(bEnemy);
			}
			
			SetDestroyAni();
			
			return true;
		}
		return false;
	}
	
	// 유닛 AP텍스트 설정해주는 함수
	private void AKText(){
		// The color compares current AP to the card's base Attack: green above, white equal, red
		// below. At 0 or below, the number and the icon are hidden.
		AKPt.text = string.Empty + unitAp.ToString();
		
		if( unitAp > cCardInfo.Attack ){
			AKPt.color    = new Color(0, 255, 0);
		}else if( unitAp == cCardInfo.Attack ){
			AKPt.color    = new Color(255, 255, 255);
        }
		else{
			AKPt.color    = new Color(255, 0, 0);
        }
		
		if(0 >= unitAp){
			AKPt.text = string.Empty;
			
			// 아이콘 꺼주기
			if( APICon.isActiveAndEnabled){
				APICon.gameObject.SetActive(false);
			}
		}
		else{
			// 아이콘 켜주기
			if( false == APICon.isActiveAndEnabled){
				APICon.gameObject.SetActive(true);
			}
		}
	}
	
	// 유닛 DP텍스트 설정해주는 함수
	private void DPText(){
		// Same rule as AKText, against the card's base Defence.
		DPPt.text = string.Empty + unitDp.ToString();
		
		if( unitDp > cCardInfo.Defence ){
			DPPt.color    = new Color(0, 255, 0);
		}else if( unitDp == cCardInfo.Defence ){
			DPPt.color    = new Color(255, 255, 255);
        }
        else {
			DPPt.color    = new Color(255, 0, 0);
        }
		
		if(0 >= unitDp){
			DPPt.text = string.Empty;
			
			// 아이콘 꺼주기
			if( DPICon.isActiveAndEnabled){
				DPICon.gameObject.SetActive(false);
			}
		}
		else{
			// 아이콘 켜주기
			if( false == DPICon.isActiveAndEnabled){
				DPICon.gameObject.SetActive(true);
			}
		}
	}
	
	// 유닛 HP텍스트 설정해주는 함수
	private void HPText(){
		// HP is always shown, and its color compares against base Hp even when max HP has been
		// raised.
		HPPt.text = string.Empty + unitHp.ToString();
		
		if( unitHp > cCardInfo.Hp ){
			HPPt.color    = new Color(0, 255, 0);
		}else if( unitHp == cCardInfo.Hp ){
			HPPt.color    = new Color(255, 255, 255);
        }
		else{
			HPPt.color    = new Color(255, 0, 0);
        }
	}
	
	// 해당유닛 파괴 함수.
	public void Destroy(){
		// UI제거.
		AKPt.text        = string.Empty;
		DPPt.text        = string.Empty;
		HPPt.text        = string.Empty;
		TalkText.text    = string.Empty;
		// The passive effect is switched off first. Destroy(gameObject) then resolves to Unity's
		// Object.Destroy because of its argument, not to this parameterless method.
		GetComponentInChildren<UnitAnimation>().EffSkillDisable();
		
		// 오브젝트 제거.
		Destroy(gameObject);
	}
	
	private void SetIdleAni(){		
		// Calls by name through SendMessage, so the receiving method must be named exactly
		// setIdleAni.
		GetComponentInChildren<UnitAnimation>().SendMessage("setIdleAni");
	}
	
	// 공격 애니메이션 요청.
	private void SetAttackAni(){
		GetComponentInChildren<UnitAnimation>().AttackAni();
	}
	
	public void BattleReady(){
		// 대기이펙트 setactive on
		if( cBattleLogic.CheckDefPos(fieldPos) ){
			return;
		}else{
			waitingEff.SetActive(true);
			waitingEff.GetComponent<ParticleSystem>().Play();
		}
	}
	
	private void SetDamagedAni(){
		// The damaged speech appears only while HP is above 0. The prefab is then hidden in favor
		// of the static image, and heroes also trigger BattleLogic's pain animation.
		if( 0 < unitHp ){
			talkBG.SetActive(true);
			TalkText.text    = cBattleLogic.cLocalDesc.GetDamagedText(cCardInfo.CardIdx);
			
			// 2초 후에 대사 꺼짐
			talkBG.GetComponent<AutoObjActive>().SetActiveFalseTime(2);
		}
		
		GetComponentInChildren<UnitAnimation>().DamagedAni();
		
		// 배틀 유니트
		if( UnitAni ){
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite =  cCardInfo.BattleCardImage;
			UnitAni.SetActive(false);
		}
		
		// 히어로일 경우 데미지 애니
		if( bHero ){
			cBattleLogic.SetHeroPainAni(bEnemy);
		}
	}
	
	private void SetDestroyAni(){
		// 죽는 조건 한번만 실행 하도록 제어.
		if( bDead ){
			return;
		}
		
		// 배틀 유니트
		if( UnitAni ){
			transform.FindChild("Ani").GetComponent<SpriteRenderer>().sprite =  cCardInfo.BattleCardImage;
			UnitAni.SetActive(false);
		}
				
		// The flag is set before SkillApplyDead, so a death skill that leads back here cannot run
		// the death path a second time.
		bDead = true;
		
		SkillApplyDead();
		
		// UI제거.
		AKPt.text        = string.Empty;
		DPPt.text        = string.Empty;
		HPPt.text        = string.Empty;
		TalkText.text    = string.Empty;
		
		GetComponentInChildren<UnitAnimation>().DestroyAni();
		
		// 히어로 기쁨 애니메이션.
		cBattleLogic.SetHeroJoyAni(bEnemy);
	}
	
	// 파괴 애니메이션 끝나고 호출됨.
	public void FinDestroyAni(){
		// Reports the finished death animation to BattleLogic, passing this object.
		cBattleLogic.UnitFinDestroyAni( gameObject );
	}
	
	// 영웅 파괴 시 확대 애니 추가.
	public void HeroDestroyAni(){
		GetComponentInChildren<UnitAnimation>().HeroDestroy();
	}
	
	// 공격 애니메이션 끝나고 호출됨.
	public void FinAttackAni(){
		// 데미지 처리.
		TargetDamStart();
	}
	
	// 공격 후 소팅오더 원래대로.
	public void FinAttackReturnPos(){
		// Restores sortingOrder 0 after Using raised it to 1 for a melee move.
		transform.FindChild("Ani").GetComponent<SpriteRenderer>().sortingOrder = 0;
	}
	
	public void AttackReadyState(){
		// Color(1,1,1) is full white, which clears any tint on the Ani sprite.
		transform.FindChild("Ani").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
	}
	
	// 데미지 처리 시작.
	public void TargetDamStart(){
		// The shared end of every attack: BattleLogic receives this attacker, then the sorting
		// order is reset.
		cBattleLogic.UnitFinAttackAni( gameObject );
		FinAttackReturnPos();
	}
	
#region Skill
#region BlindAttack
	private void ApplyUnitSkillBlindAttack(){
		// 데미지 표현해주기.
		damagedAni.SetActive(true);
		damagedAni.GetComponentInChildren<Text>().text = "MISS~";
		
		// Clearing the flag before SetSkill makes SetSkill switch the VisionBane effect off until
		// the next attack arms the flag again.
		bUnitSkillBlindAttack = false;
        SetSkill(unitSkill);
	}
#endregion

	// 전방 1열 공격 하는 지 체크해주는 함수
	public bool CheckRangeAttack(){
		// Only the Range skill answers true. A skill lost to SkillBane or to a position mismatch
		// answers false.
		if( unitSkill ==  eUnitSkill.Range){
			return true;
		}

		return false;
	}
	
	public void SetSkill(eUnitSkill skill){
		// Replacing the skill always switches the passive effect off first. A value of 0 also
		// clears the text, and VisionBane without an armed blind flag stops there. Other skills
		// show their name and effect, and OnceInvincible adds one charge.
		unitSkill  = skill;	
		
		//스킬 설정
        if (0 == (int)skill)
        {
			// 스킬 UI텍스트 없애기.
			SkillText.text = string.Empty;
			
			// 패시브 이펙트 없애기.
			GetComponentInChildren<UnitAnimation>().EffSkillDisable();
		}else{
			// 패시브 이펙트 초기화.
			GetComponentInChildren<UnitAnimation>().EffSkillDisable();
			
			// 실명으로 인한 스킬 발동X
			if(eUnitSkill.VisionBane == skill && false == bUnitSkillBlindAttack){
				return;
			}
			
			// 단순 텍스트만 활성화.
			SkillText.text = cBattleLogic.cLocalDesc.GetSkillName(unitSkill);
			
			// 패시브 이펙트 활성화
			GetComponentInChildren<UnitAnimation>().EffSkillActive();
			
			// 인빈시블 스택.
			if( eUnitSkill.OnceInvincible == skill){
				invincibleCnt ++;
			}
		}
	}
	
	// 마법/물리 데미지
	public void MagicPhysicalDamaged(int damage){
		// 인빈시블에 의해 차지 않습니다. 
		if( 0 < invincibleCnt ){
			// A charge is spent even when DP would have stopped the hit anyway.
			damage = 0;
            DecreaseOnceInvincibleCnt();
		}
		// 페이지컷은 무조건 안맞음. 
		if( eUnitSkill.PhyInvincible == unitSkill ){
			damage = 0;
		}
			
        // DP is subtracted here: damage 5 against DP 2 deals 3, and damage 2 against DP 4 deals 0
        // and shows "0".
        int tempDamage = damage - unitDp;

        if (tempDamage <= 0){
			tempDamage = 0;
			
			// 데미지 표현해주기.
			damagedAni.SetActive(true);
			damagedAni.GetComponentInChildren<Text>().text = tempDamage.ToString();
		}
		
        StatApply(0,0,tempDamage*-1,0);
        // On death, SetDestroyAni runs before SetDamagedAni, and the speech is skipped because HP
        // is already 0 or below.
        if (unitHp <= 0){
			SetDestroyAni();
			SetDamagedAni();
		}else{
			SetDamagedAni();
		}
        
    }
    
    // 파라미터의 클래스 오브젝트에 따라 데미지를 입습니다.
	public void Damaged(GameObject attackCard){
		// Called on the target with the attacker's object. The order is: hit effect, blind MISS
		// exit, attacker's Rage, defense-skill notice, damage from SkillApplyDamageCalc,
		// invincibility, drain, DP wear, HP loss. Only a survivor then gets SkillApplyAttackEnd,
		// and SkillApplyDamaged runs only if the damage was above 0.
		UnitAI unitAI;
		unitAI = attackCard.GetComponent<UnitAI>();
		
		// 유닛 타격 에니메이션.
		GetComponentInChildren<UnitAnimation>().EffApplyPlay( unitAI.cCardInfo.effApplyType ); 
		
        #region
        // 블라인드 어택일 경우 UI 가리기.
		if( bUnitSkillBlindAttack ){
			// A blind-armed target takes nothing at all, not even the attacker's Rage or
			// end-of-attack skills.
			ApplyUnitSkillBlindAttack();	
			return;		
		}
		
		// 레이지 스킬 활성화 되어 있으면 // 자신피 2만큼 깍기.(1이면 안 깍는다.)
		if( eUnitSkill.Rage == unitAI.unitSkill && unitAI.unitHp > 2){
			// Rage runs before the damage is computed, so its +2 AP already counts for this hit:
			// an AP 3 attacker at HP 5 becomes AP 5, HP 3. At HP 2 or less it neither pays nor
			// gains.
			unitAI.StatApply(2, 0, -2);
		}
        #endregion
        
        // 전투 시작 시 스킬 사용에 대한 배틀 노티스 메세지 (스킬_스킬사용_스킬설명)
		if( 0 != (int)unitSkill && 
			10000 < (int)unitSkill && 
			20000 > (int)unitSkill ){
			string tempMsg = unitName + " "
							 + cBattleLogic.cLocalDesc.GetSkillName(unitSkill)
							 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_UNITSKILL_MSG)
							 + cBattleLogic.cLocalDesc.GetSkillDesc(unitSkill);
				
			cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );			
		}
		
		// 대상 유닛은 공격 에니매이션을 마친후 상대의 공격력만큼 뺀다.
        int damage = SkillApplyDamageCalc(unitAI);
			
        #region
		// 인빈시블에 의해 차지 않습니다. 
		if( 0 < invincibleCnt ){
			// Invincibility and PhyInvincible act after SkillApplyDamageCalc, so a SelfBomb
			// attacker has already emptied its own HP even when the hit is cancelled.
			damage = 0;
            DecreaseOnceInvincibleCnt();
		}
		// 페이지컷은 무조건 안맞음. 
		if( eUnitSkill.PhyInvincible == unitSkill ){
			damage = 0;
		}
		
        if (damage <= 0 )
        {
			// A negative result from DP subtraction becomes 0 and shows "0".
			damage = 0;
			
			// 데미지 표현해주기.
			damagedAni.SetActive(true);
			damagedAni.GetComponentInChildren<Text>().text = damage.ToString();
		}
        #endregion
		
		// 드레인 스킬
		if (unitAI.unitSkill == eUnitSkill.Drain ||
			unitAI.unitSkill == eUnitSkill.Drain2){
			// Drain heals the attacker half the damage, truncated; Drain2 heals all of it. Both
			// are capped at the target's HP before the hit: damage 5 against HP 3 heals 2 or 3.
			int nextHp = (int)((float)damage / 2.0f);
            if (unitAI.unitSkill == eUnitSkill.Drain2)
                nextHp = damage;
			
			if( nextHp > unitHp ){
				nextHp = unitHp;
			}
			
			unitAI.StatApply(0, 0, nextHp );
		}
		
        #region
        
		// 일방만 dp1줄이기.
		if (0 < unitDp && false == bHero){
            // Non-hero targets with DP lose 1 DP per hit. The damage was fixed earlier, so this
            // only affects later hits.
            StatApply(0, -1, 0);
        }

        StatApply(0,0,damage*-1,0);
        // The early return on death skips the attacker's end-of-attack and damage skills.
        if (unitHp <= 0){
			SetDestroyAni();
			SetDamagedAni();
			return;
		}else{
			SetDamagedAni();
			
			// 어센틱 스킬 당한 후 호흡법
			if( eUnitSkill.Ascetic == unitSkill){
				// Ascetic heals 2 after surviving, capped at max HP.
				StatApply(0,0,2);
			}
		}
        #endregion
        
		SkillApplyAttackEnd( unitAI );
		
		if(damage > 0 ){
			SkillApplyDamaged( unitAI );
		}
    }
    
    // 인빈시블 카운트가 0이 되면 캔슬 시킨다.
    private void DecreaseOnceInvincibleCnt(){
		// When the last charge goes, the unit's skill is set to NONE, whatever that skill is.
		invincibleCnt --;
		
		if( 0 == invincibleCnt){
			SetSkill( eUnitSkill.NONE );
		}
	}	
	
	/// <summary>
	/// Here userObj and userList hold the opposing side's hero and list, while heroObj is this
	/// unit's own hero. Each skill damages opposing positions through StatApply, so DP does not
	/// reduce it. Any position that CheckDead then reports dead is marked with bDestroyState.
	/// </summary>
	public void SkillApplySummon(){
		
		GameObject heroObj;
		
		List<GameObject> unitList;
		
		List<GameObject> userList;
		GameObject userObj;
		
		
		if(bEnemy){
			heroObj     = cBattleLogic.enemyHero;
			unitList    = cBattleLogic.enemyList;
			
			userObj     = cBattleLogic.hero;
			userList    = cBattleLogic.userList;
		}else{
			heroObj     = cBattleLogic.hero;
			unitList    = cBattleLogic.userList;
			
			userObj     = cBattleLogic.enemyHero;
			userList    = cBattleLogic.enemyList;
		}

		switch(unitSkill){
			// 무스마시
			case eUnitSkill.MuthmachSkill :
			#region
														for(int i=0; i<userList.Count; i++){
															if( cBattleLogic.CheckMinionSummoning( userList[i] ) ){
																
																// 데미지 후 딜 체크
																if( userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitCost < unitCost ){
																	// Only opposing minions costing less than this unit
																	// lose HP equal to their current HP. This kills them
																	// unless an invincible charge absorbs it.
																	userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply(0,0, 
																	userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp*-1 );
																	
																	if( userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ){
																		userList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
																	}
																}
															}
														}	
															#endregion
														break;
														
			// 러스트랑스
			case eUnitSkill.LustlanceSkill :
			#region		
														for(int i=0; i<userList.Count; i++){
															// Each target loses HP equal to its own AP, so a
															// minion with 0 AP is untouched.
															if( cBattleLogic.CheckMinionSummoning( userList[i] ) ){
																
																// 데미지 후 딜 체크
																userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply(0,0, 
																userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp*-1 );
																
																if( userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ){
																	userList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
																}
															}
														}	
															#endregion
														break;
			// 에비시앨
			case eUnitSkill.EphicielSkill :
															#region
															
														for(int i=0; i<userList.Count; i++){
															// Every used position, not only those passing
															// CheckMinionSummoning, takes this side's hero AP
															// plus one: hero AP 2 deals 3 to each.
															if( userList[i].GetComponent<BattlePosInfo>().bUsingPos ){
																
																// 데미지 후 딜 체크
																userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply(0,0,
																		(heroObj.GetComponent<UnitAI>().unitAp + 1) *-1 );
																
																// 체력 0이하 여부 처리
																if( userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ){
																	userList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
																}
															}
														}
															#endregion
														break;
														
			// 월트그리즈
			case eUnitSkill.WaltgrizSkill :
															#region
														for(int i=0; i<userList.Count; i++){
															// Each target loses HP equal to its own cost.
															if( cBattleLogic.CheckMinionSummoning( userList[i] ) ){
																
																// 데미지 후 딜 체크
																userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().StatApply(0,0,
																userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitCost*-1 );
																
																// 체력 0이하 여부 처리
																if( userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead() ){
																	userList[i].GetComponent<BattlePosInfo>().bDestroyState = true;
																}
															}
														}
															#endregion
														break;
		}
	}
	
	/// <summary>
	/// Returns the raw damage the attacker deals to this unit, before invincibility. The summon
	/// penalty first cuts AP to AP/1.5 truncated, so 6 becomes 4. Cases that return skip the hero
	/// rule at the end; cases that break fall through to it, where a hero's attack ignores this DP
	/// and a minion's subtracts it. Example: penalized AP 6 against DP 2 gives 2.
	/// </summary>
	private int SkillApplyDamageCalc( UnitAI attackCardUnitAI ){	
		int unitAiAttack   = attackCardUnitAI.unitAp;
		
		if( attackCardUnitAI.summonPenalty ){
			unitAiAttack   = (int)(unitAiAttack / 1.5f);
		}
		
		
		#region
		switch( attackCardUnitAI.unitSkill ){
			// 차지
			case eUnitSkill.Charge :
				// Charge adds the attacker's own DP: AP 4 and DP 2 against DP 1 deals 5.
				return unitAiAttack + attackCardUnitAI.unitDp - unitDp;
						
			// 웨폰 베인
			case eUnitSkill.WeaponBane :
				break;
								
			// 대항 퀘스트
			case eUnitSkill.BraveBene : 
				// BraveBene gets +2 only when the attacker costs more, and Bravery only when it
				// costs less. Otherwise both fall to the common rule.
				if( attackCardUnitAI.unitCost > unitCost ){
					return unitAiAttack + 2 - unitDp;
				}else {
					break;
				}
				
			// 브레이버리
			case eUnitSkill.Bravery :
				if( attackCardUnitAI.unitCost < unitCost ){
					return unitAiAttack + 2 - unitDp;
				}else {
					break;
				}
			
			// 타파의 시야
			case eUnitSkill.SkillBane :
				break;
				
			// 아머 업
			case eUnitSkill.ArmorUp :
				break;
				
			// 레이지
			case eUnitSkill.Rage :
				break;
			
			// 아머 베인
			case eUnitSkill.ArmorBane :
				// ArmorBane ignores this unit's DP entirely.
				return unitAiAttack;
								
			// 아마거
			case eUnitSkill.SelfBomb :
			{
				// SelfBomb spends the attacker's whole body: AP 3, DP 1, HP 4 deals 8 minus this
				// DP. The attacker's HP is emptied and its death checked before the damage lands.
				int rtVal = unitAiAttack + attackCardUnitAI.unitDp + attackCardUnitAI.unitHp;
				attackCardUnitAI.StatApply(0, 0, attackCardUnitAI.unitHp*-1 );
				attackCardUnitAI.CheckDead( );
				
				return rtVal - unitDp;
			}
			// 아머 쉐터
			case eUnitSkill.ArmorShatter :
				// ArmorShatter adds this unit's DP instead of subtracting it: AP 3 against DP 2
				// deals 5.
				return unitAiAttack + unitDp;
				
			// 미니언 통상공격.
			default:
				break;
		}
		#endregion
		
		// 히어로 일 경우 데미지 뺴지 않음.
		if( attackCardUnitAI.bHero ){ return unitAiAttack; }
		
		// 미니언 일 경우.
		return unitAiAttack - unitDp;
	}
	
	// 공격이 끝난 후 상대방에 적용되는 스킬
	private void SkillApplyAttackEnd( UnitAI attackCardUnitAI ){		
		// Runs on the surviving target after damage. Every case except ArmorUp skips heroes.
		switch( attackCardUnitAI.unitSkill ){		
			// 아머 브레이크 : 히어로 공격 불가.
			case eUnitSkill.ArmorBreak :
				if( false == bHero ){// 히어로 공격 불가.
				// ArmorBreak sets DP to 0 and leaves AP and HP alone; PerdurableDef keeps DP at 3.
				EqualStatApply( -1, 0, -1 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				}
								
				break;
			// 마인드 베인
			case eUnitSkill.MindBane :
				if( false == bHero ){// 히어로 공격 불가.
				// MindBane swaps AP and HP, because both arguments are read before the call: AP 2,
				// HP 6 becomes AP 6, HP 2. The new HP gets no max-HP cap.
				EqualStatApply( unitHp, -1, unitAp);
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				}
				break;
				
			// 이큅베인
			case eUnitSkill.EquipBane :
				if( false == bHero ){// 히어로 공격 불가.
				// EquipBane takes 3 AP, floored at 0, and 1 DP.
				StatApply( -3, -1, 0 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				}
				break;
				
			// 웨폰 베인
			case eUnitSkill.WeaponBane :
				if( false == bHero ){// 히어로 공격 불가.
				StatApply( -2, 0, 0);
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				}
				break;
				
			// 아머 업 : 공격한 유닛 방어력 상승.
			case eUnitSkill.ArmorUp :
				// ArmorUp gives the attacker +1 DP, while the effect plays on this unit.
				attackCardUnitAI.StatApply( 0, +1, 0 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				break;
		}
	}
	
	// 상대 유닛은 공격을 받은 에니매이션을 마친후 적용되는 스킬.
	private void SkillApplyDamaged( UnitAI attackCardUnitAI ){
		
		// 히어로 에게는 해당 안됨.
		if( bHero ){
			return;
		}
		
		// Only minion targets that survived and took more than 0 damage reach this switch.
		switch( attackCardUnitAI.unitSkill ){
			#region
			// 프로보크
			case eUnitSkill.Provoke :
				// Provoke turns all but one HP into AP: HP 5 becomes HP 1 with AP +4. At HP 1
				// nothing changes.
				int value =   unitHp;
				
				// 데미지 주기.
				int rheal = value - 1;
				StatApply(rheal, 0, rheal*-1 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				
				break;
			#endregion
				
			// 보칼스트라이크
			case eUnitSkill.VorpalStrike :
				// VorpalStrike sets HP to 1 and keeps AP and DP.
				EqualStatApply( -1, -1, 1 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				break;
			
			// 페트리피케이터
			case eUnitSkill.Petrificator :
				
				// Petrificator trades 3 AP for 1 DP.
				StatApply( -3, +1, 0 );
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				break;
				
			// 타파의 시야
			case eUnitSkill.SkillBane :
				
				// SkillBane strips the target's skill, including its passive effect and text.
				SetSkill(eUnitSkill.NONE);
				
				// debuff 이펙트 연출.
				GetComponentInChildren<UnitAnimation>().EffSkillDebuffPlay( attackCardUnitAI.unitSkill );
				break;
		}
	}
	
	// 파괴됬을 때 유닛에 적용되는 스킬.
	private void SkillApplyDead(){
		#region
		// Runs once, from SetDestroyAni. Recycle gives +2 DP to the lowest-DP other minion on this
		// side, or to none if there is no candidate. SoulGain heals this side's hero by 3.
		switch( unitSkill ){
			// 리사이클
			case eUnitSkill.Recycle:
				#region
				if( bEnemy ){
					// 낮은 방어력 체크 후 유닛 버프.
					int lowDpNum = GetSkillTargetObjLowDP(cBattleLogic.enemyList);
					
					// 유닛 버프 실패는 해당 인덱스 -1로 발생
					if( 0 <= lowDpNum ){
						cBattleLogic.enemyList[lowDpNum].GetComponent<BattlePosInfo>().
						cardSummonInfo.GetComponent<UnitAI>().StatApply(0, 2, 0);
					}
				}else{
					int lowDpNum = GetSkillTargetObjLowDP(cBattleLogic.userList);
					if( 0 <= lowDpNum ){
						cBattleLogic.userList[lowDpNum].GetComponent<BattlePosInfo>().
						cardSummonInfo.GetComponent<UnitAI>().StatApply(0, 2, 0);
					}
				}
				break;
				#endregion
			
			// 솔게인
			case eUnitSkill.SoulGain:
				if( bEnemy ){
					cBattleLogic.enemyHero.GetComponent<UnitAI>().StatApply(0, 0, 3);
				}else{
					cBattleLogic.hero.GetComponent<UnitAI>().StatApply(0, 0, 3);
				}
				break;
		}
		#endregion
	}
	
	/// <summary>
	/// Applies this support unit's skill to its own side on each call. Only skills above 20000 are
	/// announced.
	/// </summary>
	public void SkillApplySupport(){
		
		// 히어로와 종속된 유닛 구하기.
		GameObject     heroObj;
		List<GameObject> unitList;
		int             num = -1;
		
		// bEnemy에 따라 버프 디버프.
		if( bEnemy ){
			heroObj     = cBattleLogic.enemyHero;
			unitList    = cBattleLogic.enemyList;
		}else{
			heroObj     = cBattleLogic.hero;
			unitList    = cBattleLogic.userList;
		}
		
		// 전투 시작 시 스킬 사용에 대한 배틀 노티스 메세지 (스킬_스킬사용_스킬설명)
		if( 0 != (int)unitSkill && 
			20000 < (int)unitSkill ){
			string tempMsg = unitName + " "
							 + cBattleLogic.cLocalDesc.GetSkillName(unitSkill)
							 + cBattleLogic.cLocalDesc.GetUIMsg(eUIMsg.BATTLE_UNITSKILL_MSG)
							 + cBattleLogic.cLocalDesc.GetSkillDesc(unitSkill);
				
			cBattleLogic.BattleNoticeMsg( tempMsg, bEnemy );			
		}
		
		#region
		switch(unitSkill){
			// 라이크 하이드라
			case eUnitSkill.LikeHydra :
				heroObj.GetComponent<UnitAI>().StatApply(0, 0, 3);
				break;
			
			// 니드 블러드 : 공격 포지션에서 공격력 가장 높은 유닛 버프.
			case eUnitSkill.NeedBlood :
				// NeedBlood targets the highest-AP minion in the attack slots, and ArmorCoatSpray
				// the highest-DP one in the defense slots. An index of -1 means no target, and
				// nothing happens.
				num = GetSkillTargetObjHighAttPos(unitList);
				
				// 버프 실패 시 해당 인덱스 -1로 반환
				UnityEngine.Debug.Log(num.ToString());
				if( 0 <= num ){
					unitList[num].GetComponent<BattlePosInfo>().
					cardSummonInfo.GetComponent<UnitAI>().StatApply(2, 0, 0);
				}
				break;
				
				// 아머코트 스프레이
			case eUnitSkill.ArmorCoatSpray : 
				num = GetSkillTargetObjHighDefPos(unitList);
				UnityEngine.Debug.Log(num.ToString());
				
				if( 0 <= num ){
					unitList[num].GetComponent<BattlePosInfo>().
					cardSummonInfo.GetComponent<UnitAI>().StatApply(0, 2, 0);
				}
				break;
				
			// 에스틱 바디
			case eUnitSkill.AsceticBody : 
				// AsceticBody raises both HP and max HP of the lowest-HP other minion by 2.
				num = GetSkillTargetObjLowHP(unitList);
				
				if( 0 <= num ){
					unitList[num].GetComponent<BattlePosInfo>().
					cardSummonInfo.GetComponent<UnitAI>().StatApply(0, 0, +2, +2);
				}
				break;
				
			// 파스트 에이드
			case eUnitSkill.FirstAid :
				// FirstAid checks only bUsingPos, so unlike the search helpers it does not skip
				// this unit or heroes. Each heal is capped at the unit's max HP.
				for(int i=0; i<unitList.Count; i++){
					if( unitList[i].GetComponent<BattlePosInfo>().bUsingPos ){
						unitList[i].GetComponent<BattlePosInfo>().
						cardSummonInfo.GetComponent<UnitAI>().StatApply(0, 0, 2);
					}
				}
				break;
				
			// 매나 업
			case eUnitSkill.ManaUp :
				if( bEnemy ){
					// ManaUp adds 2 to this side's mana counter.
					cBattleLogic.EnemyMana   += 2;
				}else{
					cBattleLogic.Mana        += 2;
				}
				break;
		}
		#endregion
	}
	
	/// <summary>
	/// Scans the whole list for used positions holding a minion other than this unit and returns
	/// the index with the lowest DP. The strict comparison keeps the first of equal values, and -1
	/// means none was found.
	/// </summary>
	private int GetSkillTargetObjLowDP( List<GameObject> list){
		
		int returnNum    = -1;
		int dp      = 0;
		
		for(int i=0; i<list.Count; i++){			
			if( list[i].GetComponent<BattlePosInfo>().bUsingPos &&
				gameObject != list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().gameObject &&
				false == list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero
				){
					// 최초 초기화
					if( -1 == returnNum ){						
						returnNum    = i;
						dp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
					}
					// 비교값 수정
					else if( dp > list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp ){
						returnNum    = i;
						dp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
					}
			}		
		}
		return returnNum;
	}
	
	/// <summary>
	/// Same scan as GetSkillTargetObjLowDP, choosing the lowest current HP.
	/// </summary>
	private int GetSkillTargetObjLowHP( List<GameObject> list){
		
		int returnNum    = -1;
		int hp      = 0;

		for(int i=0; i<list.Count; i++){			
			if( list[i].GetComponent<BattlePosInfo>().bUsingPos &&
				gameObject != list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().gameObject &&
				false == list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero
				){
					// 최초 초기화
					if( -1 == returnNum ){						
						returnNum    = i;
						hp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp;
					}
					// 비교값 수정
					else if( hp > list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp ){
						returnNum    = i;
						hp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitHp;
					}
			}		
		}
		return returnNum;
	}
	
	/// <summary>
	/// Scans only defencePosStartNum to defencePosEndNum inclusive, for the highest DP. The list
	/// must have entries at those indexes.
	/// </summary>
	private int GetSkillTargetObjHighDefPos( List<GameObject> list){
		
		int returnNum    = -1;
		int dp      = 0;

		for(int i=cBattleLogic.defencePosStartNum; i<=cBattleLogic.defencePosEndNum; i++){		
			if( list[i].GetComponent<BattlePosInfo>().bUsingPos &&
			gameObject != list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().gameObject &&
			false == list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero
			){
				// 최초 초기화
				if( -1 == returnNum ){						
					returnNum    = i;
					dp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
				}
				// 비교값 수정
				else if( dp < list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp ){
					returnNum    = i;
					dp      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitDp;
				}
			}		
		}
		return returnNum;
	}
	
	/// <summary>
	/// Scans from just after the last defense slot up to, but not including, supportPosNum, for the
	/// highest AP. Ties keep the lower index.
	/// </summary>
	private int GetSkillTargetObjHighAttPos( List<GameObject> list){
		
		int returnNum    = -1;
		int ap      = 0;

		for(int i=cBattleLogic.defencePosEndNum+1; i<cBattleLogic.supportPosNum; i++){		
			if( list[i].GetComponent<BattlePosInfo>().bUsingPos &&
			gameObject != list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().gameObject &&
			false == list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero
			){
				// 최초 초기화
				if( -1 == returnNum ){						
					returnNum    = i;
					ap      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp;
				}
				// 비교값 수정
				else if( ap < list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp ){
					returnNum    = i;
					ap      = list[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp;
				}
			}		
		}
		return returnNum;
	}
	#endregion
}
