// The shooting range: gun, projectiles, targets, explosions and effects.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : Game
{
	/// <summary>
	/// This constructor runs after Game's, so the resets are done before InGame loads; each test
	/// then starts in the range with the gun, targets and explosion controller in place.
	/// </summary>
	public ShootingTests ()
	{
		Load ("InGame");
		Wait (0.1f);
	}

	static Explosion_Controller Controller => Object.FindObjectOfType<Explosion_Controller> ();
	/// <summary>
	/// Shot is the projectile the gun fires from, so settings changed on it apply to the next
	/// click.
	/// </summary>
	static Object_Projectile Shot => Object.FindObjectOfType<Object_Gun> ().projectileObject.GetComponent<Object_Projectile> ();
	static GameObject[] Named (string name) => Host.All.Where (g => g.name == name).ToArray ();
	static GameObject[] Bullets => Named ("Bullet(Clone)");
	/// <summary>
	/// Only direct children named BulletHole(Clone) count, that is labels parented to that target.
	/// </summary>
	static Transform[] Holes (string target) => Find (target).transform.Cast<Transform> ().Where (t => t.name == "BulletHole(Clone)").ToArray ();
	/// <summary>
	/// The dot product is clamped to −1…1 before Acos, so rounding just past 1 cannot give NaN.
	/// </summary>
	static float Angle (Vector3 a, Vector3 b) => (float)System.Math.Acos (Mathf.Clamp (Vector3.Dot (a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;
	/// <summary>
	/// Sound slots are indexed in the host's object order.
	/// </summary>
	static AudioSource SoundSlot (int i) => Named ("ExplosionSound(Clone)") [i].GetComponent<AudioSource> ();

	/// <summary>
	/// With the target off, nothing stands in front of the gun and the bullets fly on.
	/// </summary>
	static void ClearLineOfFire () => Find ("TargetController").SetActive (false);

	/// <summary>
	/// Builds a small test explosive: radius 1, no camera shake, not passive; the collider can be
	/// left out to test a blast with none.
	/// </summary>
	static Explosion_Object Explosive (Vector3 position, bool collider = true)
	{
		GameObject g = Scenes.Make ("Explosive");
		g.transform.position = position;
		if (collider) g.AddComponent<SphereCollider> ();
		g.AddComponent<MeshRenderer> ();
		Explosion_Object e = g.AddComponent<Explosion_Object> ();
		e.explosiveRadius = 1;
		e.cameraShake = 0;
		e.isPassive = false;
		return e;
	}

	/// <summary>
	/// Builds a gravity-free body with a sphere collider and `parts` children named Part; with
	/// explosiveChild, Find gives the first Part, which gets an explosive set to ignore physics.
	/// </summary>
	static Rigidbody Body (Vector3 position, bool explosiveChild = false, int parts = 1)
	{
		Rigidbody body = Scenes.Make<Rigidbody> ("Body");
		body.useGravity = false;
		body.transform.position = position;
		body.gameObject.AddComponent<SphereCollider> ();
		for (int i = 0; i < parts; i++) Scenes.Make ("Part", body.transform);
		if (explosiveChild) body.transform.Find ("Part").gameObject.AddComponent<Explosion_Object> ().ignore_physics = true;
		return body;
	}

	[Fact]
	public void AClickEjectsACartridgeAndLaunchesEachProjectileOnceItsFirstScanIsClear ()
	{
		ClearLineOfFire ();
		Shot.projectilesPerShot = 3;
		Shot.usingAmmunitionType = AmmunitionType._22lr;
		Shot.simulateBulletDrop = false;
		Click (640, 400);
		Assert.Equal (3, Bullets.Length);
		// The ejected cartridge is picked as the only pool member above y −100, and it starts
		// within 0.2 of the gun moving in +x.
		Transform cartridge = Find ("_ExplCartridges").transform.Cast<Transform> ().Single (c => c.position.y > -100);
		Assert.True (Vector3.Distance (cartridge.position, Find ("Object_Gun").transform.position) < 0.2f);
		Assert.True (cartridge.GetComponent<Rigidbody> ().velocity.x > 0);
		// Right after the click the bullets are still close to rest; they are launched on a later
		// step.
		Assert.All (Bullets, b => Assert.True (b.GetComponent<Rigidbody> ().velocity.magnitude < 0.5f));
		Wait (0.02f);
		foreach (GameObject b in Bullets) {
			Vector3 v = b.GetComponent<Rigidbody> ().velocity;
			// Expected speed is (819 · 100 + 10000) · 0.02 = 91900 · 0.02 = 1838, to one decimal
			// place, with each bullet within 0.05° of straight ahead.
			Assert.Equal ((819 * 100 + 10000) * 0.02f, v.magnitude, 1);
			Assert.True (Angle (v, Vector3.forward) < 0.05f);
		}
		// Bullets are still there 3.72 s after the shot and gone by 4.82 s.
		Wait (3.7f);
		Assert.Equal (3, Bullets.Length);
		Wait (1.1f);
		Assert.Empty (Bullets);
	}

	[Fact]
	public void ShotsSpreadWithinTheGunsAccuracyAndTheProjectilesVariance ()
	{
		ClearLineOfFire ();
		Shot.projectilesPerShot = 20;
		Object.FindObjectOfType<Object_Gun> ().gunAccuracy = 11;
		Shot.directionalVariance = new Vector2 (1, 1);
		Click (640, 400);
		float[] angles = Bullets.Select (b => Angle (b.transform.forward, Vector3.forward)).ToArray ();
		// With accuracy 11 and variance (1, 1), every shot of twenty stays within 3.6° and at
		// least one goes beyond 1°, so the spread is real and bounded.
		Assert.All (angles, a => Assert.InRange (a, 0, 3.6f));
		Assert.Contains (angles, a => a > 1);
		Object.FindObjectOfType<Object_Gun> ().isTargeting = false;
		Click (640, 400);
		// The next twenty shots, fired with targeting off, must stay in the same 3.6° bound.
		Assert.All (Bullets.Skip (20), b => Assert.InRange (Angle (b.transform.forward, Vector3.forward), 0, 3.6f));
	}

	[Theory]
	[InlineData (TracerType.bright_tracer, true, true, 4)]
	[InlineData (TracerType.dim_tracer, false, true, 2.5f)]
	[InlineData (TracerType.none, false, false, 1)]
	public void TracersLightAndWidenByType (TracerType type, bool light, bool trail, float maxWidth)
	{
		ClearLineOfFire ();
		Shot.usingTracerType = type;
		Click (640, 400);
		Wait (0.5f);
		GameObject bullet = Bullets.Single ();
		TrailRenderer tracer = bullet.GetComponent<TrailRenderer> ();
		Assert.Equal (light, bullet.GetComponent<Light> ().enabled);
		Assert.Equal (trail, tracer.enabled);
		// Bright tracers light and trail up to width 4, dim ones trail up to 2.5 unlit, and none
		// show neither, with width at most 1; a shown trail ends at three quarters of its start
		// width.
		Assert.InRange (tracer.startWidth, 0.1f, maxWidth);
		if (trail) Assert.Equal (tracer.startWidth * 0.75f, tracer.endWidth, 4);
	}

	[Fact]
	public void AHitDetonatesTheProjectileAndLabelsTheTarget ()
	{
		// A bounce share of 0 makes every hit detonate.
		Shot.projectileBouncePercentage = 0;
		GameObject target = Find ("TargetController");
		AudioClip ding = new AudioClip { name = "ding" };
		target.GetComponent<Detonation_Type_Projectile> ().customSound = ding;
		Click (640, 400);
		Wait (0.06f);
		GameObject bullet = Bullets.Single ();
		// The bullet stops at z 29.9 and the hole sits a little nearer, at 29.88, parented to the
		// struck target.
		Assert.Equal (29.9f, bullet.transform.position.z, 3);
		Assert.True (bullet.GetComponent<Explosion_Object> ().hasDetonated);
		Assert.False (bullet.GetComponent<TrailRenderer> ().enabled);
		Transform label = Holes ("TargetController").Single ();
		Assert.Equal (29.88f, label.position.z, 3);
		Assert.Same (target.transform, label.GetComponent<Object_Label> ().labelParent);
		Wait (0.1f);
		// The target's custom sound plays from the first sound slot.
		Assert.Same (ding, SoundSlot (0).clip);
		Assert.True (SoundSlot (0).isPlaying);
		Wait (0.5f);
		Assert.Empty (Bullets);
	}

	[Fact]
	public void TheBounceChanceIsTheBounceShareTimesTheTargetsHardness ()
	{
		Shot.projectileBouncePercentage = 1;
		Shot.GetComponent<Explosion_Object> ().explosivePower = 0;
		Find<Detonation_Type_Projectile> ("TargetController").targetHardness = 0;
		Click (640, 400);
		Wait (0.04f);
		// The chance is share times hardness: 1 · 0 = 0, so the bullet stops and turns kinematic
		// with no power to detonate.
		Assert.True (Bullets.Single ().GetComponent<Rigidbody> ().isKinematic);
		Wait (0.6f);
		Find<Detonation_Type_Projectile> ("TargetController").targetHardness = 1;
		Click (640, 400);
		Wait (0.04f);
		GameObject bullet = Bullets.Single ();
		// With hardness 1 the chance is 1 · 1 = 1, so it bounces: still moving, at most 82000 ·
		// 0.02 · 0.002 = 3.28 fast and turned between 0.5° and 27°.
		Assert.False (bullet.GetComponent<Rigidbody> ().isKinematic);
		Assert.InRange (bullet.GetComponent<Rigidbody> ().velocity.magnitude, 0, 82000 * 0.02f * 0.002f);
		Assert.InRange (Angle (bullet.transform.forward, Vector3.forward), 0.5f, 27);
	}

	[Fact]
	public void AnObjectOnAnUndetectedLayerIsFlownPastToTheTargetBehind ()
	{
		GameObject glass = Scenes.Make ("Glass");
		glass.layer = 8;
		glass.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 0.2f);
		glass.transform.position = new Vector3 (0, 1.5f, 15);
		Shot.projectileBouncePercentage = 0;
		// The mask ~(1 << 8) has every layer but 8, so the glass is passed through and only the
		// target behind it gets a hole.
		Shot.detectLayers = ~(1 << 8);
		Click (640, 400);
		Wait (0.6f);
		Assert.Empty (Holes ("Glass"));
		Assert.Single (Holes ("TargetController"));
	}

	[Fact]
	public void TargetsTurnOutAfterTheirHitsAndBackAfterWaiting ()
	{
		TargetController target = Object.FindObjectOfType<TargetController> ();
		target.maxHit = 1;
		target.waitingTime = 1;
		Click (640, 400);
		Wait (0.6f);
		// With maxHit 1 the first hit leaves Index 0 and the second sets 1; after the waiting time
		// of 1 s it is 0 again.
		Assert.Equal (0, Index ("TargetController"));
		Click (640, 400);
		Wait (0.2f);
		Assert.Equal (1, Index ("TargetController"));
		Wait (1);
		Assert.Equal (0, Index ("TargetController"));
	}

	[Fact]
	public void AClickOnALinkedTargetHitsItAndEachHitBringsItsPartnerIn ()
	{
		Shot.projectileBouncePercentage = 0;
		Assert.Equal (1, Index ("OtherToActive"));
		ClickAt (Find ("TargetController2"));
		Wait (0.6f);
		// Hitting TargetController2 sets its partner OtherToActive from 1 to 0, and the hole lands
		// on TargetController2, not on the target behind it.
		Assert.Equal (0, Index ("OtherToActive"));
		Assert.NotEmpty (Holes ("TargetController2"));
		Assert.Empty (Find ("TargetController").transform.Cast<Transform> ());
		for (int i = 0; i < 5; i++) {
			ClickAt (Find ("TargetController2"));
			Wait (0.6f);
		}
		// Five more hits leave it at 1 even after 5 s; only a hit on the partner sets it back to
		// 0.
		Assert.Equal (1, Index ("TargetController2"));
		Wait (5);
		Assert.Equal (1, Index ("TargetController2"));
		ClickAt (Find ("OtherToActive"));
		Wait (0.6f);
		Assert.Equal (0, Index ("TargetController2"));
	}

	[Fact]
	public void MisfireArmingAndWaterHoldTheBlast ()
	{
		GameObject water = Scenes.Make ("Water");
		water.layer = 4;
		water.AddComponent<BoxCollider> ().size = new Vector3 (40, 10, 40);
		// The water box spans x 90 to 130, so charges at 105 and 115 are in it and the one at 60
		// is not.
		water.transform.position = new Vector3 (110, 0, 0);
		Explosion_Object misfire = Explosive (new Vector3 (-100, 0, 0));
		misfire.misfireChance = 1;
		Explosion_Object unarmedNoModule = Explosive (new Vector3 (-80, 0, 0));
		Explosion_Object unarmed = Explosive (new Vector3 (-60, 0, 0));
		Explosion_Object armed = Explosive (new Vector3 (-40, 0, 0));
		unarmedNoModule.requireArming = unarmed.requireArming = armed.requireArming = true;
		unarmed.gameObject.AddComponent<Detonation_Type_Arming> ();
		armed.gameObject.AddComponent<Detonation_Type_Arming> ().isArmed = true;
		Explosion_Object dry = Explosive (new Vector3 (60, 0, 0));
		dry.explodeUnderwater = false;
		Explosion_Object underwater = Explosive (new Vector3 (105, 0, 0));
		underwater.explodeUnderwater = false;
		Explosion_Object depthCharge = Explosive (new Vector3 (115, 0, 0));
		Explosion_Object[] all = { misfire, unarmedNoModule, unarmed, armed, dry, underwater, depthCharge };
		foreach (Explosion_Object e in all) e.detonate = true;
		Wait (0.3f);
		// Expected: misfire chance 1 never fires, arming with no module or unarmed does not fire,
		// armed fires, dry fires, underwater with explodeUnderwater off does not, and the default
		// one fires and is flagged underwater; each sits 20 apart with radius 1 so none sets off
		// another.
		Assert.Equal (new [] { false, false, false, true, true, false, true }, all.Select (e => e.hasDetonated));
		Assert.True (depthCharge.isUnderwater);
		Assert.True (Logged ("explosion object requires arming, but has no arming component..."));
	}

	[Fact]
	public void ABlastLightsPushesSoundsShakesHidesAndGoes ()
	{
		Explosion_Object blast = Explosive (new Vector3 (0, 0, 10));
		blast.explosiveRadius = 35;
		blast.cameraShake = 2;
		blast.gameObject.AddComponent<Light> ().enabled = false;
		blast.customExplosionType = Scenes.Prefab ("Flash").transform;
		// Near, bare and twin are all 3 from the blast at z 10, far is 20 away and the body with
		// the explosive child is 7 away.
		Rigidbody near = Body (new Vector3 (0, 0, 13)), far = Body (new Vector3 (0, 0, 30)), explosive = Body (new Vector3 (0, 0, 17), true);
		Rigidbody bare = Body (new Vector3 (0, 0, 7), false, 0), twin = Body (new Vector3 (3, 0, 10), false, 2);
		Explosion_Object loose = Explosive (new Vector3 (0, 0, -50), false);
		// One step lets the new objects start before they are detonated.
		Wait (0.04f);
		blast.detonate = loose.detonate = true;
		Wait (0.02f);
		Assert.Equal (near.velocity.magnitude, bare.velocity.magnitude, 3);
		// Equal distance gives equal push whether a body has no parts, one or two.
		Assert.Equal (near.velocity.magnitude, twin.velocity.magnitude, 3);
		Assert.True (blast.GetComponent<Light> ().enabled);
		Assert.Equal (Find ("_ExplMiscEffects").transform, Find ("Flash(Clone)").transform.parent);
		Assert.True (near.velocity.magnitude > far.velocity.magnitude && far.velocity.magnitude > 0);
		Assert.Equal (0, explosive.velocity.magnitude);
		// The body with an explosive child is not pushed; its child gets a detonation factor of
		// 1000 · (35 − 7) / 35 = 800.
		Assert.Equal (1000 * (35 - 7) / 35f, explosive.transform.Find ("Part").GetComponent<Explosion_Object> ().detonationFactor, 2);
		Assert.False (blast.GetComponent<MeshRenderer> ().enabled);
		Wait (0.14f);
		Assert.False (blast.GetComponent<Light> ().enabled);
		Assert.True (SoundSlot (0).isPlaying);
		// Sound volume falls with distance from the camera as 1 − distance / 800.
		Assert.Equal (1 - Vector3.Distance (Camera.main.transform.position, blast.transform.position) / 800, SoundSlot (0).volume, 3);
		Assert.True (Object.FindObjectOfType<sfx_Camera_Shake> ().cameraShake > 1);
		Wait (0.36f);
		// Both explosives are gone after 0.52 s, the one with no collider as well.
		Assert.False (blast || loose);
		Assert.Empty (Errors);
	}

	[Fact]
	public void ManyExplosionsSpreadAPassiveFuseAndASurvivorResetsAfterASecond ()
	{
		Explosion_Object late = Explosive (new Vector3 (0, 0, 60));
		Explosion_Object survivor = Explosive (new Vector3 (0, 0, 80));
		Explosion_Object slow = Explosive (new Vector3 (0, 0, 100));
		Rigidbody primed = Body (new Vector3 (0, 0, 107), true);
		survivor.dieOnDetonation = slow.dieOnDetonation = false;
		survivor.isPassive = late.isPassive = true;
		slow.explosiveRadius = 35;
		slow.randomVariance = 1;
		Wait (0.04f);
		// The counter is raised to 10 just before the blasts; it must drain to 0 by the end.
		Controller.concurrentExplosions = 10;
		late.detonate = slow.detonate = true;
		Wait (0.5f);
		// The passive explosive set to detonate has not gone off after 0.5 s but has by 3.5 s.
		Assert.False (late.hasDetonated);
		Wait (3);
		Assert.True (late.hasDetonated);
		// This body is 7 from the blast at z 100 with radius 35, giving 1000 · (35 − 7) / 35 =
		// 800.
		Assert.Equal (800, primed.transform.Find ("Part").GetComponent<Explosion_Object> ().detonationFactor, 2);
		Assert.Equal (0, Controller.concurrentExplosions);
		survivor.detonate = true;
		Wait (0.1f);
		Assert.True (survivor.hasDetonated);
		Wait (1.1f);
		// An explosive kept alive on detonation has both flags cleared within 1.2 s and can
		// detonate again.
		Assert.False (survivor.hasDetonated || survivor.detonate);
		survivor.detonate = true;
		Wait (0.04f);
		Assert.True (survivor.hasDetonated);
	}

	[Fact]
	public void TheControllerPoolsPlacesAndPlaysFromItsPools ()
	{
		// The pools hold 50 labels, 50 cartridges, 10 sounds, 10 shells and 2 effects right after
		// load.
		Assert.Equal (50, Find ("_ExplLabelEffects").transform.childCount);
		Assert.Equal (50, Find ("_ExplCartridges").transform.childCount);
		Assert.Equal (10, Find ("_ExplSoundEffects").transform.childCount);
		Assert.Equal (10, Named ("Shell(Clone)").Length);
		Assert.Equal (2, Find ("_ExplEffects").transform.childCount);

		AudioClip first = new AudioClip { name = "first" }, other = new AudioClip { name = "other" };
		Object_Gun gun = Object.FindObjectOfType<Object_Gun> ();
		gun.StartCoroutine (Controller.AddSound (true, 0, new Vector3 (0, 1.5f, 50), Vector3.one, first, 100));
		Wait (0.1f);
		Assert.Same (first, SoundSlot (0).clip);
		// The sound is expected at volume 0.5 and pitch 0.55 in slot 0.
		Assert.Equal (0.5f, SoundSlot (0).volume, 3);
		Assert.Equal (0.55f, SoundSlot (0).pitch, 3);
		for (int i = 0; i < 9; i++) gun.StartCoroutine (Controller.AddSound (false, 0, Vector3.zero, Vector3.one, other, 100));
		Wait (0.04f);
		// Nine more sounds take further slots while slot 0 still holds the first clip.
		Assert.Same (other, SoundSlot (8).clip);
		Assert.Same (first, SoundSlot (0).clip);

		Controller.CameraShake (0);
		Assert.Equal (0, Object.FindObjectOfType<sfx_Camera_Shake> ().cameraShake);
		Controller.CameraShake (2);
		// CameraShake sets the shake value as given: 0, then 2.
		Assert.Equal (2, Object.FindObjectOfType<sfx_Camera_Shake> ().cameraShake);

		Controller.AddCartridge (new Vector3 (1, 1, 1), Vector3.forward);
		Transform cartridge = Find ("_ExplCartridges").transform.Cast<Transform> ().First ();
		// A cartridge added at a point starts within 0.2 of it and moves upward.
		Assert.True (cartridge.GetComponent<Rigidbody> ().velocity.y > 0);
		Assert.True (Vector3.Distance (cartridge.position, new Vector3 (1, 1, 1)) < 0.2f);

		Transform placed = Controller.AddObject ("Debris", new Vector3 (5, 5, 5), Vector3.zero);
		Assert.Equal (("Debris(Clone)", new Vector3 (5, 5, 5)), (placed.name, placed.position));
		Transform[] shells = Enumerable.Range (0, 10).Select (i => Controller.AddObject ("Shell", new Vector3 (i, 6, 6), Vector3.zero)).ToArray ();
		Assert.All (shells, s => Assert.Equal ("Shell(Clone)", s.name));
		// Ten shells give ten different pool objects, each named Shell(Clone).
		Assert.Equal (10, shells.Distinct ().Count ());
		// AddObject for Crate is expected to return the Debris transform and leave it at (5, 5,
		// 5).
		Assert.Same (placed, Controller.AddObject ("Crate", new Vector3 (9, 9, 9), Vector3.zero));
		Assert.Equal (new Vector3 (5, 5, 5), placed.position);

		Controller.CountExplosion ();
		Controller.CountExplosion ();
		Assert.Equal (2, Controller.concurrentExplosions);
		Wait (0.3f);
		// Each CountExplosion adds one, and the count decays back to 0 within 0.3 s.
		Assert.Equal (0, Controller.concurrentExplosions);

		Find ("WIND_CALCULATOR").SetActive (false);
		Object.Instantiate (Controller);
		Wait (0.04f);
		// A second controller adds its own 50 labels, so the label holder ends with 100 children.
		Assert.Equal (100, Find ("_ExplLabelEffects").transform.childCount);
	}

	[Fact]
	public void EffectsAreEmittedPlacedTintedAndBlownByTheWind ()
	{
		Find<sfx_Object_Wind> ("WIND_CALCULATOR").windStrength = 50;
		Color tint = new Color (1, 0, 0, 1);
		Controller.StartCoroutine (Controller.AddEffect ("Smoke", new Vector3 (3, 3, 3), Vector3.zero, 0, 5, 0, 0, tint, 2, 3, 0));
		Controller.StartCoroutine (Controller.AddEffect ("Fog", new Vector3 (3, 3, 3), Vector3.zero, 0, 5, 0, 0, tint, 2, 3, 0));
		Wait (0.04f);
		ParticleSystem smoke = Find<ParticleSystem> ("Smoke(Clone)");
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle [smoke.particleCount];
		smoke.GetParticles (particles);
		Assert.Equal (5, particles.Length);
		// Smoke emits five particles at the given point, each with the tint, size 2 and lifetime
		// 3.
		Assert.All (particles, p => Assert.Equal ((new Vector3 (3, 3, 3), tint, 2f, 3f), (p.position, p.color, p.size, p.startLifetime)));
		Assert.Equal (0, Find<ParticleSystem> ("Sparks(Clone)").particleCount);
		// A very short spark lifetime must not raise an error.
		Find<ParticleSystem> ("Sparks(Clone)").startLifetime = 0.01f;
		Controller.StartCoroutine (Controller.AddEffect ("Sparks", new Vector3 (3, 3, 3), Vector3.zero, 0, 5, 0, 0, tint, 2, 3, 0));
		Wait (0.04f);
		Assert.Empty (Errors);
		Wait (1.1f);
		smoke.GetParticles (particles);
		// With wind strength 50 every smoke particle moves along +z after 1.1 s.
		Assert.All (particles, p => Assert.True (p.velocity.z > 0));
	}

	[Fact]
	public void TheCameraShakesAndBreathesThroughThePlayer ()
	{
		GameObject cam = Camera.main.gameObject;
		sfx_Camera_Shake shake = cam.GetComponent<sfx_Camera_Shake> ();
		Vector3 rest = cam.transform.localPosition;
		shake.cameraShake = 3;
		Wait (0.3f);
		// A shake of 3 moves the camera more than 0.05 within 0.3 s, and it settles back within
		// 0.05 by 6.3 s.
		Assert.True (Vector3.Distance (cam.transform.localPosition, rest) > 0.05f);
		Wait (6);
		Assert.True (Vector3.Distance (cam.transform.localPosition, rest) < 0.05f);
		shake.cameraBreathe = 1;
		// Thirty samples 0.2 s apart cover 6 s; breathing must move x beyond 0.3 and end at least
		// 0.1 below its peak, so it moves back and forth.
		float[] xs = Enumerable.Range (0, 30).Select (_ => { Wait (0.2f); return cam.transform.localPosition.x - rest.x; }).ToArray ();
		Assert.Contains (xs, x => x > 0.3f);
		Assert.True (xs.Last () < xs.Max () - 0.1f);
	}

	[Fact]
	public void ObjectSoundsPlayNearOnAPassingBulletAndOnCollision ()
	{
		AudioClip near = new AudioClip { name = "near" }, whiz = new AudioClip { name = "whiz" }, clank = new AudioClip { name = "clank" };
		// Builds a sound object of one type with a single clip.
		sfx_Object_Sound Sound (SoundActionType type, AudioClip clip, Vector3 at)
		{
			sfx_Object_Sound s = Scenes.Make<sfx_Object_Sound> (type + "");
			s.transform.position = at;
			s.currentSoundActionType = type;
			s.SoundFile = new [] { clip };
			return s;
		}
		Sound (SoundActionType.near, near, new Vector3 (0, 1.5f, 20));
		sfx_Object_Sound bullet = Sound (SoundActionType.bullet, whiz, new Vector3 (0, 1.5f, 200));
		bullet.minimumSpeed = 1000;
		sfx_Object_Sound hit = Sound (SoundActionType.collision, clank, new Vector3 (0, 1.5f, 5));
		Wait (0.3f);
		bullet.transform.position = new Vector3 (0, 1.5f, 10);
		hit.SendMessage ("OnCollisionEnter", new Collision { relativeVelocity = new Vector3 (0, 0, 5) });
		hit.SendMessage ("OnCollisionEnter", new Collision { relativeVelocity = new Vector3 (0, 0, 5) });
		Wait (0.3f);
		AudioClip[] played = Named ("ExplosionSound(Clone)").Select (g => g.GetComponent<AudioSource> ().clip).ToArray ();
		Assert.Equal (1, played.Count (c => c == near));
		Assert.Equal (1, played.Count (c => c == whiz));
		// Each plays exactly once: the near sound, the bullet-type one moved from 200 to 10, and
		// the clank despite two collisions.
		Assert.Equal (1, played.Count (c => c == clank));
	}

	[Fact]
	public void SmokeRisesThenRestsAndDebrisFallsAndGoes ()
	{
		GameObject puff = Scenes.Make ("Smoke");
		puff.AddComponent<Rigidbody> ().useGravity = false;
		puff.AddComponent<SphereCollider> ();
		puff.AddComponent<MeshRenderer> ();
		puff.AddComponent<Object_SmokeTrail> ();
		Rigidbody debris = Scenes.Make<Rigidbody> ("Debris");
		debris.gameObject.AddComponent<Object_Debris> ();
		Wait (0.2f);
		Assert.True (puff.GetComponent<Rigidbody> ().velocity.y > 0);
		Wait (1);
		// After rising, the smoke stops, becomes a trigger and gets a negative _LifeTime.
		Assert.Equal (Vector3.zero, puff.GetComponent<Rigidbody> ().velocity);
		Assert.True (puff.GetComponent<Collider> ().isTrigger);
		Assert.True (puff.GetComponent<Renderer> ().material.GetFloat ("_LifeTime") < 0);
		// Debris must fall faster than 1.5 · 9.81 · 1.2 ≈ 17.66 after 1.2 s, and be destroyed by
		// 2.5 s.
		Assert.True (debris.velocity.y < -1.5f * 9.81f * 1.2f);
		Wait (1.3f);
		Assert.False (debris);
	}
}
