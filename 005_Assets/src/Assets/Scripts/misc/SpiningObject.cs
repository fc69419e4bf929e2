/*
 * Spins the object every frame by rotationsPerSecond, given in full turns per second for each
 * axis.
 */
using UnityEngine;

public class SpinWithoutParent : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

	private Transform mTrans;
	
	private void Start()
	{
		mTrans = transform;
	}
	
	private void Update()
	{
		ApplyDelta(Time.deltaTime);
	}
	
	public void ApplyDelta(float delta)
	{
		// Turns times 360 gives degrees, so 0.1 turns per second over 0.5 s is 18 degrees;
		// right-multiplying applies the spin about the object's local axes.
		delta *= 360f;
		Quaternion rot = Quaternion.Euler(rotationsPerSecond * delta);
		mTrans.rotation = mTrans.rotation * rot;
	}
}
