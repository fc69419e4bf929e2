/*
 * Clicking asks the assigned levelFlag to load its scene; does nothing when null.
 */
using UnityEngine;

public class LoadSceneMap : MonoBehaviour
{
    public LevelFlag levelFlag;

    void OnClick()
    {
        if (levelFlag != null)
        {
            levelFlag.LoadScene();
        }
    }

}
