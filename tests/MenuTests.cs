// The menu scene: navigation, levels, guns, store, video coins, exit, daily reward, sound.
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void AWatchedVideoCreditsTwentyCoins ()
	{
		Load ("Menu");
		Wait (0.1f);
		Find ("inSuffientPanel").SetActive (true);
		Call ("Menu", "WatchVideoToGet20Coins");
		Wait (0.5f);
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
		Wait (1);
		Assert.Equal (270, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("270", Find<UnityEngine.UI.Text> ("moneyText").text);
		Assert.True (Find ("storeSuccessPage").activeSelf);
		Assert.False (Find ("inSuffientPanel").activeSelf);
	}
}
