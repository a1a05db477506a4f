/*
 * Holds a deck's hero object, its card objects in load order, and the deck's index and name;
 * loading just assigns the hero or appends a card.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDeckInfo : MonoBehaviour {

    public List<GameObject> deckList;
    //base card
    public GameObject hero;
    
    public long deckIdx;
    public string deckName;

	
	// Use this for initialization
	void Start () {
	}
    
    public void LoadHeroInfo(GameObject heroObj)
    {
        hero = heroObj;
    }

    public void LoadDeckInfo(GameObject cardObj)
    {
        deckList.Add(cardObj); 
    }
}
