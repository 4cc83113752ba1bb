/// <summary>
/// Animation direction used to determine what AnimationState values to use.
/// </summary>

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
