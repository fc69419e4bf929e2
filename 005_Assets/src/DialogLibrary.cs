using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dialogs of a scene by key (filled by the scene's script, e.g. TutorialScript), from which
/// PlayMaker's ShowDialog builds a Dialog2.
/// </summary>
public class DialogLibrary : MonoBehaviour
{
    public class Item
    {
        public GameObject[] talkers;
        public Dialog2.Phrase[] phrases;

        public Item(GameObject[] talkers, Dialog2.Phrase[] phrases)
        {
            this.talkers = talkers ?? new GameObject[0];
            this.phrases = phrases ?? new Dialog2.Phrase[0];
        }
    }

    public float talkerShowTime = 1.5f;

    private readonly Dictionary<string, Item> items = new Dictionary<string, Item>();

    public void Add(string key, Item item)
    {
        items[key] = item;
    }

    public bool Has(string key)
    {
        return key != null && items.ContainsKey(key);
    }

    /// <summary>Fills the dialog with the talkers and phrases kept under that key.</summary>
    public void InitDialog(Dialog2 dialog, string key)
    {
        Item item;
        if (key == null || !items.TryGetValue(key, out item))
        {
            Obravel.Logger.Log.w("[DialogLibrary] no dialog '{0}'", key);
            return;
        }
        foreach (GameObject talker in item.talkers)
        {
            dialog.AddTalker(talker, talkerShowTime);
        }
        foreach (Dialog2.Phrase phrase in item.phrases)
        {
            dialog.AddPhrase(phrase);
        }
    }

    /// <summary>Plays the dialog kept under that key (what ShowDialog does from a PlayMaker state).</summary>
    public Dialog2 Show(string key)
    {
        Dialog2 dialog = new Dialog2(this, false);
        InitDialog(dialog, key);
        dialog.Start();
        return dialog;
    }
}
