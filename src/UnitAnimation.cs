using UnityEngine;

// 유닛 애니메이션: the animation and effect layer of a unit or hero, on the "Ani" child of the battle unit.
// The events of Unity's animations are played here by timers: a ranged attack's bullet calls UnitAI.FinAttackAni
// when it arrives (Bullet), the summon animation ends in UnitAI.SummonImageFin and the death animation in
// UnitAI.FinDestroyAni.
public class UnitAnimation : MonoBehaviour {

	public GameObject bullet;			// 불릿 프리팹 (Bullet, Rigidbody2D)

	private EffInfo cEffInfo;

	// 소환 애니메이션 시간
	private bool bSummonAni;
	private float summonAniETime;
	private float summonAniTime = 0.5f;

	// 파괴 애니메이션 시간
	private bool bDestroyAni;
	private float destroyAniETime;
	private float destroyAniTime = 1.0f;

	void Update(){
		if( bSummonAni ){
			summonAniETime += Time.deltaTime;

			if( summonAniETime > summonAniTime ){
				bSummonAni = false;
				GetComponentInParent<UnitAI>().SummonImageFin();
			}
		}

		if( bDestroyAni ){
			destroyAniETime += Time.deltaTime;

			if( destroyAniETime > destroyAniTime ){
				bDestroyAni = false;
				GetComponentInParent<UnitAI>().FinDestroyAni();
			}
		}
	}

	public void SetInit(){
		cEffInfo = GameObject.Find("EffInfo").GetComponent<EffInfo>();
		bSummonAni = true;
		summonAniETime = 0;
	}

	public void EffSkillActive(){
	}

	public void EffSkillDisable(){
	}

	public void EffSkillDebuffPlay(eUnitSkill skill){
	}

	public void ApplyEff(eEFFApplyType effApplyType){
		EffApplyPlay(effApplyType);
	}

	public void EffApplyPlay(eEFFApplyType effApplyType){
		cEffInfo.PlayEffOnce(transform, cEffInfo.EffApplyType(effApplyType));
	}

	public void EffAPStatUp(){
	}

	public void EffAPStatDown(){
	}

	public void EffDPStatUp(){
	}

	public void EffDPStatDown(){
	}

	public void RangeAttackAni(){
	}

	// 불릿 발사: 도착하면 Bullet이 FinAttackAni를 부른다.
	public void BulletAni(Vector3 targetPos){
		GameObject obj = Instantiate(bullet, transform.position, Quaternion.identity) as GameObject;
		obj.GetComponent<Bullet>().SetMove(targetPos, GetComponentInParent<UnitAI>().gameObject);
	}

	public void AttackAni(){
	}

	public void DamagedAni(){
	}

	public void DestroyAni(){
		bDestroyAni = true;
		destroyAniETime = 0;
	}

	public void HeroDestroy(){
	}

	public void PlayAttackEff(){
	}

	// SendMessage 대상 (HeroAI, UnitAI)
	void setMoveAni(){
	}

	void setIdleAni(){
	}

	void setAttackAni(){
		AttackAni();
	}
}
