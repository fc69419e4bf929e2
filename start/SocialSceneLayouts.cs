// Unity's part of the village's daily crystal and rewarded video: the video service object of the scene
// (UnityAdsInitializer keeps no object across scenes, so each scene that offers a video holds one) and the
// bonus crystal's coffer point that the HomeScene file holds (BonusCrystalController with its coffer prefab,
// on the NPC layer (17) that the hero's tap finds, without a sign panel, with the diamond it throws (its throw
// animation's clip, a trigger the hero walks into), and the point with the place its diamond drops at).
// It follows HomeSceneLayout in the scene table.
using System.Collections.Generic;
using UnityEngine;

public class VillageCofferLayout : MonoBehaviour
{
    void Awake()
    {
        new GameObject("UnityAdsInitializer").AddComponent<UnityAdsInitializer>();
        Transform point = new GameObject("CofferPoint").transform;
        point.position = new Vector3(-2, 0, 3);
        Transform drop = new GameObject("DiamondPosition").transform;
        drop.SetParent(point, false);
        drop.localPosition = new Vector3(0, 0, 1.5f);
        GameObject coffer = (GameObject)Resources.Load("CrystalCoffer", typeof(GameObject));
        coffer.layer = 17;
        coffer.GetComponent<CrystalCoffer>().signPanelPrefab = null; // a coffer has no sign
        GameObject diamond = coffer.GetComponent<CrystalCoffer>().diamondPrefab;
        diamond.GetComponent<Animation>().clip = new AnimationClip { name = "throw", length = 0.6f };
        diamond.GetComponent<Collider>().isTrigger = true;
        GameObject go = new GameObject("BonusCrystalController");
        go.SetActive(false);
        BonusCrystalController controller = go.AddComponent<BonusCrystalController>();
        controller.crystalCofferPrafab = coffer;
        controller.cofferPositions = new List<Transform> { point };
        go.SetActive(true);
    }
}
