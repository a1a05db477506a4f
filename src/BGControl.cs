/*
 * At start, instantiates one of the first two background prefabs at the origin; Random.Range(0, 2)
 * picks each one half the time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGControl : MonoBehaviour 
{
	public List<GameObject> randomBGList;

	void Start () 
	{
		if(Random.Range(0, 2) == 0)
		{
			Instantiate(randomBGList[0], new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
		}
		else
		{
			Instantiate(randomBGList[1], new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
		}
	}
	
	void Update () 
	{
		
	}
}
