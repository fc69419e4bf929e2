/*
 * Serializable quest text entry; name and description default to empty strings.
 */
using UnityEngine;
using System;

[Serializable]
public class QuestText
{
    public int id;
    public string name = string.Empty;
    public string description = string.Empty;
}
