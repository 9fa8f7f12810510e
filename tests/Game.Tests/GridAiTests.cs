/*
 * Exercises grid, selection, patrol, movement, turret and placement behaviour by building small
 * scenes of GameObjects, stepping them one frame at a time through Host.Frame, and asserting on
 * positions, rotations and grid state. Input is simulated by writing Host.mousePosition, the
 * button state and Host.guiClick before a frame, with world points turned into screen points by a
 * camera looking straight down. Prefab templates sit under an inactive parent, so only their
 * clones run Awake, which lets Probe count instantiations. Static state such as GUIManager.Active,
 * JEEnginePause.SystemPaused and Random.seed is set by each test that depends on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GridAiTests : Scene
{
	/// <summary>
	/// Each Probe adds its GameObject when Awake runs, and Awake is only sent once the object is
	/// active in the hierarchy, so a Probe on an inactive template never adds itself and the list
	/// grows by one per active clone. The list is static, so a test that reads it must clear it
	/// first.
	/// </summary>
	class Probe : MonoBehaviour
	{
		public static List<GameObject> made = new List<GameObject>();
		void Awake() { made.Add(gameObject); }
	}

	/// <summary>
	/// Counts every GoToPosition call before passing it on, so a test can see how often a
	/// controller issues movement orders.
	/// </summary>
	class CountingHuman : HumanBase
	{
		public int orders;
		public override void GoToPosition(Vector3 position) { orders++; base.GoToPosition(position); }
	}

	/// <summary>
	/// Puts the camera 20 units above (10, 0, 10); Euler(90, 0, 0) turns forward (0, 0, 1) into (0,
	/// -1, 0), so it looks straight down with +x to the right and +z up on screen, and (10, 0, 10)
	/// lands at the screen centre.
	/// </summary>
	static Camera TopCamera()
	{
		Make<GridManager>("Grid");
		// The static GUI flag is cleared so that a value left by an earlier test does not carry
		// into this one.
		GUIManager.Active = false;
		Camera cam = Put<Camera>("Camera", new Vector3(10, 20, 10));
		cam.gameObject.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		return cam;
	}

	/// <summary>
	/// The template's components get no Awake while its Prefabs parent is inactive, but Instantiate
	/// makes an active root copy whose components do.
	/// </summary>
	static GameObject Prefab(string name)
	{
		Transform prefab = At(name, Vector3.zero);
		prefab.parent = At("Prefabs", Vector3.zero);
		prefab.parent.gameObject.SetActive(false);
		return prefab.gameObject;
	}

	/// <summary>
	/// Creates an empty GameObject at a world position, turned by yaw degrees about the vertical
	/// axis.
	/// </summary>
	static Transform At(string name, Vector3 position, float yaw = 0)
	{
		Transform t = new GameObject(name).transform;
		t.position = position;
		t.rotation = Quaternion.Euler(0, yaw, 0);
		return t;
	}

	static T Put<T>(string name, Vector3 position) where T : Component => At(name, position).gameObject.AddComponent<T>();

	/// <summary>
	/// A 0.01 tolerance absorbs the float drift that stepped movement leaves behind.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

	/// <summary>
	/// The button is down for exactly one frame and released afterwards, so the next Host.Frame
	/// sees it up; the camera's projection makes the click land on the given world point.
	/// </summary>
	static void Click(Camera cam, Vector3 world)
	{
		Host.mousePosition = cam.WorldToScreenPoint(world);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
	}

	/// <summary>
	/// GUI coordinates count y from the top of the screen and mouse coordinates from the bottom, so
	/// the same point is given as y to guiClick and as Screen.height - y to mousePosition.
	/// </summary>
	static void GuiClick(float x, float y)
	{
		Host.mousePosition = new Vector3(x, Screen.height - y, 0);
		Host.guiClick = new Vector2(x, y);
		Host.Frame();
	}

	[Fact]
	public void BuildMenuShowsTilesPlacesRotatedCancelsAndTracksThePointer()
	{
		Camera cam = TopCamera();
		ObjectPlacer placer = Make<ObjectPlacer>("Builder");
		placer.names = new[] { "Wall", "Tower" };
		placer.prefabs = new[] { Prefab("Wall"), Prefab("Tower") };
		placer.gameObject.AddComponent<BuildMenu>();
		Host.Frame();
		// Toggles the tile display on; the same spot toggles it off near the end of the test.
		GuiClick(40, 550);
		Assert.True(GridManager.TileSelector.tilesActive);
		// Choosing a menu entry starts placing and marks the pointer as being over the GUI.
		GuiClick(120, 580);
		Assert.True(placer.IsPlacing && GUIManager.Active);
		// This is the only input between choosing and placing, and the placed object is later
		// expected at a yaw of 90 degrees.
		GuiClick(190, 580);
		// One frame with the pointer over the grid and no button down must clear GUIManager.Active
		// before the placing click.
		Host.mousePosition = cam.WorldToScreenPoint(new Vector3(12, 0, 10));
		Host.Frame();
		Assert.False(GUIManager.Active);
		Click(cam, new Vector3(12, 0, 10));
		Assert.False(placer.IsPlacing);
		GridSquare square;
		// The placed object is read back from the square at (12, 0, 10), two units right of the
		// screen centre.
		GridManager.GetSquare(new Vector3(12, 0, 10), out square);
		Assert.Equal(90f, square.occupants[0].transform.eulerAngles.y, 2);

		// A second entry starts placing again, and the click at (260, 580) cancels it without
		// placing anything.
		GuiClick(50, 580);
		Assert.True(placer.IsPlacing);
		GuiClick(260, 580);
		Assert.False(placer.IsPlacing);
		GuiClick(40, 550);
		Assert.False(GridManager.TileSelector.tilesActive || GUIManager.Active);
		// Hovering alone, with no guiClick, must set GUIManager.Active again.
		Host.mousePosition = new Vector3(40, 50, 0);
		Host.Frame();
		Assert.True(GUIManager.Active);
	}

	[Fact]
	public void SelectedUnitHighlightsWalksToGroundAndUsesABuildingsPOI()
	{
		Camera cam = TopCamera();
		// Selecting the unit is later expected to switch its material to this Highlight shader,
		// and deselecting to restore Diffuse.
		Make<ObjectPlacer>("Selector").gameObject.AddComponent<ObjectSelector>().hightlightShader = Shader.Find("Highlight");
		WalkBase unit = Put<WalkBase>("Unit", new Vector3(10, 0, 10));
		// The collider, radius 0.5 by default, is what the click's raycast hits at the screen
		// centre.
		unit.gameObject.AddComponent<SphereCollider>();
		unit.gameObject.AddComponent<Animation>();
		Renderer look = unit.gameObject.AddComponent<MeshRenderer>();
		look.sharedMaterial = new Material(Shader.Find("Diffuse"));
		unit.interactsWithPOITypes = new[] { Globals.POIType.House };
		// This attack location at (11, 0, 10) is expected as the first entry of selectedTiles once
		// the unit is selected.
		unit.attackLocations.Add(new ActionBase.AttackLocation(unit, new Vector3(11, 0, 10)));

		BuildingActions house = Make<BuildingActions>("House");
		house.onClicked = Reaction("HouseMenu");
		house.attackLocations.Add(new ActionBase.AttackLocation(house, new Vector3(17, 0, 10)));
		// The child body carries the collider that clicks hit, and its actionHolder and
		// healthHolder lead back to the house.
		ReferenceBase body = Make<ReferenceBase>("HouseBody", house.transform);
		body.transform.position = new Vector3(16, 0, 10);
		body.actionHolder = body.healthHolder = house.gameObject;
		body.gameObject.AddComponent<SphereCollider>();
		body.gameObject.AddComponent<MeshRenderer>().sharedMaterial = look.sharedMaterial;
		// The unit may use this site because its interactsWithPOITypes holds House; door rotations
		// are later compared against enterDoor and exitDoor.
		POIConstructionSite site = new POIConstructionSite(house, new Vector3(14, 0, 10), Globals.POIType.House);
		site.ReferencePosition = new Vector3(15, 0, 10);
		Transform door = At("Door", Vector3.zero);
		site.Entrance = door.gameObject;
		site.enterClip = new AnimationClip { name = "enter" };
		site.closedDoor = At("Closed", Vector3.zero);
		site.enterDoor = At("In", Vector3.zero, 90);
		site.exitDoor = At("Out", Vector3.zero, -90);
		site.openingSpeed = 10;
		house.poiLocations.Add(site);
		Host.Frame();

		Click(cam, unit.transform.position);
		Assert.Equal("Highlight", look.material.shader.name);
		// Hovering (10, 0, 14) appends that point after the attack location in the selected tiles.
		Host.mousePosition = cam.WorldToScreenPoint(new Vector3(10, 0, 14));
		Host.Frame();
		Assert.Equal(new List<Vector3> { new Vector3(11, 0, 10), new Vector3(10, 0, 14) }, GridManager.TileSelector.selectedTiles);
		Click(cam, new Vector3(10, 0, 14));
		Frames(45, 0.05f);
		Assert.True(Near(unit.transform.position, new Vector3(10, 0, 14)));

		// Clicking the house body sends the still selected unit to use the site.
		Click(cam, new Vector3(16, 0, 10));
		bool used = false, opened = false;
		// used and opened are collected over all 200 steps of 0.05 because each holds only during
		// part of the visit; at the end the site must be free again, with the unit at its position
		// and the door turned toward exitDoor.
		for (int i = 0; i < 200; i++) {
			Host.Frame(0.05f);
			used |= site.User == unit.gameObject;
			opened |= Globals.RotationDifference(door.rotation, site.enterDoor.rotation) < 15;
		}
		Assert.True(used && opened && site.User == null && Near(unit.transform.position, site.Position));
		Assert.True(Globals.RotationDifference(door.rotation, site.exitDoor.rotation) < 15);

		// A second click on the selected unit deselects it and restores the Diffuse shader.
		Click(cam, unit.transform.position);
		Assert.Equal("Diffuse", look.material.shader.name);
		// 16.2 lies inside the body's 0.5 radius around 16, so with no unit selected the click
		// shows the house's onClicked reaction.
		Click(cam, new Vector3(16.2f, 0, 10));
		Assert.True(house.onClicked.gameObject.activeSelf);
		Host.Frame();
		Assert.Empty(GridManager.TileSelector.selectedTiles);
	}

	[Fact]
	public void GridSquaresTrackOccupantsWallsHeightAndPassability()
	{
		Make<GridManager>("Grid");
		GridSquare a, b, c;
		// (4.2, 0, 4) and later (3.9, 0, 4.1) both fall in square 4,4, as the event strings show,
		// so positions round to the nearest whole square.
		GridManager.GetSquare(new Vector3(3, 0, 4), out a);
		GridManager.GetSquare(new Vector3(4.2f, 0, 4), out b);
		GridManager.TryGetSquare(new Vector2(3, 5), out c);
		var events = new List<string>();
		a.OnModified = b.OnModified = (g, o, change) => events.Add(g.X + "," + g.Y + " " + change);
		GameObject bot = new GameObject("Bot");
		GridManager.Singleton.AddGameObjectToLocation(new Vector3(3, 0, 4), bot);
		// Moving the bot from square 3,4 to 4,4 removes it from the old square before adding it to
		// the new one, giving three events in that order.
		GridManager.Singleton.AddGameObjectToLocation(new Vector3(3.9f, 0, 4.1f), bot);
		Assert.Equal(new[] { "3,4 Added", "3,4 Removed", "4,4 Added" }, events);
		Assert.True(GridManager.IsLocationOccupied(new Vector3(4, 0, 4)) && !a.IsOccupied);

		GameObject wall = new GameObject("Wall");
		// The wall between a and b blocks passage both ways but leaves a's link to c open.
		Assert.True(a.PlaceWall(b, wall));
		Assert.True(b.HasWallTo(a) && !a.LinkPassable(b) && !b.LinkPassable(a) && a.LinkPassable(c));
		b.RemoveWall(wall);
		Assert.True(!a.HasSquareWall && !b.HasSquareWall && a.LinkPassable(b));
		c.Destructable = true;
		Assert.False(c.LinkPassable(a));

		bool blocked = false;
		a.OnBlocked = (g, isBlocked) => blocked = isBlocked;
		a.IsWall = true;
		Assert.True(blocked && !a.IsWalkable());
		// The height is expected to be 1.5 although 0.5 was added after it, so the taller blocker
		// wins rather than the last one added.
		a.blockedLocations.Add(new ActionBase.BlockedLocation { Height = 1.5f });
		a.blockedLocations.Add(new ActionBase.BlockedLocation { Height = 0.5f });
		Assert.Equal(1.5f, a.Height);
	}

	[Fact]
	public void PatrolPathsBuildNodesOfferFreeSquaresAndReverseOrRestart()
	{
		Vector3[] at = { new Vector3(10, 0, 10), new Vector3(14, 0, 10), new Vector3(14, 0, 14) };
		var objects = new GameObject[3];
		// Each behaviour runs in a fresh scene after Host.Reset; objects keeps the last run's
		// nodes, which the checks after the loop use.
		foreach (var behaviour in new[] { FollowSearchPath.Behaviour.Circle, FollowSearchPath.Behaviour.Patrol }) {
			Host.Reset();
			Make<GridManager>("Grid");
			for (int i = 0; i < 3; i++) objects[i] = At("Node" + i, at[i]).gameObject;
			// Only node 0 gets a SearchPathNode here; the assertion below expects the path to have
			// added one to node 1.
			objects[0].AddComponent<SearchPathNode>();
			SearchPath search = Make<SearchPath>("Path");
			search.pathObjects = objects;
			search.behaviour = behaviour;
			WalkBase walker = Put<WalkBase>("Walker", at[0]);
			walker.speed = 10;
			walker.searchPath = search;
			var visits = new List<int>();
			for (int f = 0; f < 200 && visits.Count < 7; f++) {
				Host.Frame(0.05f);
				// A visit counts when the walker stands on a node other than the last one
				// recorded, so a pause on a node is counted once.
				int near = System.Array.IndexOf(at, walker.transform.position);
				if (near >= 0 && (visits.Count == 0 || visits[visits.Count - 1] != near)) visits.Add(near);
			}
			Assert.Equal(objects[1].GetComponent<SearchPathNode>(), search.path.pathPositions[1]);
			// Patrol walks back along the nodes, 0 1 2 1 0, while Circle jumps from the last node
			// to the first, 0 1 2 0.
			Assert.Equal(behaviour == FollowSearchPath.Behaviour.Patrol ? new[] { 0, 1, 2, 1, 0, 1, 2 } : new[] { 0, 1, 2, 0, 1, 2, 0 }, visits);
		}
		SearchPathNode node = objects[1].GetComponent<SearchPathNode>();
		Assert.Equal(at[1], node.GetBestFreeLocation());
		// With node 1's square occupied, the best free location moves to a neighbouring square one
		// unit away, squared distance 1.
		GridManager.Singleton.AddGameObjectToLocation(at[1], new GameObject("Blocker"));
		Assert.Equal(1f, (node.GetBestFreeLocation() - at[1]).sqrMagnitude);
	}

	[Fact]
	public void ZombieTurnsToItsTargetAndRunsAtTenUnitsPerSecond()
	{
		FSMZombie zombie = Make<FSMZombie>("Zombie");
		Rigidbody body = zombie.gameObject.AddComponent<Rigidbody>();
		zombie.zombie = At("Player", new Vector3(10, 3, 0)).gameObject;
		Host.Frame();
		// Velocity points straight at the target, height included: (10, 3, 0) normalised and
		// scaled by 10 is about (9.58, 2.87, 0).
		Assert.Equal(new Vector3(10, 3, 0).normalized * 10, body.velocity);
		// After one frame the yaw has only begun to turn toward the target's 90 degrees.
		Assert.InRange(zombie.transform.eulerAngles.y, 1f, 10f);
		Frames(100);
		Assert.Equal(90f, zombie.transform.eulerAngles.y, 0);
		// Pitch stays zero although the target stands 3 units higher.
		Assert.Equal(0f, zombie.transform.eulerAngles.x);
	}

	[Fact]
	public void FlyerHoversInItsBandDropsLowerWhileAttackingPitchesAndStopsWhenPaused()
	{
		JEEnginePause.SystemPaused = false;
		// A fixed seed keeps the flyer's random choices the same on every run.
		Random.seed = 1;
		// A sphere of radius 1000 centred at y = -995 gives ground whose top lies at y = 5.
		Put<SphereCollider>("Ground", new Vector3(0, -995, 0)).radius = 1000;
		FlyingEnemyMovements flyer = Put<FlyingEnemyMovements>("Flyer", new Vector3(0, 9, 0));
		flyer.timeBetweenUpdates = 0.5f;
		AttackBase attack = flyer.gameObject.AddComponent<AttackBase>();
		attack.attackRange = 100;
		float low = 99, high = 0, lastY = 9;
		// Frames 0 to 499 fly without a target and 500 to 999 with one; only the second half of
		// each block, where i % 500 >= 250, feeds low and high, so the flyer has time to settle.
		for (int i = 0; i < 1000; i++) {
			if (i == 500) {
				// Without a target the desired height stays between 5.49 and 15 and rises above
				// 6.8 at some point.
				Assert.True(low > 5.49f && high <= 15 && high > 6.8f);
				low = 99; high = 0;
				attack.target = new GameObject("Prey");
			}
			Host.Frame();
			// The expected pitch is the vertical step times 600, clamped to ±90: a rise of 0.01 in
			// one frame gives Euler(-6, 0, 0), nose up.
			float y = flyer.transform.position.y, pitch = Mathf.Clamp((y - lastY) * 600, -90, 90);
			Assert.Equal(0f, Quaternion.Angle(flyer.transform.rotation, Quaternion.Euler(-pitch, 0, 0)), 1);
			lastY = y;
			if (i % 500 < 250) continue;
			low = Mathf.Min(low, flyer.desiredPosition.y);
			high = Mathf.Max(high, flyer.desiredPosition.y);
		}
		// While attacking, the band drops to at most 6.81.
		Assert.True(low > 5.49f && high <= 6.81f);
		Assert.InRange(flyer.transform.position.y, 5f, 7.3f);

		// Twenty paused frames must leave the position exactly unchanged.
		JEEnginePause.SystemPaused = true;
		Vector3 held = flyer.transform.position;
		Frames(20);
		JEEnginePause.SystemPaused = false;
		Assert.Equal(held, flyer.transform.position);
	}

	[Fact]
	public void JoystickSendsTheCharacterAlongTheStickAtMostEveryTenthSecondAndTheCameraFollows()
	{
		UIJoystick stick = Make<UIJoystick>("Stick");
		CountingHuman human = Put<CountingHuman>("Hero", new Vector3(10, 0, 10));
		JECharacterJoystickControl control = Make<JECharacterJoystickControl>("Control");
		control.touchController = stick;
		control.characterActionController = human;
		control.followCamera = Make<Camera>("FollowCamera");
		Transform cam = control.followCamera.transform;
		cam.position = new Vector3(10, 10, 0);
		// Yaw 90 makes the camera's horizontal forward +x, so pushing the stick up should move the
		// hero along +x with z unchanged.
		cam.rotation = Quaternion.Euler(45, 90, 0);
		Host.Frame();

		// A touch dragged 4 upward is held for 50 frames and then released.
		UICamera.currentTouch = new UICamera.MouseOrTouch { delta = new Vector2(0, 4) };
		stick.gameObject.SendMessage("OnPress", true);
		Frames(50);
		stick.gameObject.SendMessage("OnPress", false);
		Assert.InRange(human.orders, 8, 10);
		Assert.True(human.transform.position.x > 11.8f && human.transform.position.z == 10);
		Assert.True(cam.position.x > 10.5f);
		int orders = human.orders;
		// After release no further orders are issued, and the follow camera settles 10 above and
		// 10 behind the hero along z.
		Frames(400);
		Assert.Equal(orders, human.orders);
		Assert.True(Vector3.Distance(cam.position, human.transform.position + new Vector3(0, 10, -10)) < 0.1f);
	}

	[Fact]
	public void TurretTurnsFiresAfterHalfAReloadAndItsMissileTracksExplodesOnTheTargetAndVanishesAtRange()
	{
		// Index 0 will be the first missile clone, 1 its explosion and 2 the next missile.
		Probe.made.Clear();
		GameObject missilePrefab = Prefab("Missile");
		// The explosion template also gets a Probe, so its clone is counted too.
		missilePrefab.AddComponent<Probe>();
		(missilePrefab.AddComponent<Missile>().explosion = Prefab("Explosion")).AddComponent<Probe>();
		MissileTurret turret = Make<MissileTurret>("Turret");
		AudioSource sound = turret.gameObject.AddComponent<AudioSource>();
		turret.missile = missilePrefab;
		turret.pivot_Pan = At("Pan", Vector3.zero);
		turret.pivot_Tilt = At("Tilt", Vector3.zero);
		Transform muzzle = At("Muzzle", new Vector3(0, 1, 0));
		turret.muzzlePositions = new[] { muzzle };
		SphereCollider enemy = Put<SphereCollider>("Enemy", new Vector3(5, 0, 5));
		enemy.gameObject.tag = "Enemy";
		Host.Frame();

		float entered = Time.time;
		// The enemy at (5, 0, 5) lies at yaw 45 from the turret; firing is expected 0.55 to 0.57 s
		// after it enters, with the pan turned only part way, 10 to 45 degrees.
		turret.gameObject.SendMessage("OnTriggerEnter", enemy);
		while (Probe.made.Count == 0) Host.Frame();
		Assert.True(Time.time - entered >= 0.55f && Time.time - entered < 0.57f && sound.isPlaying);
		Assert.InRange(turret.pivot_Pan.eulerAngles.y, 10, 45);
		Transform missile = Probe.made[0].transform;
		Frames(10);
		// Ten frames after launch the missile is about 2 units out from the muzzle.
		Assert.InRange(Vector3.Distance(missile.position, muzzle.position), 1.9f, 2.1f);
		// Moving the enemy to the other side checks that the missile steers after it.
		enemy.transform.position = new Vector3(-5, 0, 5);
		Frames(40);
		Assert.True(missile.position.x < 0 && Vector3.Distance(missile.position, enemy.transform.position) < 1);
		Vector3 hitAt = missile.position;
		missile.gameObject.SendMessage("OnTriggerEnter", enemy);
		Host.Frame();
		// A destroyed object compares equal to null through Object's == operator, and the
		// explosion clone appears exactly where the missile hit.
		Assert.True(missile == null);
		Assert.Equal(hitAt, Probe.made[1].transform.position);

		// Range is set on the template, so the next clone copies it; that missile must vanish
		// between 14 and 16 frames without hitting anything, so no explosion is made.
		missilePrefab.GetComponent<Missile>().range = 3;
		while (Probe.made.Count < 3) Host.Frame();
		missile = Probe.made[2].transform;
		Frames(14);
		Assert.True(missile != null);
		Frames(2);
		Assert.True(missile == null && enemy != null);
		Assert.Equal(3, Probe.made.Count);
	}

	[Fact]
	public void PlacementMarkersGivePositionsThatFollowTheirParentAndAWrongCountThrows()
	{
		PlacementByObjects ship = Make<PlacementByObjects>("Ship");
		for (int i = 0; i < 4; i++) {
			// Corners sit at (i % 2, 0, i / 2), so corner 3 is at (1, 0, 1), and parenting keeps
			// them where they are.
			ship.positions[i] = At("Corner" + i, new Vector3(i % 2, 0, i / 2)).gameObject;
			ship.positions[i].transform.parent = ship.transform;
		}
		Host.Frame();
		ship.transform.position = new Vector3(10, 2, 0);
		// Moving the ship to (10, 2, 0) puts corner 3 at (11, 2, 1), so GetPositions gives world
		// positions that follow the parent.
		Assert.Equal(new Vector3(11, 2, 1), ship.GetPositions()[3]);

		// Three markers instead of four make the next frame throw a UnityException.
		Make<PlacementByObjects>("Bad").positions = new GameObject[3];
		Assert.Throws<UnityException>(() => Host.Frame());
	}
}
