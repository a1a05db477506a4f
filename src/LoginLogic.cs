/*
 * Runs the login screen. Start pulls shared components from the object tagged "God", picks the
 * language, loads the stored ID and password and shows the version. A click sends a version check,
 * and its result handler either shows an update notice or sends a register or login request. A
 * failed login is retried once with the second stored password. Update polls the Net success flags
 * and then loads the tutorial or the home scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginLogic : MonoBehaviour
{
    public string ID;
    public string PW;
    public Text IDText;
    public Text PWText;
	
    UserData cUserData;
	GameData cGameData;
	LocalDesc cLocalDesc;
	Net cServer;

	/// <summary>
	/// Blocks repeat clicks from sending more version checks; only the fallback branch of
	/// LoginIDPWFail clears it.
	/// </summary>
	bool logining = false;

    public Text verText;
    public Text noticeText;
    public Canvas lanSelectCanvas;
    public Text selectingLanText;

    /// <summary>
    /// Keeps LogicBtnClick idle until Start has filled the component fields.
    /// </summary>
    bool bInitDone = false;


    public Canvas changeDeviceCanvas;
    public Text changeDeviceText;

    /// <summary>
    /// Set when login began from the device-change panel; ChangeDeviceSuccess saves credentials
    /// only while it is true.
    /// </summary>
    bool bChangeDeviceing = false;
    /// <summary>
    /// Marks that the single retry with the second password was sent, so a second failure takes the
    /// reset branch instead of retrying again.
    /// </summary>
    bool bPass2ing = false;

	void Start()
    {
        cUserData = GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
        cServer = GameObject.FindGameObjectWithTag("God").GetComponent<Net>();
		cGameData = GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
		cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();

        // Compares the enum name as a string; every other system language falls back to English,
        // and only Korean swaps fonts.
        if ("Korean" == Application.systemLanguage.ToString())
        {
            cUserData.SetLan((int)eLan.Korean);
            verText.font = cLocalDesc.koreanFont;
            noticeText.font = cLocalDesc.koreanFont;
            selectingLanText.font = cLocalDesc.koreanFont;
            
        }
        else
        {
            cUserData.SetLan((int)eLan.English);
        }

        // An empty stored ID later makes the version-check result send a register request instead
        // of a login.
        ID = cUserData.GetID();
        PW = cUserData.GetPass();
        selectingLanText.text = cUserData.GetELan().ToString();

        cGameData.SoundPlayMainBGM();  
        verText.text = "Ver. " + cGameData.MajorVersion.ToString() + "." + cGameData.MinorVersion.ToString() + "." + cGameData.Revision.ToString();

        changeDeviceText.text = cLocalDesc.GetTextBoxMsg(eTextBoxMsg.CHANGEDEVICE);

        bInitDone = true;
	}

    void Update()
    {
        // Checked every frame; nothing happens until Net reports both login and data receipt.
        if (true == cServer.bLoginSuccess && true == cServer.bDataReceiveSuccess)
        {
            cUserData.FirstSetSelectingPlayDeckNum();
            
            // A value of 0 starts the tutorial with the intro music; any other value goes to the
            // home scene.
            if (0 == cUserData.GetTutoClear())
            {
                cGameData.SoundPlayIntroBGM();
                Application.LoadLevel((int)eIngameScene.TUTORIAL_1);   // tuto scene
            }
            else
            {
                Application.LoadLevel((int)eIngameScene.MAIN_HOME);   // main scene
            }
            
        }        
    }

    public void LogicBtnClick(bool changeDevice)
    {
        if (false == bInitDone)
            return;

        // Test mode sets both success flags directly, so the next Update changes scene without any
        // packets being sent.
        if (true == cUserData.setTest)
        {
            cServer.bLoginSuccess = true;
            cServer.bDataReceiveSuccess = true;

            cUserData.GetGP();
            return;
        }

        if (true == logining)
			return;

        // The flag is set before sending so that ChangeDeviceSuccess later stores the typed ID and
        // PW.
        if (true == changeDevice)
        {
            bChangeDeviceing = true;
            changeDeviceCanvas.gameObject.SetActive(false);
        }

        selectingLanText.text = cUserData.GetELan().ToString();

		logining = true;

		sCS_CLIENT_VERSION_CHECK_REQUEST clientVerCheckRequestMsg = new sCS_CLIENT_VERSION_CHECK_REQUEST();
		clientVerCheckRequestMsg.MajorVersion = cGameData.MajorVersion;
		clientVerCheckRequestMsg.MinorVersion = cGameData.MinorVersion;
		clientVerCheckRequestMsg.Revision = cGameData.Revision;
		cServer.SendPacket<sCS_CLIENT_VERSION_CHECK_REQUEST>(clientVerCheckRequestMsg, PacketProtocol.CS_CLIENT_VERSION_CHECK_REQUEST);

        SetNoticeLogin(cLocalDesc.GetUIMsg(eUIMsg.LOGIN_0STEP_MSG));
    }

	public void NET_CS_CLIENT_VERSION_CHECK_RESULT(sCS_CLIENT_VERSION_CHECK_RESULT msg)
	{
		// Revision is ignored: client 1.2.3 against server 1.2.5 proceeds, but 1.3.0 shows the
		// notice and returns with logining still true, so further clicks do nothing.
		if(cGameData.MajorVersion != msg.MajorVersion || cGameData.MinorVersion != msg.MinorVersion)  // revision check X
		{
            SetNoticeLogin(msg.MajorVersion.ToString() + "." + msg.MinorVersion.ToString() + "." + msg.Revision.ToString() 
                + "  " + cLocalDesc.GetUIMsg(eUIMsg.NET_CLIENT_UPDATE_MSG));
            return;
		}


		if(true == string.IsNullOrEmpty(ID))
		{
			cServer.SendPacket(PacketProtocol.CS_LOGIN_REGISTER_REQUEST);
		}
		else
		{
			sCS_LOGIN_REQUEST loginRequestMsg = new sCS_LOGIN_REQUEST();
			loginRequestMsg.Init();
			// Writes the UTF-8 bytes into the existing UserID array from index 0; the array must
			// hold the encoded length, which exceeds ID.Length for non-ASCII characters.
			System.Text.Encoding.UTF8.GetBytes(ID, 0, ID.Length, loginRequestMsg.UserID, 0);		
			// An empty PW leaves UserPW as Init left it.
			if(0 < PW.Length)
				System.Text.Encoding.UTF8.GetBytes(PW, 0, PW.Length, loginRequestMsg.UserPW, 0);	

			cServer.SendPacket<sCS_LOGIN_REQUEST>(loginRequestMsg, PacketProtocol.CS_LOGIN_REQUEST);
		}

        SetNoticeLogin(cLocalDesc.GetUIMsg(eUIMsg.LOGIN_1STEP_MSG));
	}

    public void LoginIDPWFail()
    {
        // Retries only when a second password exists and has not been tried yet.
        if (0 < cUserData.GetPass2().Length && false == bPass2ing)
        {
            bPass2ing = true;

            sCS_LOGIN_REQUEST loginRequestMsg = new sCS_LOGIN_REQUEST();
            loginRequestMsg.Init();
            string pass2 = cUserData.GetPass2();
            System.Text.Encoding.UTF8.GetBytes(ID, 0, ID.Length, loginRequestMsg.UserID, 0);
            System.Text.Encoding.UTF8.GetBytes(pass2, 0, pass2.Length, loginRequestMsg.UserPW, 0);
            cServer.SendPacket<sCS_LOGIN_REQUEST>(loginRequestMsg, PacketProtocol.CS_LOGIN_REQUEST);

            Debug.Log("LoginIDPWFail 1");
        }
        else
        {
            // Clearing both flags lets the login button send a new request.
            logining = false;
            bChangeDeviceing = false;
            Debug.Log("LoginIDPWFail 2");
        }
    }
    
    public void CheckDevicePass2()
    {
        // Only after the second-password retry: promotes it to the main password and empties the
        // second slot.
        if (true == bPass2ing)
        {
            cUserData.SetPass(cUserData.GetPass2());
            cUserData.SetPass2(string.Empty);
        }
    }

    public void ChangeDeviceSuccess()
    {
        if (false == bChangeDeviceing)
            return;

        // Saves whatever ID and PW hold, either the stored values or text copied by the
        // input-field handlers.
        cUserData.SetID(ID);
        cUserData.SetPass(PW);
    }


    public void SetNoticeLogin(string msg)
    {
        noticeText.text = msg;
    }
    public void BtnLanSelect()
    {
        lanSelectCanvas.gameObject.SetActive(true);
    }
    public void BtnLanSet(int lan)
    {
        cUserData.SetLan(lan);

        selectingLanText.text = cUserData.GetELan().ToString();

        lanSelectCanvas.gameObject.SetActive(false);
    }
    public void BtnChangeDevice()
    {
        changeDeviceCanvas.gameObject.SetActive(true);
    }
    public void BtnChangeDeviceClose()
    {
        changeDeviceCanvas.gameObject.SetActive(false);
    }
    public void EndIDInputField()
    {
        ID = IDText.text;
    }
    public void EndPWInputField()
    {
        PW = PWText.text;
    }
}
