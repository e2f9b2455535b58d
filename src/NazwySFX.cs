/// <summary>
/// Indices into CarrotSoundManager.sfx.
/// </summary>
public static class NazwySFX {
	public const int MUSIC_SUBMARINE = 2;
	public const int APPLAUSE = 6;
}
