/// <summary>
/// Time whether the animation activates the scene object.
/// </summary>

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	};
}
