/*
 * Drives NGUI-style widgets and camera helpers by sending their event messages directly: press,
 * drag, drop and click are delivered with SendMessage after UICamera's static touch state is
 * filled in, as the event system would do. Covers multi-touch gestures, drag-and-drop placement,
 * HUD text creation, grouped tweens, anchor cameras, atlas replacement, UI blockers, camera
 * switching, viewports and the level menu. Several components publish or read static state, such
 * as UICamera touch data, atlas changes, blocker lists and active cameras, so the tests reset or
 * inspect it explicitly.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.GUI.NGUI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class UiWidgetTests : Scene
{
	/// <summary>
	/// Mimics the event system: sets the current touch id, fetches that touch's record, places it
	/// at pos with zero delta, then sends OnPress. The target then reads UICamera.currentTouch as
	/// it would during real input.
	/// </summary>
	static void Press(GameObject target, int id, Vector2 pos, bool down)
	{
		UICamera.currentTouchID = id;
		UICamera.currentTouch = UICamera.GetTouch(id);
		UICamera.currentTouch.pos = pos;
		UICamera.currentTouch.delta = Vector2.zero;
		target.SendMessage("OnPress", down);
	}

	/// <summary>
	/// A tolerance of 1e-3 absorbs float rounding in the viewport calculations.
	/// </summary>
	static void Near(float expected, float actual) => Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f);

	/// <summary>
	/// Pressing at (100,100) with a delta of (5,0) gives currentTouchPos (105,100) after a frame,
	/// so the area adds the delta. onRelease fires a frame after the release, not immediately.
	/// Clicks alternate between onClick and onSecondClick. With fingers 200 apart, moving finger 1
	/// to 250 shrinks the gap to 150, and OnZoom reports 0 and then 50. Lifting one finger of two
	/// does not count as a release.
	/// </summary>
	[Fact]
	public void MultiTouchAreaFiresPressReleaseAlternateClicksAndPinchZoom()
	{
		JEMultiTouchArea area = Make<JEMultiTouchArea>("Area");
		area.onPress = Reaction("Press");
		area.onRelease = Reaction("Release");
		area.onClick = Reaction("Click");
		area.onSecondClick = Reaction("Second");
		var calls = new List<string>();
		area.OnInternalClick += (s, down) => calls.Add(down ? "down" : "up");
		area.OnFullButtonClick += (s, c) => calls.Add("click");
		var zooms = new List<float>();
		area.OnZoom += (s, d) => zooms.Add(d);
		GameObject go = area.gameObject;

		Press(go, 0, new Vector2(100, 100), true);
		UICamera.currentTouch.delta = new Vector2(5, 0);
		Frames(1);
		Assert.True(area.onPress.gameObject.activeSelf);
		Assert.Equal(new Vector2(105, 100), area.currentTouchPos);
		Press(go, 0, new Vector2(105, 100), false);
		Assert.False(area.onRelease.gameObject.activeSelf);
		Frames(1);
		Assert.True(area.onRelease.gameObject.activeSelf);
		go.SendMessage("OnClick");
		Assert.True(area.onClick.gameObject.activeSelf);
		Assert.False(area.onSecondClick.gameObject.activeSelf);
		go.SendMessage("OnClick");
		Assert.True(area.onSecondClick.gameObject.activeSelf);
		Assert.Equal(new[] { "down", "up", "click", "click" }, calls);

		// The pinch is read from Host.touches, since Press only fills UICamera's touch record;
		// moving finger 1 there is what produces the 50.
		Host.touches.Add(new Touch { fingerId = 0, position = new Vector2(100, 300) });
		Host.touches.Add(new Touch { fingerId = 1, position = new Vector2(300, 300) });
		Press(go, 0, new Vector2(100, 300), true);
		Press(go, 1, new Vector2(300, 300), true);
		Frames(1);
		Host.touches[1] = new Touch { fingerId = 1, position = new Vector2(250, 300) };
		Frames(1);
		Assert.Equal(new[] { 0f, 50f }, zooms);
		area.onRelease.ResetTrigger();
		Press(go, 1, new Vector2(250, 300), false);
		Frames(1);
		Assert.False(area.onRelease.gameObject.activeSelf);
	}

	/// <summary>
	/// A drag delta of (30,10) moves the item to that local position. On drop, the surface clones
	/// the item's prefab under itself at UICamera.lastHit.point and, with rotatePlacedObject set,
	/// turns the clone's up axis to the hit normal. A plain object without JEDragDropItem is
	/// ignored, leaving a single child.
	/// </summary>
	[Fact]
	public void DropOnSurfaceSpawnsItemPrefabAtLastHitAndDestroysDraggedObject()
	{
		JEDragDropSurface surface = Make<JEDragDropSurface>("Surface");
		surface.rotatePlacedObject = true;
		JEDragDropItem item = Make<JEDragDropItem>("Item");
		item.prefab = new GameObject("Crate");
		GameObject plain = new GameObject("Plain");

		Press(item.gameObject, 0, Vector2.zero, true);
		item.gameObject.SendMessage("OnDrag", new Vector2(30, 10));
		Assert.Equal(new Vector3(30, 10, 0), item.transform.localPosition);
		UICamera.lastHit = new RaycastHit { point = new Vector3(2, 0, 5), normal = Vector3.right };
		Press(item.gameObject, 0, Vector2.zero, false);
		surface.gameObject.SendMessage("OnDrop", item.gameObject);
		surface.gameObject.SendMessage("OnDrop", plain);
		Frames(1);

		// Unity's bool conversion is false for a destroyed object, and Destroy takes effect at the
		// end of the frame, which is why a frame was stepped first.
		Assert.False(item.gameObject);
		Assert.True(plain);
		Assert.Equal(1, surface.transform.childCount);
		Transform spawned = surface.transform.GetChild(0);
		Assert.Equal("Crate(Clone)", spawned.name);
		Assert.Equal(new Vector3(2, 0, 5), spawned.position);
		Assert.True(Vector3.Distance(Vector3.right, spawned.rotation * Vector3.up) < 1e-4f);
	}

	/// <summary>
	/// JETextDisplay creates its HUDText when hudText is first read. With a HUDRoot present, the
	/// text goes under the root and gets a UIFollowTarget aimed at the world location, using the
	/// same game and UI cameras as the root's UIFollowTarget. With useFollowTarget off, the text is
	/// parented to the world location instead. Once the root is destroyed, reading hudText returns
	/// null, writes "No HUDRoot" to the error stream and destroys the display by the next frame.
	/// </summary>
	[Fact]
	public void HudTextIsMadeUnderHudRootAndFollowsTheWorldLocation()
	{
		Camera game = Make<Camera>("Game");
		game.transform.position = new Vector3(0, 0, -10);
		Camera ui = Make<Camera>("UI");
		ui.orthographic = true;
		ui.orthographicSize = 300;
		HUDRoot root = Make<HUDRoot>("HUD Root");
		UIFollowTarget cams = root.gameObject.AddComponent<UIFollowTarget>();
		cams.gameCamera = game;
		cams.uiCamera = ui;
		GameObject prefab = Make<HUDText>("Text").gameObject;
		GameObject head = new GameObject("Head");
		head.transform.position = new Vector3(1, 2, 0);
		JETextDisplay display = Make<JETextDisplay>("Display");
		display.prefab = prefab;
		display.textWorldLocation = head;
		JETextManager chat = Make<JETextManager>("Chat");
		chat.AddParticipant(display);

		HUDText text = display.hudText;
		Frames(1);
		Assert.Same(root.transform, text.transform.parent);
		UIFollowTarget follow = text.GetComponent<UIFollowTarget>();
		Assert.Same(head.transform, follow.target);
		Assert.Same(game, follow.gameCamera);
		Assert.Same(ui, follow.uiCamera);
		Assert.Equal(new Vector3(51, 103, 0), text.transform.position);
		// The participant list is private, so reflection reads mParticipants to confirm that
		// AddParticipant stored the display exactly once.
		var listed = (List<JETextDisplay>)typeof(JETextManager).GetField("mParticipants", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat);
		Assert.Equal(new[] { display }, listed);

		JETextDisplay local = Make<JETextDisplay>("Local");
		local.useFollowTarget = false;
		local.prefab = prefab;
		local.textWorldLocation = head;
		Assert.Same(head.transform, local.hudText.transform.parent);

		Object.Destroy(root.gameObject);
		Frames(1);
		JETextDisplay lost = Make<JETextDisplay>("Lost");
		lost.prefab = prefab;
		lost.textWorldLocation = head;
		// Console.Error is swapped for a StringWriter only around the read, and restored in
		// finally so that a failing assert does not leave it redirected.
		var err = new StringWriter();
		TextWriter old = System.Console.Error;
		System.Console.SetError(err);
		try { Assert.Null(lost.hudText); } finally { System.Console.SetError(old); }
		Frames(1);
		Assert.Contains("No HUDRoot", err.ToString());
		Assert.False(lost);
	}

	/// <summary>
	/// With tweenFactor 0.5, the first frame leaves the group inactive and its tweens disabled,
	/// with Slow sampled to value 0.5. AddTime(0.3) activates the group. Each UpdateTweens then
	/// moves Fast (duration 0.5) twice as far as Slow: 0.75 and 1, then 1 and 1 at the upper clamp.
	/// A negative AddTime reverses direction, giving 0.75 and 0.5, then 0.25 and 0 at the lower
	/// clamp. SetAlphaTo writes the same target value into every child TweenAlpha.
	/// </summary>
	[Fact]
	public void GroupTweenControlSamplesStepsForwardAndBackAndSetsAlphaTarget()
	{
		JEUIGroupTweenControl group = Make<JEUIGroupTweenControl>("Group");
		group.tweenFactor = 0.5f;
		TweenAlpha slow = Make<TweenAlpha>("Slow", group.transform);
		slow.from = 0;
		slow.to = 1;
		TweenAlpha fast = Make<TweenAlpha>("Fast", group.transform);
		fast.duration = 0.5f;
		Frames(1, 0.25f);
		Assert.False(group.gameObject.activeSelf);
		Assert.False(slow.enabled);
		Assert.Equal(0.5f, slow.value);

		group.AddTime(0.3f);
		Assert.True(group.gameObject.activeSelf);
		group.UpdateTweens();
		Assert.Equal(new[] { 0.75f, 1f }, new[] { slow.tweenFactor, fast.tweenFactor });
		group.UpdateTweens();
		Assert.Equal(new[] { 1f, 1f }, new[] { slow.tweenFactor, fast.tweenFactor });
		group.AddTime(-0.1f);
		group.UpdateTweens();
		Assert.Equal(new[] { 0.75f, 0.5f }, new[] { slow.tweenFactor, fast.tweenFactor });
		Assert.Equal(0.75f, slow.value);
		group.UpdateTweens();
		group.UpdateTweens();
		Assert.Equal(new[] { 0.25f, 0f }, new[] { slow.tweenFactor, fast.tweenFactor });
		group.SetAlphaTo(0.2f);
		Assert.Equal(new[] { 0.2f, 0.2f }, new[] { slow.to, fast.to });
	}

	/// <summary>
	/// The object sits on layer 5, and only the UI camera's culling mask includes bit 1 &lt;&lt; 5,
	/// so activation assigns that camera to the anchor.
	/// </summary>
	[Fact]
	public void AnchorGetsTheCameraForItsLayer()
	{
		Camera game = Make<Camera>("Game");
		game.cullingMask = 1;
		Camera ui = Make<Camera>("UI");
		ui.cullingMask = 1 << 5;
		JEUIAnchorForceCameraByName force = Off<JEUIAnchorForceCameraByName>("Anchor");
		force.gameObject.layer = 5;
		force.gameObject.SetActive(true);
		Assert.Same(ui, force.GetComponent<UIAnchor>().uiCamera);
	}

	/// <summary>
	/// The first RunBeforeLevelSwitch flushes any changes left by earlier tests. Without
	/// runBeforeLevelLoad, the replacement is applied on activation; with it, the pair waits until
	/// a game loader is enabled. After a flush, a second RunBeforeLevelSwitch leaves
	/// menu.replacement null, so applied changes are not kept.
	/// JESniperAdditiveGameLoading.gameIsActive follows its loader's enabled state.
	/// </summary>
	[Fact]
	public void AtlasReplacementsSetNowOrOnceBeforeLevelSwitchAndMaterialSwapped()
	{
		JEAtlasSwitcher.RunBeforeLevelSwitch();
		UIAtlas sd = Make<UIAtlas>("SD"), hd = Make<UIAtlas>("HD"), menu = Make<UIAtlas>("Menu"), menuHd = Make<UIAtlas>("MenuHD");
		JEAtlasSwitcher now = Off<JEAtlasSwitcher>("Now");
		now.atlasChanges = new[] { new JEAtlasSwitcher.AtlasRef { CurrentAtlas = sd, ReplacementAtlas = hd } };
		now.gameObject.SetActive(true);
		Assert.Same(hd, sd.replacement);

		JEAtlasSwitcher later = Off<JEAtlasSwitcher>("Later");
		later.runBeforeLevelLoad = true;
		later.atlasChanges = new[] { new JEAtlasSwitcher.AtlasRef { CurrentAtlas = menu, ReplacementAtlas = menuHd } };
		later.gameObject.SetActive(true);
		Assert.Null(menu.replacement);
		JESniperAdditiveGameLoading game = Off<JESniperAdditiveGameLoading>("Game Loader");
		game.sceneNameToLoad = "Level1";
		game.gameObject.SetActive(true);
		Assert.Same(menuHd, menu.replacement);
		Assert.True(JESniperAdditiveGameLoading.gameIsActive);
		menu.replacement = null;
		JEAtlasSwitcher.RunBeforeLevelSwitch();
		Assert.Null(menu.replacement);
		game.enabled = false;
		Assert.False(JESniperAdditiveGameLoading.gameIsActive);

		JEUIAtlasMaterialSwap swap = Off<JEUIAtlasMaterialSwap>("Swap");
		swap.atlas = Make<UIAtlas>("Atlas");
		swap.swapMaterial = new Material((Shader)null);
		swap.gameObject.SetActive(true);
		Assert.Same(swap.swapMaterial, swap.atlas.spriteMaterial);
	}

	/// <summary>
	/// Blockers are listed under their uiAffector type while enabled, and a default blocker lands
	/// under NormalUIBlockers. The list returned by GetBlockers is live: the same reference stops
	/// containing a once it is disabled.
	/// </summary>
	[Fact]
	public void EnabledBlockersAreListedUnderTheirTypeUntilDisabled()
	{
		JEUIBlockers a = Make<JEUIBlockers>("A");
		JEUIBlockers b = Off<JEUIBlockers>("B");
		b.uiAffector = JEUIBlockers.SphereDict.None;
		b.gameObject.SetActive(true);
		List<JEUIBlockers> normal = JEUIBlockers.GetBlockers(JEUIBlockers.SphereDict.NormalUIBlockers);
		Assert.Contains(a, normal);
		Assert.DoesNotContain(b, normal);
		Assert.Contains(b, JEUIBlockers.GetBlockers(JEUIBlockers.SphereDict.None));
		a.enabled = false;
		Assert.DoesNotContain(a, normal);
	}

	/// <summary>
	/// JECameraManager publishes its cameras as statics when activated. A JESwitchCamera on an
	/// object with a Camera makes that camera activeGameCamera while enabled; disabling it, or
	/// enabling a switcher with no camera, returns activeGameCamera to main. UIViewport turns its
	/// two marker positions into the rect of its own Camera; the expected orthographic size of 1
	/// equals fullSize 2 times the expected height of 0.5.
	/// </summary>
	[Fact]
	public void CamerasServedSwitchedAndViewportFollowsMarkers()
	{
		Camera main = Make<Camera>("Main");
		main.gameObject.tag = "MainCamera";
		main.orthographic = true;
		Camera ui = Make<Camera>("UI");
		JECameraManager manager = Off<JECameraManager>("Cameras");
		manager.gameCamera = main;
		manager.uiCamera = ui;
		manager.gameObject.SetActive(true);
		Assert.Same(main, JECameraManager.GameCamera);
		Assert.Same(ui, JECameraManager.UICamera);

		GameObject scope = new GameObject("Scope");
		scope.SetActive(false);
		Camera zoom = scope.AddComponent<Camera>();
		JESwitchCamera sw = scope.AddComponent<JESwitchCamera>();
		scope.SetActive(true);
		Assert.Same(zoom, JESwitchCamera.activeGameCamera);
		sw.enabled = false;
		Assert.Same(main, JESwitchCamera.activeGameCamera);
		JESwitchCamera.activeGameCamera = zoom;
		Make<JESwitchCamera>("No Camera");
		Assert.Same(main, JESwitchCamera.activeGameCamera);

		UIViewport viewport = Make<UIViewport>("Viewport");
		viewport.topLeft = new GameObject("TL").transform;
		viewport.topLeft.position = new Vector3(-5, 10 / 3f, 0);
		viewport.bottomRight = new GameObject("BR").transform;
		viewport.bottomRight.position = new Vector3(-5 / 3f, -5 / 3f, 0);
		viewport.fullSize = 2;
		Frames(1);
		Camera cam = viewport.GetComponent<Camera>();
		Near(0.125f, cam.rect.x);
		Near(1 / 3f, cam.rect.y);
		Near(0.25f, cam.rect.width);
		Near(0.5f, cam.rect.height);
		Near(1f, cam.orthographicSize);
	}

	/// <summary>
	/// The additive loader shows its loading screen on activation, starts one async load and
	/// mirrors that load's progress on the slider. OptionsMenu draws a title and a numbered button
	/// per level, and the dot's OnGUI leaves GUI.color unchanged. A GUI click at (30,75) loads
	/// Forest, recorded after the earlier Talents load.
	/// </summary>
	[Fact]
	public void LevelsMenuLoadsClickedLevelAdditiveLoadShowsScreenAndDotKeepsGuiColour()
	{
		// Host.levels supplies the scene names the options menu lists.
		Host.levels.AddRange(new[] { "Menu", "Forest", "Desert" });
		JEAdditiveLoading loader = Off<JEAdditiveLoading>("Loader");
		loader.sceneNameToLoad = "Talents";
		loader.loadingScreen = new GameObject("Loading");
		loader.loadingScreen.SetActive(false);
		loader.loadingSlider = Make<UISlider>("Bar");
		loader.gameObject.SetActive(true);
		Assert.True(loader.loadingScreen.activeSelf);
		Assert.Single(Host.asyncLoads);
		Assert.Equal(Host.asyncLoads[0].progress, loader.loadingSlider.value);

		Make<OptionsMenu>("Options");
		JECrashFixerOnGUI dot = Make<JECrashFixerOnGUI>("Dot");
		Frames(1);
		Assert.Equal(new[] { "Level Loading Menu", "Level 1", "Level 2", "Level 3", "." }, Host.guiLog);
		GUI.color = Color.red;
		dot.gameObject.SendMessage("OnGUI");
		Assert.Equal(Color.red, GUI.color);

		Host.guiClick = new Vector2(30, 75);
		Frames(1);
		Assert.Equal(new[] { "Talents", "Forest" }, Host.loadedLevels);
	}
}
