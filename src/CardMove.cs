/*
 * Handles a unit card's attack lunge and its click and collision input. SetMove launches the card
 * toward a point beside the target. Once it is 1 unit from oriPos, it snaps there, signals
 * UnitAI.FinAttackAni and plays the attack effect. After 0.7 seconds, EndAttackMove puts it back
 * at oriPos and calls FinAttackReturnPos. Pressing a non-hero card shows its info through
 * BattleLogic until release.
 */
using UnityEngine;

public class CardMove : MonoBehaviour {

    [HideInInspector] public Vector3 mousePos;
    [HideInInspector] public Vector3 oriPos;
    
    Vector3 targetMovePos;

    BattleLogic cBattleLogic;

    public bool bEnemyCard = false;
    private bool bMoving = false;

    public GameObject clickViewCard;

    private float cardMoveSpeed = 15;

    private bool bAttack=false;
    private float attackStopETime=0;
    private float attackStopTime=0.7f;

	// Use this for initialization
    void Start() {
        cBattleLogic = GameObject.FindGameObjectWithTag("GameController").GetComponent<BattleLogic>();
        oriPos = gameObject.transform.position;
	}

    void FixedUpdate()
    {
        Move();    
    }
    

    public void SetMove(Vector3 targetPos)
    {
        // Stops 2 units short on the near side and 0.5 higher. For a target at (5, 3, 0), a player
        // card stops at (3, 3.5, 0) and an enemy card at (7, 3.5, 0).
        if(bEnemyCard){
            targetMovePos = new Vector3(targetPos.x + 2, targetPos.y + 0.5f, targetPos.z);            
        }else{
            targetMovePos = new Vector3(targetPos.x - 2, targetPos.y + 0.5f, targetPos.z);
        }
        bMoving = true;
        bAttack = true;
        attackStopETime=0;
        
        Vector2 dir = (targetMovePos - transform.position);

        GetComponent<Rigidbody2D>().velocity = dir.normalized * cardMoveSpeed;
    }

    public void EndAttackMove()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        bAttack = false;
        transform.position = oriPos;
        GetComponent<UnitAI>().FinAttackReturnPos();    
    }

    void Move()
    {
        if(bMoving)
        {   
            // Distance is measured from the start point, so the lunge ends after 1 unit of travel
            // and the card jumps the rest of the way to targetMovePos.
            if (1 <= Vector2.Distance(oriPos, transform.position)) {
                GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                bMoving = false;
                gameObject.transform.position = targetMovePos;
                
                GetComponent<UnitAI>().FinAttackAni();
                GetComponentInChildren<UnitAnimation>().PlayAttackEff();
            }
        }else{
            if(bAttack)
            {
                attackStopETime+=Time.deltaTime;  
                if(attackStopETime>attackStopTime)
                {
                    EndAttackMove();
                }
            }
        }
    }

    void OnMouseDown()
    {
        if (GetComponent<UnitAI>().bHero)
        {
            return;
        }
        
        cBattleLogic.SetTopCardInfo(GetComponent<UnitAI>().cCardInfo);    
    }

    void OnMouseDrag()
    {
    }

    void OnMouseUp()
    {
        cBattleLogic.DisableTopCardInfo();
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (bEnemyCard) {
            return;
        }

        // Only a slot already holding a different card asks BattleLogic to swap; empty slots and
        // the card's own slot are ignored, as are enemy cards.
        if (coll.gameObject.tag == "UnitPos") {
            //자기의 소환의 경우. 위치 바꾸기
            if (!coll.GetComponent<BattlePosInfo>().bUsingPos)
            {
                return;
            }

            if(coll.GetComponent<BattlePosInfo>().cardSummonInfo != this.gameObject)
            {
                if (cBattleLogic.SwitchPos(coll.gameObject, this.gameObject))
                {
                    return;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll) {
        if (coll.gameObject.tag == "UnitPos") {
            
        }
    }
}
