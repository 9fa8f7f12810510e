/*
 * Tests for detail levels, adaptive quality, damage-type effects, render queues, random
 * activation, a pooled bird, camera controllers, splines, a timer and small conversions. Each test
 * builds objects, advances frames with Frames and then checks object activity, transforms or
 * static flags. Some tests use reflection on private fields, either to clear state left by other
 * tests or to watch internal targets. LOD aliases the detail-level enum.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Base;
using Assets.Scripts.System.Common;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using LOD = JELevelOfDetailObject.LODLevels;

public class QualityMotionTests : Scene
{
	/// <summary>
	/// Returns a bare inactive object, used for things a reaction is expected to switch on.
	/// </summary>
	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Builds a detail object with a High entry whose object starts off and a Low entry whose
	/// object starts on. The assertions can then see which entry was applied.
	/// </summary>
	static JELevelOfDetailObject LodObject(string name, out GameObject high, out GameObject low)
	{
		JELevelOfDetailObject o = Make<JELevelOfDetailObject>(name);
		high = Off(name + "High");
		low = new GameObject(name + "Low");
		o.reactions.Add(new JELevelOfDetailObject.LevelObjectOrTrigger { lodLevel = LOD.High, triggerObject = high, onTrigger = Reaction(name + "OnHigh") });
		o.reactions.Add(new JELevelOfDetailObject.LevelObjectOrTrigger { lodLevel = LOD.Low, triggerObject = low, onTrigger = Reaction(name + "OnLow") });
		return o;
	}

	[Fact]
	public void DetailLevelIsAppliedToRegisteredAndLaterObjects()
	{
		// A High setting is applied before any object exists. A new object still shows Low until
		// one frame passes, then switches to High.
		JELevelOfDetailSetting highSetting = Off<JELevelOfDetailSetting>("highSetting");
		highSetting.level = LOD.High;
		highSetting.gameObject.SetActive(true);
		JELevelOfDetailObject first = LodObject("first", out GameObject high, out GameObject low);
		Assert.True(low.activeSelf && !high.activeSelf);
		Frames(1);
		// Once a level is set, the argument does not win: asking with Low still returns High.
		Assert.Equal(LOD.High, JELevelOfDetailManager.GetSetLODLevel(LOD.Low));
		Assert.True(high.activeSelf && first.reactions[0].onTrigger.gameObject.activeSelf);
		Assert.False(low.activeSelf || first.reactions[1].onTrigger.gameObject.activeSelf);

		// A newly made Low setting switches already-registered objects at once. After a frame, its
		// own object is deactivated.
		JELevelOfDetailSetting setting = Make<JELevelOfDetailSetting>("lowSetting");
		Assert.True(low.activeSelf && first.reactions[1].onTrigger.gameObject.activeSelf);
		Assert.False(high.activeSelf || first.reactions[0].onTrigger.gameObject.activeSelf);
		Frames(1);
		Assert.False(setting.gameObject.activeSelf);

		// An object created afterwards picks up Low after one frame.
		JELevelOfDetailObject later = LodObject("later", out GameObject laterHigh, out GameObject laterLow);
		Frames(1);
		Assert.True(laterLow.activeSelf && later.reactions[1].onTrigger.gameObject.activeSelf);
		Assert.False(laterHigh.activeSelf);
		Assert.Equal(LOD.Low, JELevelOfDetailManager.GetSetLODLevel(LOD.High));
	}

	/// <summary>
	/// Clears the prefs path and calls Globals.LevelStarted before creating a fresh quality
	/// component. Each call wires four new reaction objects to its events.
	/// </summary>
	static JEAutoAdaptiveQualitySettings Adaptive()
	{
		Host.prefsPath = null;
		Globals.LevelStarted();
		JEAutoAdaptiveQualitySettings q = Make<JEAutoAdaptiveQualitySettings>("quality");
		q.systemWantsToLowerTheGraphics = Reaction("wants");
		q.systemHasLoweredTheGraphics = Reaction("lowered");
		q.lowestSettingNotFastEnough = Reaction("lowest");
		q.fpsIsOkAgain = Reaction("ok");
		return q;
	}

	[Fact]
	public void SlowFramesLowerDetailOneLevelAndRecoveryReportsOk()
	{
		// hasLevel is private static. Setting it false through reflection drops any level left by
		// earlier tests, so the detail object starts without a chosen level.
		typeof(JELevelOfDetailManager).GetField("hasLevel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		JELevelOfDetailObject unset = LodObject("unset", out GameObject unsetHigh, out GameObject unsetLow);
		JEAutoAdaptiveQualitySettings q = Adaptive();
		// 1600 frames of 0.01 s report fps as ok and leave the unset object on Low, with its High
		// reaction not fired.
		Frames(1600, 0.01f);
		Assert.True(q.fpsIsOkAgain.gameObject.activeSelf && unsetLow.activeSelf);
		Assert.False(unsetHigh.activeSelf || unset.reactions[0].onTrigger.gameObject.activeSelf);
		q.gameObject.SetActive(false);

		// At 0.05 s per frame the system lowers High by exactly one step to Medium and fires both
		// lowering reactions. It turns useHats off and does not yet limit medium spawns.
		JELevelOfDetailManager.SetDetailLevel(LOD.High);
		q = Adaptive();
		Frames(320, 0.05f);
		Assert.Equal(LOD.Medium, JELevelOfDetailManager.GetSetLODLevel(LOD.High));
		Assert.True(q.systemWantsToLowerTheGraphics.gameObject.activeSelf && q.systemHasLoweredTheGraphics.gameObject.activeSelf);
		Assert.False(JEAutoAdaptiveQualitySettings.useHats || q.fpsIsOkAgain.gameObject.activeSelf);
		Assert.False(JEAutoAdaptiveQualitySettings.limitSpawnSystemsMedium);

		// Fast frames again report ok and turn useHats back on, but the level stays at Medium.
		Frames(1020, 0.01f);
		Assert.True(q.fpsIsOkAgain.gameObject.activeSelf && JEAutoAdaptiveQualitySettings.useHats);
		Assert.Equal(LOD.Medium, JELevelOfDetailManager.GetSetLODLevel(LOD.High));
	}

	[Fact]
	public void AtLowestDetailABigScreenLowersResolutionAndSpawnsAreLimited()
	{
		// Already at Low, with pixelPerfect resolution and a 1920-wide screen, slow 0.1 s frames
		// lower the resolution to high instead of the detail level. Both small and medium spawn
		// limits are switched on.
		JELevelOfDetailManager.SetDetailLevel(LOD.Low);
		JESystemSettings.currentScreenRes = JESystemSettings.JEResolutionLevel.pixelPerfect;
		Host.screenWidth = 1920;
		JEAutoAdaptiveQualitySettings q = Adaptive();
		Frames(160, 0.1f);
		Assert.Equal(JESystemSettings.JEResolutionLevel.high, JESystemSettings.currentScreenRes);
		Assert.True(q.systemHasLoweredTheGraphics.gameObject.activeSelf);
		Assert.True(JEAutoAdaptiveQualitySettings.limitSpawnSystemsSmall && JEAutoAdaptiveQualitySettings.limitSpawnSystemsMedium);
		Assert.Equal(LOD.Low, JELevelOfDetailManager.GetSetLODLevel(LOD.High));
	}

	[Fact]
	public void DamageTypeEffectsSwitchOnAndOffWithTheirTriggers()
	{
		// Each effect ties a damage type to an object and a reaction that both start off. SetState
		// toggles only the matching entry, and ResetStates turns active entries off.
		JEMaterial m = Make<JEMaterial>("surface");
		var fire = new JEMaterial.ActionEffect { actionTrigger = Globals.DamageType.Fire, gameObjectToActivate = Off("flames"), onTrigger = Reaction("burn") };
		var ice = new JEMaterial.ActionEffect { actionTrigger = Globals.DamageType.Ice, gameObjectToActivate = Off("frost"), onTrigger = Reaction("freeze") };
		m.effects = new List<JEMaterial.ActionEffect> { fire, ice };

		m.SetState(Globals.DamageType.Fire, true);
		Assert.True(fire.gameObjectToActivate.activeSelf && fire.onTrigger.gameObject.activeSelf);
		Assert.False(ice.gameObjectToActivate.activeSelf || ice.onTrigger.gameObject.activeSelf);
		m.SetState(Globals.DamageType.Fire, false);
		Assert.False(fire.gameObjectToActivate.activeSelf || fire.onTrigger.gameObject.activeSelf);

		m.SetState(Globals.DamageType.Ice, true);
		m.ResetStates();
		Assert.False(ice.gameObjectToActivate.activeSelf || ice.onTrigger.gameObject.activeSelf);
	}

	[Fact]
	public void RenderQueueCopyRendererLookupAndRandomGroup()
	{
		// After a frame the renderer holds a different material with queue 3100, while the
		// original shared material keeps queue 2000.
		MeshRenderer ren = Make<MeshRenderer>("glow");
		Material shared = new Material((Shader)null);
		ren.sharedMaterial = shared;
		ren.gameObject.AddComponent<SetRenderQueue>().renderQueue = 3100;
		Frames(1);
		Assert.NotSame(shared, ren.sharedMaterial);
		Assert.Equal(3100, ren.sharedMaterial.renderQueue);
		Assert.Equal(2000, shared.renderQueue);

		SkinnedMeshRenderer skin = Make<SkinnedMeshRenderer>("skin");
		// Adding JERandomMaterialChild immediately finds the skinned renderer on the same object.
		Assert.Same(skin, skin.gameObject.AddComponent<JERandomMaterialChild>().renderer);

		// Each group holds two objects with a null between them. On activation one group is chosen
		// and turns on its reaction and both objects, while the other group stays entirely off.
		GameObject host = Off("random");
		JERandom random = host.AddComponent<JERandom>();
		for (int i = 0; i < 2; i++)
			random.randomObjects.Add(new JERandom.randomObj { activation = new[] { Off("a" + i), null, Off("b" + i) }, onActivated = Reaction("on" + i) });
		host.SetActive(true);
		JERandom.randomObj on = random.randomObjects.Find(r => r.onActivated.gameObject.activeSelf);
		JERandom.randomObj other = random.randomObjects.Find(r => r != on);
		Assert.True(on.activation[0].activeSelf && on.activation[2].activeSelf);
		Assert.False(other.onActivated.gameObject.activeSelf || other.activation[0].activeSelf);
	}

	[Fact]
	public void PooledBirdFliesToNewPointsAboveTheAnchorAndIsDeactivatedOnDisable()
	{
		// The prefab is pooled once and the instance switched off. Activating the anchor turns
		// that same instance on at the anchor position.
		GameObject prefab = Off("birdPrefab");
		AnimationClip clip = new AnimationClip { name = "fly", length = 1 };
		prefab.AddComponent<Animation>().AddClip(clip, "fly");
		GameObject bird = JERecyclePool.Create(prefab, Vector3.zero, Quaternion.identity);
		bird.SetActive(false);

		GameObject anchor = Off("anchor");
		anchor.transform.position = new Vector3(5, 0, 5);
		JEBird b = anchor.AddComponent<JEBird>();
		b.birdPrefab = prefab;
		b.flying = clip;
		anchor.SetActive(true);
		Assert.True(bird.activeSelf);
		Assert.Equal(anchor.transform.position, bird.transform.position);

		// nextLocation is private. Reading it each frame shows when the bird picks a new target.
		FieldInfo next = typeof(JEBird).GetField("nextLocation", BindingFlags.NonPublic | BindingFlags.Instance);
		Vector3 target = (Vector3)next.GetValue(b);
		float start = Vector3.Distance(target, bird.transform.position), closest = start;
		int picked = 0;
		for (int i = 0; i < 1500; i++) {
			Frames(1);
			Vector3 now = (Vector3)next.GetValue(b);
			if (now != target) {
				// Each new target must lie within 10 units of a point 12.5 above the anchor, with
				// 0.001 of slack for float error.
				Vector3 local = now - anchor.transform.position - new Vector3(0, 12.5f, 0);
				Assert.True(local.magnitude <= 10.001f);
				picked++;
				target = now;
			} else if (picked == 0) closest = Mathf.Min(closest, Vector3.Distance(target, bird.transform.position));
		}
		Assert.True(picked >= 2 && closest < start - 1);
		Assert.True(bird.GetComponent<Animation>().IsPlaying("fly"));

		// Disabling the anchor turns the pooled bird off.
		anchor.SetActive(false);
		Assert.False(bird.activeSelf);
	}

	[Fact]
	public void FlyCameraTurnsWithTheMouseAndMovesWithTheAxes()
	{
		Fly fly = Make<Fly>("camera");
		// With mouse axes 2 and 1, two frames of 0.1 s leave the camera at (-5, 10, 0) after the
		// first frame and (-10, 20, 0) after the second. It moves one unit along its forward after
		// each turn, so its position is the sum of those two forward vectors.
		Host.SetAxis("Mouse X", 2);
		Host.SetAxis("Mouse Y", 1);
		Host.SetAxis("Vertical", 1);
		Frames(2, 0.1f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(-10, 20, 0), fly.transform.rotation) < 0.01f);
		Vector3 moved = fly.transform.position;
		Assert.True(Vector3.Distance(Quaternion.Euler(-5, 10, 0) * Vector3.forward + Quaternion.Euler(-10, 20, 0) * Vector3.forward, moved) < 1e-4f);
	}

	[Fact]
	public void GyroCameraRotationFollowsTheDeviceAttitudeAndGravity()
	{
		JEGyroController gyro = Make<JEGyroController>("camera");
		// The device is pitched 60 degrees with gravity straight back, and 80 frames let the
		// camera settle. A 30-degree roll moves the camera about 6 degrees in one frame and about
		// 30 after 80 frames. xChange reaches the gravity x of 0.5 at once and then stays just
		// below it.
		Host.gyroAttitude = Quaternion.Euler(60, 0, 0);
		Host.gyroGravity = new Vector3(0, 0, -1);
		gyro.AttachGyro();
		Frames(80);
		Quaternion rest = gyro.transform.rotation;

		Host.gyroAttitude = Quaternion.Euler(60, 0, 0) * Quaternion.Euler(0, 0, 30);
		Host.gyroGravity = new Vector3(0.5f, 0, -1);
		Frames(1);
		Assert.True(Mathf.Abs(Quaternion.Angle(rest, gyro.transform.rotation) - 6) < 0.5f);
		Assert.True(Mathf.Abs(gyro.xChange - 0.5f) < 0.01f);
		Frames(80);
		Assert.True(Mathf.Abs(Quaternion.Angle(rest, gyro.transform.rotation) - 30) < 0.05f);
		Assert.InRange(gyro.xChange, 0.49f, 0.4999f);
	}

	[Fact]
	public void CubicSplinePassesThroughItsControlPoints()
	{
		// Three cubic segments for four points: segment i starts at v[i] at parameter 0 and ends
		// at v[i+1] at parameter 1.
		var v = new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 1, 1), new Vector3(4, 4, 2) };
		var cubics = CubicSpline.Calculate(3, v);
		for (int i = 0; i < 3; i++) {
			Assert.True(Vector3.Distance(v[i], cubics[i].GetPointOnSpline(0)) < 1e-4f);
			Assert.True(Vector3.Distance(v[i + 1], cubics[i].GetPointOnSpline(1)) < 1e-4f);
		}
	}

	[Fact]
	public void TimerExpiresOnUnscaledTimeAndVectorsAndWeaponStatsConvert()
	{
		// A time scale of 0 does not stop the 0.05 s timer. Counting the first frame, the fourth
		// check returns true, and after Disable the check returns false.
		JETimer timer = new JETimer(0.05f);
		Time.timeScale = 0;
		int calls = 1;
		for (Frames(1); !timer.CheckAndUpdate(); Frames(1)) calls++;
		Assert.Equal(4, calls);
		timer.Disable();
		Assert.False(timer.CheckAndUpdate());

		// RVO's 2D x and y map to world x and z, with y set to zero.
		Assert.Equal(new Vector3(3, 0, 4), UnityHelper.Vector3(new RVO.Vector2(3, 4)));

		JESniperWeaponAttackInfo.Info info = new JESniperWeaponAttackInfo.Info { damage = 10, zoom = 2, clipSize = 5 };
		JESniperWeaponAttackInfo part = Make<JESniperWeaponAttackInfo>("scope");
		part.damage = 2.5f; part.zoom = 3; part.range = 40; part.clipReload = true;
		// Adding the part sums damage (10 + 2.5) and zoom (2 + 3), takes range and clipReload from
		// the part, and keeps the info's clipSize of 5.
		info += part;
		Assert.True(info.damage == 12.5f && info.zoom == 5 && info.range == 40 && info.clipSize == 5 && info.clipReload);
	}

	[Fact]
	public void BoundObjectFollowsWithItsOffsetAndShakenCameraReturnsToRest()
	{
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(1, 1, 0);
		// useStartUpDelta keeps the starting offset of (2, 0, 0), so moving the target to (5, 0,
		// 5) puts the bound object at (7, 0, 5).
		JEBindToObjectByPositionOnly bound = Make<JEBindToObjectByPositionOnly>("bound");
		bound.transform.position = new Vector3(3, 1, 0);
		bound.boundTo = target;
		bound.useStartUpDelta = true;
		Frames(1);
		target.transform.position = new Vector3(5, 0, 5);
		Frames(1);
		Assert.Equal(new Vector3(7, 0, 5), bound.transform.position);

		JEEnginePause.SystemPaused = false;
		SniperCameraShake cam = Make<SniperCameraShake>("camera");
		cam.transform.position = new Vector3(0, 2, 0);
		Frames(1);
		// Shake(0, 0.5) moves the camera within one frame. Thirty frames later it has stopped and
		// sits exactly at its rest position with identity rotation.
		SniperCameraShake.Shake(0, 0.5f);
		Frames(1);
		Assert.True(cam.Shaking && cam.transform.position != new Vector3(0, 2, 0));
		Frames(30);
		Assert.False(cam.Shaking);
		Assert.Equal(new Vector3(0, 2, 0), cam.transform.position);
		Assert.Equal(Quaternion.identity, cam.transform.rotation);
	}
}
