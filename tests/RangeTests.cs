// The shooting-range menu and loading scenes.
using System.Linq;
using UnityEngine;
using Xunit;

public class RangeTests : Game
{
	[Fact]
	public void EachButtonPlaysTheClickPopUpAtTheCamera ()
	{
		Load ("Range");
		Wait (0.1f);
		Call ("MenuManager_Range", "OnRate");
		GameObject click = Host.All.Single (g => g.name == "Click(Clone)");
		Assert.NotNull (click.GetComponent<AudioSource> ());
		Assert.Equal (Camera.main.transform.position, click.transform.position);
	}
}
