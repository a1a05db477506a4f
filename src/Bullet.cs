/*
 * Flies a projectile in a straight line toward a target. When it comes within 1 unit of the
 * target, or after 0.5 seconds, it tells the attacking unit its attack animation is done and
 * destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public float moveSpeed = 70.0f;

    private Vector3 targetPos;

    private float dieTime = 0.5f;
    private GameObject attackUnitObj;
    private bool DieDirect=false;
    private float dieETime=0;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update () {
        // SetMove starts this timer, so even a bullet that never reaches its target still finishes
        // the attack once dieTime passes.
        if(DieDirect)
        {
            dieETime= dieETime+ Time.deltaTime;
            if(dieETime > dieTime)
            {
                if(attackUnitObj)
                {
                    attackUnitObj.GetComponent<UnitAI>().FinAttackAni();
                }        
                Destroy(this.gameObject);
            }
        }  
	}

    void FixedUpdate()
    {
        Move();    
    }
    

    public void SetMove(Vector3 iTargetPos, GameObject attackObj)
    {
        DieDirect = true;
        targetPos = iTargetPos;
        attackUnitObj = attackObj;
        
        Vector2 dir = (targetPos - transform.position);

        GetComponent<Rigidbody2D>().velocity = dir.normalized * moveSpeed;
    }

    private void Move()
    {
        Vector3 curPosXY = this.gameObject.transform.position;

        if(1 >= Vector2.Distance(targetPos, curPosXY))
        {
            if(attackUnitObj)
            {
                attackUnitObj.GetComponent<UnitAI>().FinAttackAni();
                // Clearing the reference keeps the timer in Update from calling FinAttackAni a
                // second time before the destroy takes effect.
                attackUnitObj = null;
            }        
            Destroy(this.gameObject);        
        }    
    }


}
