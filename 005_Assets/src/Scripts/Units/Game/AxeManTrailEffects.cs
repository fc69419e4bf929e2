/*
 * Shows trail objects in a timed sequence for the axe man's three attack animations.
 * StartAnimation starts a coroutine by its name and ignores other names. StopAnimation stops all
 * coroutines and hides every effect object, so an interrupted sequence leaves nothing visible. The
 * effects array needs nine entries: indexes 0 to 2 for attack 1, 3 to 5 for attack 2 and 6 to 8
 * for attack 3.
 */
using UnityEngine;
using System.Collections;

public class AxeManTrailEffects : BaseAnimationEffect 
{
    public GameObject[] effects;
    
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
    }
    
    //Coroutine
    IEnumerator OnAttack1()
    {
        yield return new WaitForSeconds(0.065f);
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
        yield return new WaitForSeconds(0.065f);
        effects[3].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[4].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[3].SetActive(false);
        effects[5].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[4].SetActive(false);
        yield return new WaitForSeconds(0.04f);
        effects[5].SetActive(false);
    }
    
    IEnumerator OnAttack3()
    {
        // Attack 3 starts later and its last steps are longer: [6] turns on at 0.42 s and [7] at
        // 0.46 s; at 0.50 s [6] turns off and [8] on; [7] turns off at 0.56 s and [8] at 0.62 s.
        yield return new WaitForSeconds(0.42f);
        effects[6].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[7].SetActive(true);
        yield return new WaitForSeconds(0.04f);
        effects[6].SetActive(false);
        effects[8].SetActive(true);
        yield return new WaitForSeconds(0.06f);
        effects[7].SetActive(false);
        yield return new WaitForSeconds(0.06f);
        effects[8].SetActive(false);
    }
}
