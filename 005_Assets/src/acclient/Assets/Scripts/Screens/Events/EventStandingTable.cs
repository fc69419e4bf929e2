/*
 * Builds the standings list for one event. When the list is empty, only a comment is shown, worded
 * for a finished or a running event. Each entry becomes an EventStandingItem child. A separator
 * child goes in front of any entry whose position does not follow the previous one. Children are
 * named with a zero-padded index plus "a" or "b", so name order matches the order in which they
 * were added.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Types;
using Common.Helpers;
using Obravel.Logger;
using Obravel.Storage;
using static CustomNetwork;
using Obravel.ByteParser;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common;

public class EventStandingTable : MonoBehaviour
{
    public UILabel commentLabel;
    public UITable listContents;
    public GameObject itemPrefab;
    public GameObject separatorPrefab;

    public void SetData(GameEventResponseData eventData, List<GameEventInfoResponseData> eventUserDatas, bool eventEnded)
    {
        bool isEmpty = eventUserDatas.Count == 0;

        commentLabel.gameObject.SetActive(isEmpty);
        if (isEmpty)
        {
            commentLabel.text = Language.Get("Events.Details.Standing.Empty." + (eventEnded ? "final" : "current"), "Screens");
        }

        int n = 0;
        int prevPosition = 0;

        foreach (GameEventInfoResponseData userData in eventUserDatas)
        {
            // The format D3 turns 0 into "000" and 12 into "012". The separator ("a") therefore
            // sorts just before its item ("b").
            string baseName = string.Format("{0:D3}", n++);

            // prevPosition starts at 0, so a first entry at position 1 gets no separator. With
            // positions 1, 2, 3, 10, a separator is added only before 10.
            if (prevPosition + 1 != userData.Position)
            {
                GameObject separator = NGUITools.AddChild(listContents.gameObject, separatorPrefab);
                separator.name = baseName + "a";
            }
            prevPosition = userData.Position;
            
            GameObject item = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            item.name = baseName + "b";
            item.GetComponentInChildren<EventStandingItem>().SetData(eventData, userData);
        }
        listContents.Reposition();
    }
}
