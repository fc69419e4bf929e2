/*
 * Unit that always reports the SwordsMan hero type and plays every blood particle effect when its
 * state machine enters the Death state.
 */
using Common.Types;
using UnityEngine;
using Common.Helpers;

public class NPCDeadMan : BaseUnit
{
    public ParticleSystem[] bloodEffects;
    
    public override HeroType GetHeroType()
    {
        return HeroType.SwordsMan;
    }

    protected override void Awake()
    {
        base.Awake();

        FiniteStateMachineList.State deathState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death);
        deathState.AddEntryActions(new FiniteStateMachineList.DelegateAction(() => {
            foreach (ParticleSystem effect in bloodEffects)
            {
                effect.Play();
            }
        }));
    }
}
