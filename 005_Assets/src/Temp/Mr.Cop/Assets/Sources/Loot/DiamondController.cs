using UnityEngine;
using Common;

/// <summary>
/// A crystal (the premium currency) a mob drops: picking it up adds its crystals to the mission's loot.
/// </summary>
public class DiamondController : BaseLootItem {

    public short crystalCount = 1;
    public ParticleSystem pickUpParticles;

    public override void PickUpLoot() {
        if (triggerCollider != null) {
            triggerCollider.enabled = false;
        }
        if (anim != null) {
            anim.gameObject.SetActive(false);
        }
        if (pickUpParticles != null) {
            pickUpParticles.Play();
        }
        Destroy(gameObject, 1);
        InfoGameManager.current.LootCrystals(crystalCount);
        AlertManager.AddHUDText(Language.GetFormatted("Hero:Labels.Crystal", crystalCount));
    }
}
