/*
 * Finishes its state when the player taps or clicks a given collider as seen from a camera.
 * OnEnter resolves the camera and collider once. OnUpdate then calls ColliderTest every frame,
 * which looks for a touch that ended or a left mouse button release and casts a ray from that
 * screen point.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Tests if player tapped on Collider, visible from given Camera.")]
public class ColliderTapTest : FsmStateAction {
    [Tooltip("Camera from which tap/click will be tested.")]
    [RequiredField]
    [ObjectType(typeof(Camera))]
    public FsmObject camera;
    [Tooltip("Collider to test.")]
    [RequiredField]
    [ObjectType(typeof(Collider))]
    public FsmObject collider;

    private Collider col;
    private Camera cam;

    public override void Reset() {
        camera = null;
        collider = null;
    }

    public override void OnEnter() {
        cam = camera.Value as Camera;
        if (cam == null) {
            // Falls back to UICamera.currentCamera when the camera variable does not hold a
            // Camera.
            cam = UICamera.currentCamera;
        }
        col = collider.Value as Collider;
    }

    public override void OnUpdate() {
        if (ColliderTest()) {
            Finish();
        }
    }

    private bool ColliderTest() {
        if ((cam == null) || (col == null)) {
            return false;
        }
        bool isTapped = false;
        var touchPosition = new Vector2();
        // Only the first touch is read. If a touch ended this frame, it wins over a mouse release
        // in the same frame.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended) {
            isTapped = true;
            touchPosition = Input.touches[0].position;
        }
        else if (Input.GetMouseButtonUp(0)) {
            isTapped = true;
            touchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (isTapped) {
            var ray = cam.ScreenPointToRay(new Vector3(touchPosition.x, touchPosition.y, 0));
            RaycastHit hit;
            // The ray only reaches layers 8, 10, 13, 17 and 20, so a collider on any other layer
            // can never count as tapped.
            var layerMask = (1 << 8) | (1 << 10) | (1 << 13) | (1 << 17) | (1 << 20);
            // The nearest hit on those layers must be this exact collider. Another collider in
            // front of it on those layers blocks the tap.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.collider == col) {
                return true;
            }
        }
        return false;
    }
}
}
