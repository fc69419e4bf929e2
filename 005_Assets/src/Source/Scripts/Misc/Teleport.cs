using UnityEngine;

/// <summary>
/// A teleport the hero steps into (its collider is a trigger, enabled by the scene's script when the way is
/// open). At a finished mission it shows the victory; elsewhere (the village's way out) it takes the party
/// to its scene, the world map by default.
/// </summary>
public class Teleport : MonoBehaviour
{
    public string sceneName = SpecialLocations.SCENE_MAP;

    private bool used = false;

    private void OnTriggerEnter(Collider other)
    {
        if (Hero.instance != null && other != null && other.gameObject == Hero.instance.gameObject)
        {
            Enter();
        }
    }

    private void OnClick()
    {
        Enter();
    }

    public void Enter()
    {
        if (used || (collider != null && !collider.enabled))
        {
            return;
        }
        used = true;

        ParticleSystem effect = GetComponent<ParticleSystem>();
        if (effect != null)
        {
            effect.Play();
        }
        EffectsManager.instance.PlaySFX("Teleport");

        BaseGameManager manager = InfoGameManager.current;
        if (manager != null && (manager.LevelProgress.IsMisionEnded || AccountState.isRaid))   // a raid's teleport opens when its boss is dead (ShowTeleport)
        {
            manager.ShowVictory();
        }
        else
        {
            SceneLoader.LoadScene(sceneName, true);
        }
    }
}
