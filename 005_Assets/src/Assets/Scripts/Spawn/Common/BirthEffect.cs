/*
 * Lets any code play the mob birth effect through the static PlayEffect. The call is routed to the
 * current instance, which coroutines need. Each effect is the "MobBirthEffect" resource, parented
 * under the dynamic object root and told to destroy itself after one second. PlayEffect does
 * nothing while no instance exists.
 */
using UnityEngine;

public class BirthEffect : MonoBehaviour
{
    GameObject _defaultBirthEffectPrefab;
    static BirthEffect _current;

    void Awake()
    {
        _defaultBirthEffectPrefab = (GameObject)Resources.Load("MobBirthEffect");
        // The most recently awakened instance becomes the one PlayEffect uses.
        _current = this;
    }

    void PlayDefaultEffect(Vector3 spawnPosition)
    {
        StartCoroutine("PlayBirthEffect", spawnPosition);
    }

    System.Collections.IEnumerator PlayBirthEffect(Vector3 spawnPosition)
    {
        GameObject birthEffect = Instantiate(_defaultBirthEffectPrefab, spawnPosition, Quaternion.identity) as GameObject;
        if (birthEffect != null)
        {
            birthEffect.transform.parent = DynamicObjectController.DynamicObject;
            yield return new WaitForSeconds(1.0f);
            birthEffect.GetComponent<SpawnEnemyEffect>().DestroyEffect();
        }
    }

    void OnDestroy()
    {
        _current = null;
    }

    public static void PlayEffect(Vector3 spawnPosition)
    {
        if (_current != null)
        {
            _current.PlayDefaultEffect(spawnPosition);
        }
    }
}
