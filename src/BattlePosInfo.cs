/*
 * Tracks one board slot of the battle grid: whether it is occupied, which card object and type sit
 * on it, and which highlight effects it shows. Summoning calls SetUnit, which hides the slot's
 * buff markers. Later, CardInfoDestroy or Reset empties the slot; CardInfoDestroy also removes the
 * card object and shows the markers again. ShowHelpPos and HideHelpPos toggle placement hints, and
 * the card-tag effect can only be switched while one of those hints is active. vRow decides which
 * skill ranges count as a good position.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePosInfo : MonoBehaviour {
    public bool bUsingPos;
    public bool bTargeted;
    public bool bEnemyPos;
    public eCardType cardType;
    public GameObject cardSummonInfo;
    public bool bSelectWaiting;
    public bool bDestroyState;
    public int hRow;
    public int vRow;

    public List<GameObject> buffPosShowList;
    public GameObject effPosInfo;
    public GameObject effMPosInfo;
    public GameObject effGoodPos;
    public GameObject effCardTagInfo;

    private GameObject effPos;
    public GameObject effReady;

    public void CardInfoDestroy()
    {
        bTargeted = false;
        // cardSummonInfo must be non-null here. A non-hero unit is removed through UnitAI.Destroy.
        // Otherwise only a MAGIC card's object is destroyed directly, and anything else, such as a
        // hero, stays in place while the slot drops its reference.
        if ((null != cardSummonInfo.GetComponent<UnitAI>()) && (!cardSummonInfo.GetComponent<UnitAI>().bHero)) {
            cardSummonInfo.GetComponent<UnitAI>().Destroy();
        }else if(cardType == eCardType.MAGIC){
            Destroy(cardSummonInfo);
        }
        cardType = eCardType.NONE;
        cardSummonInfo = null;
        bSelectWaiting = false;
        bDestroyState = false;
        ShowBuffPos();
        if(effPos){
            effPos.SetActive(false);
        }
        DisableReadtState();
        bUsingPos = false;   
    }

    public void Reset()
    {
        bTargeted = false;
        cardType = eCardType.NONE;
        cardSummonInfo = null;
        bSelectWaiting = false;
        bDestroyState = false;
        DisableReadtState();
        bUsingPos = false;   
    }

    /// <summary>
    /// Takes over another slot's occupant and snaps that card to this slot's local position, also
    /// making it the card's CardMove return point. copyPos.cardSummonInfo must be set and carry a
    /// CardMove, and bDestroyState is not copied.
    /// </summary>
    public void CopyBattlePos(BattlePosInfo copyPos)
    {
        cardSummonInfo = copyPos.cardSummonInfo;
        cardType = copyPos.cardType;
        bSelectWaiting = copyPos.bSelectWaiting;
        bUsingPos = copyPos.bUsingPos;
        bTargeted = copyPos.bTargeted;

        cardSummonInfo.transform.localPosition = transform.localPosition;
        cardSummonInfo.GetComponent<CardMove>().oriPos = transform.localPosition; 
    }

    public void SetUnit()
    {
        bSelectWaiting = true;
        HideBuffPos();
    }

    //helpPos
    public void ShowHelpPos(bool nuit, eUnitSkill skill)
    {
        if(nuit)
        {
            effPosInfo.SetActive(true);
            // Skills are split by range. Values above SupportSkillStartNum are good on vRow 4,
            // values between DefenceSkillStartNum and SupportSkillStartNum on vRow 1, and values
            // below DefenceSkillStartNum on vRow 2 or 3. A skill equal to either start value
            // lights no good-position effect.
            if((int)eUnitSkill.SupportSkillStartNum < (int)skill && vRow ==4)
            {
                effGoodPos.gameObject.SetActive(true);
            }else if((int)eUnitSkill.DefenceSkillStartNum < (int)skill && (int)eUnitSkill.SupportSkillStartNum > (int)skill && vRow ==1){
                effGoodPos.gameObject.SetActive(true);
            }else if((int)eUnitSkill.DefenceSkillStartNum > (int)skill){
                if(vRow ==2 || vRow ==3)
                {
                    effGoodPos.gameObject.SetActive(true);
                }
            }        
        }else{
            effMPosInfo.SetActive(true);
        }
    }

    public void HideHelpPos()
    {
        // Only one of the two hint objects is switched off per call, checked in this order.
        if(effPosInfo.activeSelf)
        {
            effPosInfo.SetActive(false);    
        }else if (effMPosInfo.activeSelf)
        {
            effMPosInfo.SetActive(false);        
        }

        if(effGoodPos.activeSelf)
        {
            effGoodPos.gameObject.SetActive(false);    
        }

        if(effCardTagInfo.activeSelf)
        {
            effCardTagInfo.gameObject.SetActive(false); 
        }
    }

    public void ShowBuffPos()
    {
        for(int i=0; i< buffPosShowList.Count; i++)
        {
            if(null != buffPosShowList[i])
            {   
                buffPosShowList[i].SetActive(true);
            }    
        }    
    }

    public void HideBuffPos()
    {
        for(int i=0; i< buffPosShowList.Count; i++)
        {
            if (null != buffPosShowList[i]) {
                buffPosShowList[i].SetActive(false);
            }
        }
    }

    public void SetReadyState()
    {
        if (null != cardSummonInfo) {
            effReady.gameObject.SetActive(true);
        }
    }

    public void DisableReadtState()
    {
        if ((null != effReady) && (effReady.activeSelf)) {
            effReady.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tag effect changes only while a placement hint is visible, and GetCardTaging reports
    /// true only under that same condition.
    /// </summary>
    public void SetCardTagEff()
    {
        if(effPosInfo.activeSelf || effMPosInfo.activeSelf)
        {
            effCardTagInfo.gameObject.SetActive(true);
        }
        
    }

    public void DisableCardTagEff()
    {
        if(effPosInfo.activeSelf || effMPosInfo.activeSelf)
        {
            effCardTagInfo.gameObject.SetActive(false);
        }
    }

    public bool GetCardTaging()
    {
        if (effPosInfo.activeSelf || effMPosInfo.activeSelf) {
            if (effCardTagInfo.gameObject.activeSelf) {
                return true;
            }else{
                return false;
            }
        }
        return false;
    }
}
