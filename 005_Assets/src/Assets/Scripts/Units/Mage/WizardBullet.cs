/*
 * Drives the mage's normal ice bullet. Its visual parts start hidden and are switched on by Shoot
 * and by the Show methods that Wizard calls for stronger attacks. On a unit hit, it stops moving
 * and turns off its collider and emissions. It then plays a splash, forwards the hit to the
 * shooter's callback and destroys itself after a delay.
 */
using UnityEngine;

	public class WizardBullet : Bullet
	{
		public ParticleSystem trail;
		public ParticleSystem spikesRow;
		public ParticleSystem spikeNova;
		public ParticleSystem splashBullet;
		public GameObject iceSpear;

		protected override void Awake()
		{
			base.Awake();
            // spikeNova is not hidden here; ShowSpikeNova activates it.
            trail.gameObject.SetActive(false);
			iceSpear.SetActive(false);
			spikesRow.gameObject.SetActive(false);
			splashBullet.gameObject.SetActive(false);
		}
		
		public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
		{
			base.Shoot(shooter, autoAim, target, onArrowHit);
			ShowIceSpear();
		}
		
		public void ShowIceSpear()
		{
			iceSpear.SetActive(true);
		}
		
		public void ShowTail()
		{
			trail.gameObject.SetActive(true);
			trail.Play();
		}
		
		public void ShowSpikesRow()
		{
			spikesRow.gameObject.SetActive(true);
			spikesRow.Play(true);
		}
		
		public void ShowSpikeNova()
		{
			spikeNova.gameObject.SetActive(true);
			spikeNova.Play(true);
		}

		/// <summary>
		/// Order on impact: the tween stops and the effects stop, which also disables the collider.
		/// Destruction is scheduled after 3, and the splash is shown. The callback runs only when
		/// both the target and the callback are set.
		/// </summary>
		protected override void UnitHit()
		{
			iTween.Stop(gameObject);
			StopEffects();
			DestroyWithDelay(3);
			splashBullet.gameObject.SetActive(true);
			splashBullet.enableEmission = true;
			splashBullet.Play(true);
			if (_target != null && _onArrowHit != null)
			{
				_onArrowHit(_target, this);
			}
		}
		
		protected override void StopEffects()
		{
			// The collider is disabled so the bullet cannot register a second hit. Emission is
			// turned off so particles already emitted can fade out.
			bulletCollider.enabled = false;
			iceSpear.SetActive(false);
			spikesRow.enableEmission = false;
			trail.enableEmission = false;
		}
	}
