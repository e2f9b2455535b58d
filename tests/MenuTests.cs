using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void OpeningShowsWalletVersionAndFirstRunTutorial()
	{
		string screen = Host.Screen();
		Assert.Contains("Coins: 0", screen);
		Assert.Contains("Gems: 0", screen);
		Assert.Contains("BundleVersionText: v.", screen);
		Assert.Contains("Tutorial:", screen);
		Assert.False(CarrotPrefs.ShowMenuTutorial);
	}
}
