/*
 * Wraps native iOS in-app purchase functions in a lazily created singleton component. Calls go out
 * through the `DllImport` externs. `ResultBuyItem` hands a purchase token to the main title logic,
 * while restore results only update a log string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSManager : MonoBehaviour {

	
	static iOSManager _instance = null;
	
	[DllImport("__Internal", EntryPoint="iOSInAppInit")]
	private static extern void iOSInAppInit();
	
	[DllImport("__Internal", EntryPoint="iOSBuyItem")]
	private static extern void iOSBuyItem(string strProductId);
	
	[DllImport("__Internal", EntryPoint="iOSRestoreCompletedTransactions")]
	private static extern void iOSRestoreCompletedTransactions();
	
	string strLog = "Unity3D iOS In App Purchase Sample";
	
	public string strPostMsg = string.Empty;
	
	
	/// <summary>
	/// The first call builds a new GameObject carrying this component. Later calls return that same
	/// instance.
	/// </summary>
	public static iOSManager GetInstance() {
		if (_instance == null) {
			GameObject gameObject = new GameObject("iOSManager");
			_instance = gameObject.AddComponent<iOSManager>();
		}
		
		return _instance;
	}
	
	public void InAppInit() {
		iOSInAppInit();
	}
	
	public void BuyItem(string strProductId) {

		iOSBuyItem(strProductId);
	}

    public void ResultBuyItem(string token)
    {

        // Needs an object tagged MainTitleController that carries `MainTitleLogic`. If no such
        // object exists, the tag lookup returns null and the chained call throws.
        GameObject.FindGameObjectWithTag("MainTitleController").GetComponent<MainTitleLogic>().SendPurchaseTokenIOS(token);
    }

    public void RestoreCompletedTransactions() {
		iOSRestoreCompletedTransactions();
	}

    /// <summary>
    /// Only records the restored product id in `strLog`, which `GetLog` returns.
    /// </summary>
    public void ResultRestoreItem(string strRestoreItemId)
    {
        SetLog("ResultRestoreItem " + strRestoreItemId);
    }
    public void SetLog(string _strLog) {
		strLog = _strLog;
	}
	
	public string GetLog() {
		return strLog;
	}
}
