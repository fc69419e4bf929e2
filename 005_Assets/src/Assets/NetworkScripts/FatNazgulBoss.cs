/*
 * Networked fat Nazgul boss with one explosion special, gated by a cooldown measured with
 * CustomDate.Now. Photon serialization carries position, yaw and the time of the last explosion,
 * so receiving clients share the same cooldown state. Starting the special plays the explosion
 * animation and particles. The ApplyDamage event then deals range damage, and AttackFinished ends
 * the special.
 */
using System;
using UnityEngine;
using Obravel.Common;
using Obravel.Logger;
using Common;

public class FatNazgulBoss : MovingNetworkBoss
{
    public ParticleSystem explosionEffect;
    private int lastExplosionSpecial;

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("NPC:FatNazgulNickName");
        // Stamping spawn time starts the cooldown, so the first explosion waits a full cooldown.
        lastExplosionSpecial = CustomDate.Now;
    }

    protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        try
        {
            if (stream.isWriting)
            {
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation.eulerAngles.y);
                stream.SendNext(lastExplosionSpecial);
            }
            else
            {
                // Reads must match the write order: position, yaw, then last explosion time.
                // Position is eased by 4*deltaTime toward the received value; for example, at 60
                // fps it covers about 6.7% of the gap per update.
                transform.position = Vector3.Lerp(transform.position, (Vector3) stream.ReceiveNext(),
                    4.0f*Time.deltaTime);
                transform.rotation = Quaternion.Euler(new Vector3(0.0f, (float) stream.ReceiveNext(), 0.0f));
                lastExplosionSpecial = (int) stream.ReceiveNext();
            }
        }
        catch (Exception e)
        {
            Log.e(e);
        }
    }

    protected override Special ChooseSpecial(ref int param)
    {
        Special explosionSpecial = GetSpecialById(SpecialID.ExplosionSpecial);
        // The comparison is strict. With a cooldown of 10 and the last explosion at 100, a check
        // at 110 returns null, while a check at 111 returns the special and stamps 111.
        if (CustomDate.Now - lastExplosionSpecial > explosionSpecial.cooldown)
        {
            lastExplosionSpecial = CustomDate.Now;
            return explosionSpecial;
        }
        return null;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial(SpecialID.ExplosionSpecial))
        {
            PlayAnimation("explosion");
            explosionEffect.Play(true);
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.ExplosionSpecial))
        {
            if (eventName == "ApplyDamage")
            {
                RangeAttack(CurrentSpecial[SpecialParameterType.range], CurrentSpecial[SpecialParameterType.knockback],
                    CurrentSpecial[SpecialParameterType.damageMultiplier]);
            }
            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
        else
        {
            base.OnAnimationEvent(eventName);
        }
    }

    protected override void OnBossDeath()
    {
        base.OnBossDeath();
        explosionEffect.Stop(true);
    }
}
