/*
 * Callback signature receiving the destination GameObject when a target is reached.
 */
using UnityEngine;

public delegate void OnTargetAchieve(GameObject destinationObject);
