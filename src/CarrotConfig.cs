/// <summary>
/// This class contains all values of Carrot that you need to set correctly in order to get working connection with Carrot API service
/// </summary>
public class CarrotConfig
{
    // You need to enter your HeyZap public ID
    public static string HeyZapPubId { get { return "YOUR_HEYZAP_PUBLISHER_ID"; } }
	// You need to enter Play Store application ID
	public static string AndroidId { get { return "YOUR_PLAY_STORE_APP_ID"; } }
	// You need to enter App Store application ID
	public static string IOSId { get { return "YOUR_APP_STORE_APP_ID"; } }
}
