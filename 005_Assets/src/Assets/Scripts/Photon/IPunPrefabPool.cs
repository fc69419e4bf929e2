using UnityEngine;

/// <summary>
/// Defines the signature for an object pool to be used with PUN. See: PhotonNetwork.SetPrefabPool
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>
    /// Called to instantiate a prefab (can be a PhotonView-prefab or not). May return NULL if instantiation failed.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>
    /// Called to destroy a GameObject, PhotonView-prefab or not.
    /// </summary>
    ///
    void Destroy(GameObject gameObject);
}
