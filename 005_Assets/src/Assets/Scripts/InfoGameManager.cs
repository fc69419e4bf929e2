using UnityEngine;

/// <summary>
/// Base of every scene game manager: holds what the rest of the game reads about the running level.
/// The running manager (set in BaseGameManager.Awake) is reached through <see cref="current"/>.
/// </summary>
public abstract class InfoGameManager : MonoBehaviour
{
    /// <summary>The game manager of the loaded scene (null between scenes).</summary>
    public static BaseGameManager current;

    /// <summary>Raised when the scene's leader hero has been created.</summary>
    public static OnHeroInitialized onHeroInitialized;

    /// <summary>The items used in a finished mission were already taken from the inventory (before the server answered).</summary>
    public static bool areItemsAlreadyRemoved = false;
}
