/*
 * Checks card rules without a battle: the prices and arena rewards sCardInfo derives from a card's
 * grade, and ALLCardInfo's lists and lookups on a God object built by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CardRulesTests
{
	/// <summary>
	/// URARE cards are made and sold only for SP, FREE cards have no price, and the arena reward
	/// runs 1 to 4 by grade with FREE counting 1.
	/// </summary>
	[Theory]
	[InlineData(eCardGrade.NORMAL, 2000, 250, 0, 0, 1)]
	[InlineData(eCardGrade.RARE, 5000, 1000, 0, 0, 2)]
	[InlineData(eCardGrade.SRARE, 20000, 5000, 0, 0, 3)]
	[InlineData(eCardGrade.URARE, 0, 0, 1000, 250, 4)]
	[InlineData(eCardGrade.FREE, 0, 0, 0, 0, 1)]
	public void PricesAndArenaRewardFollowTheGrade(eCardGrade grade, int makeGP, int sellGP, int makeSP, int sellSP, int reward)
	{
		sCardInfo card = new sCardInfo { cardGrade = grade };
		Assert.Equal(makeGP, card.GetMakeCostGP());
		Assert.Equal(sellGP, card.GetSellCostGP());
		Assert.Equal(makeSP, card.GetMakeCostSP());
		Assert.Equal(sellSP, card.GetSellCostSP());
		Assert.Equal(reward, card.GetArenaGPReward());
	}

	[Fact]
	public void AllCardInfoSortsUnitsByCostAndFindsCardsByIndex()
	{
		Engine.Reset();
		GameObject god = new GameObject("God");
		// The object stays inactive while every public field of ALLCardInfo gets an empty list and
		// the cards are added; it is then activated and stepped 0.02 s so its start-up code builds
		// the combined list of nine.
		god.SetActive(false);
		ALLCardInfo all = god.AddComponent<ALLCardInfo>();
		foreach (var f in typeof(ALLCardInfo).GetFields())
			f.SetValue(all, new List<GameObject>());
		for (int cost = 1; cost <= 8; cost++)
			all.allUnitCardList.Add(Card(50100000 + cost, cost));
		all.allMagicCardList.Add(Card(50200001, 3));
		god.SetActive(true);
		Engine.Step(0.02f);

		for (int cost = 1; cost <= 8; cost++)
			Assert.Equal(cost, all.GetCostRandomCardInfo(cost).GetComponent<CardInfo>().Cost);
		Assert.Equal(9, all.allUnitMagicCardList.Count);
		Assert.Equal(3, all.GetUnitMagicObj(50200001).GetComponent<CardInfo>().Cost);
		Assert.Null(all.GetUnitMagicObj(1));
	}

	static GameObject Card(int idx, int cost)
	{
		GameObject card = new GameObject(idx.ToString());
		card.AddComponent<CardInfo>().SetCardData(new sCardInfo { CardIdx = idx, cardType = eCardType.UNIT, Cost = cost });
		return card;
	}
}
