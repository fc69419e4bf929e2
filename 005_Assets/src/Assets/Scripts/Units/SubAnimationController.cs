/*
 * Plays a named clip on the first Animation component found on this object or its children. It
 * stops all animation when that component has no clip of that name.
 */
using UnityEngine;

public class SubAnimationController : MonoBehaviour {
	
	Animation anim;
	
	void Awake() 
	{
		anim = GetComponentInChildren<Animation>();
	}

	public void PlayAnimation(string name)
	{
		if (anim[name] == null)
		{
			anim.Stop();
		}else{
			anim.Play(name);
		}
	}
}
