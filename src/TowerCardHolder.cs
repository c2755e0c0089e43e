using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the tower cards given at construction.
/// </summary>
public struct TowerCardHolder
{
    private List<TowerCard> _cardList;


    public TowerCardHolder(params TowerCard[] args)
    {
        _cardList = new List<TowerCard>();

        // Cards are kept only when at most MAX_TOWER_CARD are given; otherwise the list stays
        // empty.
        if (args.Length <= CardConsts.MAX_TOWER_CARD)
        {
            foreach (TowerCard card in args)
            {
                _cardList.Add(card);
            }
        }
    }
}
