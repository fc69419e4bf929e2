namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the game object at the end of the animation.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
