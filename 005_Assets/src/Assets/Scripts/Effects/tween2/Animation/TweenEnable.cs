namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the game object right when the animation starts.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
