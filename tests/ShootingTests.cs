// The shooting range: gun, projectiles, targets, explosions and effects.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : Game
{
	[Fact]
	public void AProjectileHitReachesTheTarget ()
	{
		Load ("InGame");
		Wait (0.1f);
		Object.FindObjectOfType<TargetController> ().maxHit = 0;
		Click (640, 400);
		Wait (0.3f);
		Assert.Equal (1, Index ("TargetController"));
	}
}
