// Stand-in for Cartoon FX's demo script CFX3_Demo_Translate: an empty component (the game only disables it).
using UnityEngine;

[StandIn]
public class CFX3_Demo_Translate : MonoBehaviour
{
}
