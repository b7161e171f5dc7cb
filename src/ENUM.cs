/// <summary>
/// Sets how a tween ends: stop at the target, or keep swapping its ends.
/// </summary>
public class ENUM
{
	public enum SAEB
	{
		SAEB_STOP,
		SAEB_PINGPONG
	}
}
