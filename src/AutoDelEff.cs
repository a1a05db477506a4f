/*
 * Destroys its GameObject once timeout seconds have passed; a timeout of 0 turns the countdown
 * off. Destroy also removes the parent object, while SelfDestroy removes only this one.
 */
using UnityEngine;

public class AutoDelEff : MonoBehaviour 
{
	public float timeout;
	private float etimeout;


	void Start () 
	{

	}
	
	void Update () 
	{
		if(this.timeout == 0.0f)
		{
			return;
		}
			
		this.etimeout += Time.deltaTime;

		if(this.etimeout > this.timeout)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	
	public void Destroy()
	{
		if(null != gameObject.transform.parent)
		{
			UnityEngine.Object.Destroy(gameObject.transform.parent.gameObject);
		}
		
		UnityEngine.Object.Destroy(gameObject);
	}

	public void SelfDestroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
