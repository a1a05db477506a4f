/*
 * Holds the game's card prefabs and, in Start, builds lookup lists from them. Unit cards are
 * sorted by cost into eight lists, and units followed by magic cards are copied into one combined
 * list. Lookups then either draw a random unit of a given cost or search the hero list or the
 * combined list by CardIdx, returning null when nothing matches. Lookups that use these built
 * lists see cards only after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ALLCardInfo : MonoBehaviour 
{
	//기본 리스트
	[HideInInspector]public List<GameObject> allCardList;
	[HideInInspector]public List<GameObject> allUnitMagicCardList;
	public List<GameObject> allUnitCardList;
	public List<GameObject> allMagicCardList;
	public List<GameObject> allHeroCardList;

	//코스트별 카드리스트
	[HideInInspector]public List<GameObject> cost1UnitCardList;
	[HideInInspector]public List<GameObject> cost2UnitCardList;
	[HideInInspector]public List<GameObject> cost3UnitCardList;
	[HideInInspector]public List<GameObject> cost4UnitCardList;
	[HideInInspector]public List<GameObject> cost5UnitCardList;
	[HideInInspector]public List<GameObject> cost6UnitCardList;
	[HideInInspector]public List<GameObject> cost7UnitCardList;
	[HideInInspector]public List<GameObject> cost8UnitCardList;

	void Start()
	{ 
		//코스트순으로 유닛카드 리스트 정렬
		for(var i =0;i<allUnitCardList.Count;i++)
		{
			// A unit whose Cost is outside 1 to 8 goes into no cost list, but it still joins the
			// combined list below.
			if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 1)
			{
				cost1UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 2)
			{
				cost2UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 3)
			{
				cost3UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 4)
			{
				cost4UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 5)
			{
				cost5UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 6)
			{
				cost6UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 7)
			{
				cost7UnitCardList.Add(allUnitCardList[i]);
			}
			else if(allUnitCardList[i].GetComponent<CardInfo>().Cost == 8)
			{
				cost8UnitCardList.Add(allUnitCardList[i]);
			}
		}

		//모든 유닛카드 리스트
		for(var i =0;i<allUnitCardList.Count;i++)
		{
			allUnitMagicCardList.Add(allUnitCardList[i]);
		}

		//모든 마법카드 리스트
		for(var i =0;i<allMagicCardList.Count;i++)
		{
			allUnitMagicCardList.Add(allMagicCardList[i]);
		}
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Returns a random unit GameObject of the given cost. Random.Range with int arguments excludes
	/// the upper bound, so each index from 0 to Count-1 can be drawn. Any cost other than 1 to 7,
	/// including 0, negative values and 9, is served from the cost-8 list.
	/// </summary>
	public GameObject GetCostRandomCardInfo(int cost)
	{
		//cost에 해당하는 카드를 랜덤으로 돌려주는 함수
		switch(cost)
		{
		case 1: 
			return cost1UnitCardList[ Random.Range(0, cost1UnitCardList.Count) ];

		case 2: 
			return cost2UnitCardList[ Random.Range(0, cost2UnitCardList.Count) ];

		case 3: 
			return cost3UnitCardList[ Random.Range(0, cost3UnitCardList.Count) ];

		case 4: 
			return cost4UnitCardList[ Random.Range(0, cost4UnitCardList.Count) ];

		case 5: 
			return cost5UnitCardList[ Random.Range(0, cost5UnitCardList.Count) ];

		case 6: 
			return cost6UnitCardList[ Random.Range(0, cost6UnitCardList.Count) ];

		case 7: 
			return cost7UnitCardList[ Random.Range(0, cost7UnitCardList.Count) ];

		default: 
			return cost8UnitCardList[ Random.Range(0, cost8UnitCardList.Count) ];
		}
	}

	public CardInfo GetHeroCardInfo(int idx)
	{
		for(var i =0;i<allHeroCardList.Count;i++)
		{
			// Returns the first hero whose CardIdx matches, so if two heroes share an index the
			// earlier list entry wins.
			if(idx == allHeroCardList[i].GetComponent<CardInfo>().CardIdx)
			{
				return allHeroCardList[i].GetComponent<CardInfo>();
			}
		}

		return null;
	}
	
	public GameObject GetUnitMagicObj(int idx)
	{
		for(var i =0;i<allUnitMagicCardList.Count;i++)
		{
			if(idx == allUnitMagicCardList[i].GetComponent<CardInfo>().CardIdx)
			{
				return allUnitMagicCardList[i];
			}
		}
		
		return null;
	}
}
