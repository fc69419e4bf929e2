/*
 * Moves a projectile with iTween and reports hits to the shooter through a callback. With
 * auto-aim, Shoot flies straight to the target, and arrival counts as a hit. Without it, the
 * bullet flies five seconds along the shooter's facing and relies on trigger contacts to find a
 * unit. The overload for destructible objects flies to the object and crashes it on contact.
 * UnitHit and Missed end a flight by destroying the object, and the child particle systems found
 * in Awake are played and stopped along with it.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {
	
	public delegate void OnArrowHit(BaseUnit target, Bullet bullet);
	protected OnArrowHit _onArrowHit;
	
	protected BaseUnit _shooter;
	protected BaseUnit _target;
	
	public float speed;
	
	/// <summary>
	/// Filled in Awake from the child particle systems; every effect helper iterates this list.
	/// </summary>
	protected System.Collections.Generic.List<ParticleSystem> arrowEffects = new System.Collections.Generic.List<ParticleSystem>();
	public bool effectPlayOnStart;
	
	public Collider bulletCollider;
	
	/// <summary>
	/// Set by the destructible-object overload, which switches OnTriggerEnter to react only to
	/// layer 13 colliders.
	/// </summary>
	private bool isDestructableObjShoot = false;
	
	#region MonoBehaviour
	protected virtual void Awake() {
		arrowEffects.AddRange(GetComponentsInChildren<ParticleSystem>());
	}
	#endregion
	
    private static GameObject arrowsParent = null;
	/// <summary>
	/// Lazily creates one shared "Arrows Parent" object for all bullets; if that object is
	/// destroyed, Unity's null check makes the next access create a new one.
	/// </summary>
	public static Transform ArrowParent {
		get {
            if (arrowsParent == null) {
                arrowsParent = new GameObject("Arrows Parent");
            }
            return arrowsParent.transform;
		}
	}
	
	public virtual void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit) {
		_shooter = shooter;
		_target = target;
		_onArrowHit = onArrowHit;
		
		transform.parent = ArrowParent;
		
		if (!effectPlayOnStart) {
			PlayEffects();
		}
		
		if (autoAim && target != null) {
			transform.rotation = Quaternion.LookRotation(target.transform.position - shooter.transform.position);
			var param = new Hashtable();
            // Aims half the NavMeshAgent height above the target's position; arriving calls
            // UnitHit.
            param.Add("position", target.transform.position + new Vector3(0f, target.navMeshAgent.height / 2f, 0f));
			param.Add("speed", speed);
			param.Add("orienttopath", true);
			param.Add("easetype", iTween.EaseType.linear);
			param.Add("space", Space.World);
			param.Add("oncomplete", "UnitHit");
			iTween.MoveTo(gameObject, param);
		} else {
            bulletCollider.enabled = true;
            // The bullet covers speed * 5 units in 5 s, so it moves at speed units per second, as
            // the homing tween does; speed 20 gives a 100-unit flight.
            float distToMove = speed * 5f;
			transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);
			var param = new Hashtable();
			param.Add("position", shooter.transform.forward * distToMove + shooter.transform.position);
			param.Add("lookahead", 1f);
			param.Add("time", 5f);
			param.Add("easetype", iTween.EaseType.linear);
			param.Add("space", Space.World);
			param.Add("oncomplete", "Missed");
			iTween.MoveTo(gameObject, param);	
		}
	}
    
    public void Shoot(BaseUnit shooter, DestructableObject destrObject)
    {
        _shooter = shooter;
        
        transform.parent = ArrowParent;
        
        PlayEffects();
        
        isDestructableObjShoot = true;
        
        bulletCollider.enabled = true;
        
        Hashtable param = new Hashtable();
        // The rotation must be set first, because transform.forward is read on the next line; it
        // pushes the end point one unit past the object along the flight direction.
        transform.rotation = Quaternion.LookRotation(destrObject.transform.position - shooter.transform.position);
        param.Add("position", destrObject.transform.position + transform.forward + new Vector3(0f, destrObject.navMeshObstacle.height/2, 0f));
        param.Add("speed", speed);
        param.Add("orienttopath", true);
        param.Add("easetype", iTween.EaseType.linear);
        param.Add("space", Space.World);
        param.Add("oncomplete", "Missed");
        iTween.MoveTo(gameObject, param);
        
    }
	
	public void EmitEffect(int parts) {
		if (arrowEffects.Count > 0) {
			foreach (ParticleSystem effect in arrowEffects) {
				effect.Emit(parts);
			}
		}
	}
	
	protected virtual void Missed() {
		Destroy(gameObject);
	}
	
	protected virtual void UnitHit() {
		StopEffects();
		
		// The callback runs only if target and shooter both still exist; in either case the tween
		// stops and the bullet is destroyed.
		if (_onArrowHit != null && _target != null && _shooter != null) {
			_onArrowHit(_target, this);
		}
		
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
	
	private void OnTriggerEnter(Collider other) {
        
        // Destructible shots ignore units; only a layer 13 collider, which must carry a
        // DestructableObject, crashes the object and ends the shot.
        if (isDestructableObjShoot)
        {
            if (other.gameObject.layer == 13)
            {
                other.GetComponent<DestructableObject>().CrashObject();
                iTween.Stop(gameObject);
                Destroy(gameObject);
            }
            return;
        }
        
		// A unit hit needs a live shooter and a non-layer-13 collider with a BaseUnit other than
		// the shooter that the shooter's AcceptsUnit approves; that unit becomes _target.
		if (other.gameObject.layer != 13 && _shooter != null) {
			BaseUnit collidedWithUnit = other.GetComponent<BaseUnit>();
	
			if (collidedWithUnit != null && collidedWithUnit != _shooter) {
				if (_shooter.AcceptsUnit(collidedWithUnit)) {
					_target = collidedWithUnit;
					UnitHit();
				}
					
			}
		}
	}
	
	protected virtual void PlayEffects() {
		if (arrowEffects.Count > 0) {
			foreach (ParticleSystem effect in arrowEffects) {
				effect.Play();
			}
		}
	}
	
	protected virtual void StopEffects() {
		if (arrowEffects.Count > 0) {
			foreach (ParticleSystem effect in arrowEffects) {
				effect.Stop();
			}
		}
	}
	
	/// <summary>
	/// Turning off emission lets particles already emitted fade out, and disabling the collider
	/// stops further hits during the delay before destruction.
	/// </summary>
	protected virtual void DestroyWithDelay(float delay) {
		foreach (ParticleSystem effect in arrowEffects) {
			effect.enableEmission = false;
		}
		bulletCollider.enabled = false;
		Destroy(gameObject, delay);
	}
}
