/*
 * Drives three Animator bools for hero reactions. While a one-shot reaction is active, bAniIniting
 * blocks further calls, and Update resets all three bools through Init once more than 0.1 seconds
 * have passed.
 */
using UnityEngine;

public class HeroAniCon: MonoBehaviour {

	//영웅 애니메이션 제어 클래스
	
	public float pivotX;
	public float pivotY;

	private bool bAniIniting;
	private float aniInitETime;
	private float aniInitTime = 0.1f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		if(bAniIniting)
		{
			aniInitETime += Time.deltaTime;
			
			// At 60 frames per second the reset comes after about seven frames.
			if(aniInitETime > aniInitTime)
			{
				aniInitETime = 0.0f ;
				bAniIniting = false;
				Init();
			}
		}
	}
	
	
	public void Init()
	{
		GetComponent<Animator>().SetBool("bReAct", false);
		GetComponent<Animator>().SetBool("bJoy", false);
		GetComponent<Animator>().SetBool("bPain", false);
	}
	
	public void SetReAct()
	{
		// SetReAct always starts a one-shot.
		if(bAniIniting)
			return;
		
		bAniIniting = true;
		GetComponent<Animator>().SetBool("bReAct", true);
	}
	
	public void SetJoy(bool Once)
	{
		if(bAniIniting)
			return;
		
		// With Once false the bool stays true until a later one-shot's Init clears all three.
		if(Once)
			bAniIniting = true;
		
		GetComponent<Animator>().SetBool("bJoy", true);
	}
	

	public void SetPain(bool Once)
	{
		if(bAniIniting)
			return;
		
		if(Once)
			bAniIniting = true;
		
		GetComponent<Animator>().SetBool("bPain", true);
	}

}
