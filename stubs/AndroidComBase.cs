// Stand-in for the Android billing bridge (the store plug-in on the "UnityCom" object): every purchase answers unpaid.
using UnityEngine;

public class AndroidComBase : MonoBehaviour
{
	public void InitJO()
	{
	}

	public void ItemCri100() { Unpaid(); }
	public void ItemCri500() { Unpaid(); }
	public void ItemCri1000() { Unpaid(); }
	public void ItemCri3000() { Unpaid(); }
	public void ItemCri5000() { Unpaid(); }
	public void ItemCri10000() { Unpaid(); }

	private void Unpaid()
	{
		GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().ErrDeviceMsg();
	}
}
