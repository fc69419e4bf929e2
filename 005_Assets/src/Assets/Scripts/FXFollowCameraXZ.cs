/*
 * Each frame, moves this object to the main camera's X and Z while holding Y at height.
 */
using UnityEngine;

public class FXFollowCameraXZ : MonoBehaviour
{
    private Transform tran;
    private Transform camTran;
    public float height = 2.3f;

    void Awake ()
    {
        tran = gameObject.transform;
        camTran = Camera.main.transform       ;
    }

    void Update ()
    {
        tran.position = new Vector3( camTran.position.x, height, camTran.position.z );
    }
}
