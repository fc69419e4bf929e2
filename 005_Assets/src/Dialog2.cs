using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// A scripted talk: talkers (each shows its phrases in its DialogPanel) and the phrases said in turn.
/// Built fluently (Create / AddTalker / AddPhrase / OnFinish) and played by Start() as a coroutine of its owner.
/// (The older name of this class, Dialog, survives in its callers as Dialog2.Phrase.)
/// </summary>
public class Dialog2
{
    /// <summary>One phrase: who says it (the talker's index), the text key, the pause before it and what happens as it is said.</summary>
    public class Phrase
    {
        public int talker;
        public string key;
        public float delay;
        public DialogAction[] actions;

        public Phrase(int talker, string key, float delay = 0f, params DialogAction[] actions)
        {
            this.talker = talker;
            this.key = key;
            this.delay = delay;
            this.actions = actions ?? new DialogAction[0];
        }
    }

    private class Talker
    {
        public DialogPanel panel;
        public float showTime;
    }

    /// <summary>Seconds a phrase stays for each letter, on top of the talker's time.</summary>
    public const float TimePerLetter = 0.05f;

    private readonly MonoBehaviour owner;
    private readonly bool skippable;
    private readonly List<Talker> talkers = new List<Talker>();
    private readonly List<Phrase> phrases = new List<Phrase>();
    private Action onFinish;
    private bool started;
    private bool skipPhrase;

    public bool IsFinished { get; private set; }
    public bool IsStarted { get { return started; } }

    /// <param name="owner">the behaviour that runs the dialog's coroutine</param>
    /// <param name="skippable">a tap (Skip) moves on to the next phrase at once</param>
    public Dialog2(MonoBehaviour owner, bool skippable)
    {
        this.owner = owner;
        this.skippable = skippable;
    }

    public static Dialog2 Create(MonoBehaviour owner, bool skippable = true)
    {
        return new Dialog2(owner, skippable);
    }

    /// <summary>Adds a talker: its dialog panel, or an object carrying one (a unit with a DialogBlock).</summary>
    public Dialog2 AddTalker(GameObject talker, float showTime)
    {
        DialogPanel panel = null;
        if (talker != null)
        {
            panel = talker.GetComponent<DialogPanel>();
            if (panel == null)
            {
                DialogBlock block = talker.GetComponentInChildren<DialogBlock>();
                panel = block != null ? block.DialogPanel : talker.GetComponentInChildren<DialogPanel>();
            }
        }
        talkers.Add(new Talker { panel = panel, showTime = showTime });
        return this;
    }

    public Dialog2 AddTalker(DialogBlock talker, float showTime)
    {
        talkers.Add(new Talker { panel = talker != null ? talker.DialogPanel : null, showTime = showTime });
        return this;
    }

    public Dialog2 AddPhrase(int talker, string key, float delay = 0f)
    {
        phrases.Add(new Phrase(talker, key, delay));
        return this;
    }

    public Dialog2 AddPhrase(Phrase phrase)
    {
        if (phrase != null)
        {
            phrases.Add(phrase);
        }
        return this;
    }

    public Dialog2 OnFinish(Action callback)
    {
        onFinish += callback;
        return this;
    }

    public void Start()
    {
        if (started)
        {
            return;
        }
        started = true;
        if (owner == null || !owner.gameObject.activeInHierarchy)
        {
            Finish();
            return;
        }
        owner.StartCoroutine(Play());
    }

    /// <summary>A tap during a skippable dialog: the current phrase ends now.</summary>
    public void Skip()
    {
        if (skippable)
        {
            skipPhrase = true;
        }
    }

    private IEnumerator Play()
    {
        foreach (Phrase phrase in phrases)
        {
            if (phrase.delay > 0f)
            {
                yield return new WaitForSeconds(phrase.delay);
            }

            Talker talker = phrase.talker >= 0 && phrase.talker < talkers.Count ? talkers[phrase.talker] : null;
            foreach (DialogAction action in phrase.actions)
            {
                if (action != null)
                {
                    action();
                }
            }

            string text = Language.Get(phrase.key);
            Obravel.Logger.Log.i("[Dialog] {0}: {1}", phrase.talker, text);
            if (talker != null && talker.panel != null)
            {
                talker.panel.ShowPhrase(text);
            }

            skipPhrase = false;
            float end = Time.time + (talker != null ? talker.showTime : 1.5f) + text.Length * TimePerLetter;
            while (Time.time < end && !skipPhrase)
            {
                yield return null;
            }

            if (talker != null && talker.panel != null)
            {
                talker.panel.Hide();
            }
        }
        Finish();
    }

    private void Finish()
    {
        IsFinished = true;
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
