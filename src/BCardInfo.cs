/*
 * Exposes a card's original values by reading every field from the CardInfo component on the
 * GameObject of baseCardInfo. Each getter therefore returns whatever that component holds at the
 * moment of the call.
 */
using UnityEngine;

public class BCardInfo : MonoBehaviour 
{
	/////////////////////////////// get
	public int GetOriIdx()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().CardIdx;
	}
	
	public Sprite GetOriImage()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().Image;
	}
	
	public Sprite GetOriCardBattleCardImage()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().BattleCardImage;
	}
	
	public Sprite GetOriBattleCardBackImage()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().BattleCardBackImage;
	}
	
	public Sprite GetOriTalkChrImage()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().TalkChrImage;
	}
	
	public int GetOriCost()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().Cost;
	}
	
	public int GetOriAttack()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().Attack;
	}
	
	public int GetOriDefence()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().Defence;
	}
	
	public int GetOriHp()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().Hp;
	}

	public eCardType GetOriCardType()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().cardType;
	}
	
	public eMagicType GetOriMagicType()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().magicType;
	}
	
	public eUnitSkill GetOriUnitSkill()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().unitSkill;
	}
	
	public eEFFCastingType GetOriEffCastingType()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().effCastingType;
	}
	
	public eEFFApplyType GetOriEffApplyType()
	{
		return this.baseCardInfo.GetComponent<CardInfo>().effApplyType;
	}

	/// <summary>
	/// Must be assigned before any getter is called. Each getter calls
	/// GetComponent&lt;CardInfo&gt;() on it, which returns the first CardInfo on that object rather
	/// than necessarily this exact reference.
	/// </summary>
	public CardInfo baseCardInfo;
}
