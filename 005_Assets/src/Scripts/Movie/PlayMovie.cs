/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using Common.Types;

public class PlayMovie : MonoBehaviour
{
}
