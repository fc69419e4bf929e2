/*
 * Only holds an inspector-assigned animation runner reference; it has no behaviour of its own.
 */
using UnityEngine;

public class SelectHeroAnimator : MonoBehaviour
{
    public BaseUnitAnimationRunner animationRunner;
}
