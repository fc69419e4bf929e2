/*
 * Declares a single parameterless PlayEffect method for anything that plays an effect.
 */
using UnityEngine;

public interface IEffect
{
    void PlayEffect();
}
