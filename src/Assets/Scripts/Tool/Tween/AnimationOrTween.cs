namespace AnimationOrTween
{
	/// <summary>
	/// Specifies whether game objects are enabled before the animation plays.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do not enable the game objects at all.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable all child objects, but don't play. Used for sequenced animations.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// Specifies what happens when animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the game objects.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the objects after animation fades in.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disable the objects after animation fades out.
		/// </summary>

		DisableAfterReverse = -1,
	}
}
