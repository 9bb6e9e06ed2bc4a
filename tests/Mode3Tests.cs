// The stone-throwing scene: placing the level, aiming and throwing, bombs, the level-fail screen.
using System.Linq;
using UnityEngine;
using Xunit;

public class Mode3Tests : Game
{
	static GameObject[] Placed (string prefab) => Host.All.Where (g => g.name == prefab + "(Clone)").ToArray ();

	static void ThrowAt (GameObject target)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint (target.transform.position);
		Click (screen.x, 400);
	}

	[Fact]
	public void AStoneHittingABombBreaksItAndFailsTheLevel ()
	{
		Load ("Mode3");
		Wait (3);
		GameObject bomb = Placed ("Bomb").First ();
		Assert.False (Find ("LevelFail").activeSelf);
		ThrowAt (bomb);
		Wait (0.6f);
		Assert.True (Find ("LevelFail").activeSelf);
		Assert.True (Object.FindObjectOfType<Mode3Mananger> ().stopStoning);
		Assert.Equal (1000, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("bottleShooted"));
	}

	[Fact]
	public void StoneControllerThrowsAStoneAlongItsForwardAxis ()
	{
		Load ("Mode3");
		Wait (0.1f);
		StoneController thrower = Object.FindObjectOfType<StoneController> ();
		Vector3 forward = thrower.transform.forward;
		thrower.CreateAndApForce (thrower.forcetoApply);
		GameObject stone = Placed ("Stone").Single ();
		Wait (0.1f);
		Vector3 flown = stone.transform.position - thrower.transform.position;
		Assert.Equal ("Stone", stone.tag);
		Assert.True (Vector3.Dot (flown.normalized, forward) > 0.99f);
		Assert.InRange (flown.magnitude, 3.5f, 4.5f);
	}
}
