/*
 * Pairs a card object with how many are held and sold.
 */
using UnityEngine;

public class TakenCardCntInfo
{
    public GameObject Cardinfo;
    public int Cnt;
    public int SellCnt;
}
