/// <summary>
/// When sfx_Object_Sound plays: near the listener, on a passing bullet, or on a collision.
/// </summary>
public enum SoundActionType
{
	near, bullet, collision
}
