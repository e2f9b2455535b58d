/// <summary>
/// Indices into CarrotSoundManager.sfx.
/// </summary>
public static class SoundList {
	public const int tank_shoot = 9;
	public const int unknown_shoot = 15;
}
