/*
 * Deactivates its GameObject after a delay set by SetActiveFalseTime, then clears both timers so
 * it stays idle until set again.
 */
using UnityEngine;

public class AutoObjActive : MonoBehaviour 
{
	private float timeout;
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
			gameObject.SetActive(false);

			this.etimeout = 0.0f;
			this.timeout = 0.0f;
		}
	}

	public void SetActiveFalseTime(float time)
	{
		this.etimeout = 0.0f;
		this.timeout = time;
	}
}
