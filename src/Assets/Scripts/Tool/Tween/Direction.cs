using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction the tweening is supposed to play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Play backwards.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Toggle (reverse the animation).
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Play forward.
		/// </summary>

		Forward = 1,
	}
}
