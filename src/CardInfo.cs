/*
 * Stores a card's static definition (art, type, race, grade, cost, combat stats, skill and effect
 * types, description) and converts it to and from an sCardInfo value.
 */
using UnityEngine;

public enum eMagicApplyType{NONE, ONE, ALL, CNT}

public class CardInfo : MonoBehaviour {

    public int CardIdx;
    public Sprite Image;
    public Sprite BattleCardImage;
    public Sprite BattleCardBackImage;
    public Sprite TalkChrImage;
    public GameObject ChrAni;
    public Sprite AttackChrImage;
    public eCardType cardType;
    public eCardRace cardRace;
    public eCardGrade cardGrade;
    public int Cost;
    public int Attack;
    /// <summary>
    /// The Equal* fields start at -1, and neither SetCardData nor GetCardData reads or writes them.
    /// </summary>
    public int EqualAttack = -1;
    public int Defence;
    public int EqualDefence = -1;
    public int Hp;
    public int EqualHp = -1;
    public eMagicType magicType;
    public eUnitSkill unitSkill;
    public eEFFCastingType effCastingType;
    public eEFFWeaponType effWeaponType;
    public eEFFBulletType effBulletType;
    public eEFFApplyType effApplyType;
    public bool magicTargetHeroForbid;
    public string Desc;

    public eCardRace addCardRace;

    /// <summary>
    /// Copies only the fields listed below. Sprites, ChrAni, effWeaponType, effBulletType and the
    /// Equal* values keep their current settings.
    /// </summary>
    public void SetCardData(sCardInfo value)
    {
        CardIdx = value.CardIdx;
        cardType = value.cardType; 
        cardRace = value.cardRace;
        cardGrade = value.cardGrade;
        Cost = value.Cost;
        Attack = value.Attack;
        Defence = value.Defence;
        Hp = value.Hp; 
        magicType = value.magicType;
        unitSkill = value.unitSkill;
        effCastingType = value.effCastingType;
        effApplyType = value.effApplyType;
        magicTargetHeroForbid = value.magicTargetHeroForbid;
        Desc = value.Desc;
        addCardRace = value.addCardRace;
    }

    /// <summary>
    /// Builds a new sCardInfo from exactly the fields SetCardData reads, so a round trip through
    /// both methods preserves those fields.
    /// </summary>
    public sCardInfo GetCardData()
    {
        sCardInfo cardData = new sCardInfo();
        cardData.CardIdx=CardIdx;
        cardData.cardType=cardType;
        cardData.cardRace=cardRace;
        cardData.cardGrade = cardGrade;
        cardData.Cost=Cost;
        cardData.Attack=Attack;
        cardData.Defence=Defence;
        cardData.Hp=Hp;
        cardData.magicType=magicType;
        cardData.unitSkill=unitSkill;
        cardData.effApplyType=effApplyType;
        cardData.effCastingType=effCastingType;
        cardData.magicTargetHeroForbid=magicTargetHeroForbid;
        cardData.Desc=Desc;
        cardData.addCardRace=addCardRace;
        return cardData;
    }
    
}
