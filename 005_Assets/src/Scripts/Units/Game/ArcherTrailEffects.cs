/*
 * Shows trail objects in a timed sequence for the archer's three attack animations. StartAnimation
 * starts a coroutine by its name, and names that match no attack are ignored. StopAnimation stops
 * all coroutines, hides every effect object and turns off flash emission, so an interrupted
 * sequence leaves nothing visible. The effects array needs at least six entries: indexes 0 to 2
 * serve attacks 1 and 2, and indexes 3 to 5 serve attack 3, which also emits 100 flash particles.
 */
using UnityEngine;
using System.Collections;

public class ArcherTrailEffects : BaseAnimationEffect 
{
    public GameObject[] effects;
    public ParticleSystem flashEffect;
    
    [ExecuteInEditMode]
    protected override void Start()
    {
        base.Start();
    }

    public override void StartAnimation(string name)
    {
        if(name.Equals("attack1"))
        {
            StartCoroutine("OnAttack1");
        }

        if(name.Equals("attack2"))
        {
            StartCoroutine("OnAttack2");
        }

        if(name.Equals("attack3"))
        {
            StartCoroutine("OnAttack3");
        }
    }

    public override void StopAnimation(string name)
    {
        StopAllCoroutines();

        foreach(var effect in effects)
        {
            effect.SetActive(false);
        }

        flashEffect.enableEmission = false;
    }

    //Coroutine
    IEnumerator OnAttack1()
    {
        // Each object stays on for two steps and overlaps the next. Here [0] turns on at 0.29 s
        // and [1] at 0.33 s; at 0.37 s [0] turns off and [2] on; [1] turns off at 0.41 s and [2]
        // at 0.45 s.
        yield return new WaitForSeconds(0.29f);
        effects[0].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[0].SetActive(false);
        effects[2].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[2].SetActive(false);
    }

    IEnumerator OnAttack2()
    {
        yield return new WaitForSeconds(0.37f);
        effects[0].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[0].SetActive(false);
        effects[2].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[1].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[2].SetActive(false);
    }

    IEnumerator OnAttack3()
    {
        yield return new WaitForSeconds(0.33f);
        effects[3].SetActive(true);
        yield return new WaitForSeconds(0.03f);
        effects[4].SetActive(true);
        yield return new WaitForSeconds(0.03f);
        effects[3].SetActive(false);
        effects[5].SetActive(true);
        flashEffect.Emit(100);
        yield return new WaitForSeconds(0.03f);
        effects[4].SetActive(false);
        yield return new WaitForSeconds(0.03f);
        effects[5].SetActive(false);
    }
}
