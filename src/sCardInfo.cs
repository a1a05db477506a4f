/// <summary>
/// Holds one card's data and derives its prices and arena reward from cardGrade. NORMAL, RARE and
/// SRARE are made and sold for GP, while URARE alone has an SP make cost. URARE and EVENT sell for
/// 250 SP. Any grade without a case returns 0 from each method. The arena reward adds 1 to 4 by
/// grade, with FREE counting 1 like NORMAL. For example, a RARE card costs 5000 GP to make, sells
/// for 1000 GP and 0 SP, and gives an arena reward of 2.
/// </summary>
public struct sCardInfo
{
    public int CardIdx;
    public eCardType cardType;
    public eCardRace cardRace;
    public eCardGrade cardGrade;
    public int Cost;
    public int Attack;
    public int Defence;
    public int Hp;
    public eMagicType magicType;
    public eUnitSkill unitSkill;
    public eEFFCastingType effCastingType;      // 마법 캐스팅타입
    public eEFFApplyType effApplyType;          // 마법 적용타입
    public bool magicTargetHeroForbid;          // 마법 적용 시 히어로 공격 금지 = true, 카드가 히어로를 타겟팅할 수 없는 경우 mf_not_hero_att가 적용된다.
    public string Desc;

    public eCardRace addCardRace;


    public int GetMakeCostGP()
    {
        switch (cardGrade)
        {
            case eCardGrade.NORMAL:
                return 2000;
            case eCardGrade.RARE:
                return 5000;
            case eCardGrade.SRARE:
                return 20000;
        }

        return 0;
    }

    public int GetSellCostGP()
    {
        switch (cardGrade)
        {
            case eCardGrade.NORMAL:
                return 250;
            case eCardGrade.RARE:
                return 1000;
            case eCardGrade.SRARE:
                return 5000;
        }

        return 0;
    }

    public int GetSellCostSP()
    {
        switch (cardGrade)
        {
            case eCardGrade.URARE:
            case eCardGrade.EVENT:
                return 250;
            case eCardGrade.FREE:
                return 0;
        }

        return 0;
    }

    public int GetMakeCostSP()
    {
        switch (cardGrade)
        {
            case eCardGrade.URARE:
                return 1000;
        }

        return 0;
    }

    public int GetArenaGPReward()
    {
        int reward = 0;

        switch (cardGrade)
        {
            case eCardGrade.NORMAL:
                ++reward;
                break;
            case eCardGrade.RARE:
                reward += 2;
                break;
            case eCardGrade.SRARE:
                reward += 3;
                break;
            case eCardGrade.URARE:
                reward += 4;
                break;
            case eCardGrade.FREE:
                ++reward;
                break;
        }

        return reward;
    }
}
