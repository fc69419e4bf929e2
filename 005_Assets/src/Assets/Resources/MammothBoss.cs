/*
 * Rhino boss that adds nothing of its own and uses RhinoBoss's behaviour unchanged.
 */
using UnityEngine;

public class MammothBoss : RhinoBoss
{
	public MammothBoss()
	{
	}
}
