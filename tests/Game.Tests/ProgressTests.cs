/*
 * Tests for saved progress: tags and notifications, drag-and-drop tag slots, once-only triggers,
 * level star awards, research unlocks, offer requests, a time challenge and two lookup registries.
 * Each test fills a component's fields while its object is off, then activates it and asserts
 * which reaction objects became active. The constructor and Dispose give every test an empty prefs
 * path. Persistence is checked by calling PlayerPrefs.Save and then Host.Reset, and reading the
 * values back with newly made components.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.System.Level;
using Assets.Scripts.System.Security;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Progress and saved state: saved values go through PlayerPrefs' file.
public class ProgressTests : Scene, IDisposable
{
	/// <summary>
	/// GetTempFileName creates the file, so it is deleted at once and the test starts with no saved
	/// values. The two static flags are cleared because static fields keep their values from one
	/// test to the next.
	/// </summary>
	public ProgressTests()
	{
		Host.prefsPath = Path.GetTempFileName();
		File.Delete(Host.prefsPath);
		JESniperAdditiveGameLoading.gameIsActive = false;
		JEEnginePause.SystemPaused = false;
	}

	/// <summary>
	/// Removes the saved-values file and clears the path and game flag, so the next test cannot
	/// read this test's progress.
	/// </summary>
	public void Dispose()
	{
		File.Delete(Host.prefsPath);
		Host.prefsPath = null;
		JESniperAdditiveGameLoading.gameIsActive = false;
	}

	/// <summary>
	/// A reaction counts as fired when its own object is active, whatever its parents' state.
	/// </summary>
	static bool On(Component c) => c.gameObject.activeSelf;

	/// <summary>
	/// SetActive(true) does nothing on an object that is already active, so the object is turned
	/// off first. That makes the component run its enable logic again, which is how the tests
	/// re-read state after a change.
	/// </summary>
	static void Enable(Component c)
	{
		c.gameObject.SetActive(false);
		c.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets simple.idx so this tag matches any other reference that uses the same index, such as
	/// reader.tag.idx or a new JETagSimple.
	/// </summary>
	static JETag Tag(int idx)
	{
		JETag tag = Make<JETag>("Tag" + idx);
		tag.simple.idx = idx;
		return tag;
	}

	[Fact]
	public void Tags_WrittenTagAndNotificationAreReadBackWithTheirObjects()
	{
		// With nothing written yet, index 7 reads as not set: only onNotSet fires and the set
		// object stays off.
		JETagReader unset = Off<JETagReader>("UnsetReader");
		unset.tag.idx = 7;
		unset.onSet = Reaction("UnsetSet");
		unset.onNotSet = Reaction("UnsetNotSet");
		unset.set = new GameObject("UnsetObject");
		unset.gameObject.SetActive(true);
		Assert.True(On(unset.onNotSet) && !On(unset.onSet) && !unset.set.activeSelf);

		// The writer sets tag 7. updateIfChanged names tag 8, which the later assertion expects to
		// be set as well, and the nested notification writer targets tag 7.
		JETag tag = Tag(7), dependent = Tag(8);
		JETagWriter writer = Off<JETagWriter>("Writer");
		writer.tagObject = tag;
		writer.updateIfChanged = dependent;
		writer.writeNotificationOnChange = Off<JENotificationWriter>("OnChange");
		writer.writeNotificationOnChange.tagObject = tag;
		writer.gameObject.SetActive(true);

		JETagReader reader = Off<JETagReader>("Reader");
		reader.tag.idx = 7;
		OnTriggerInteraction set = reader.onSet = Reaction("Set"), notSet = reader.onNotSet = Reaction("NotSet");
		OnTriggerInteraction note = reader.onNotification = Reaction("Note"), noNote = reader.onNoNotification = Reaction("NoNote");
		reader.set = Reaction("SetObject").gameObject;
		reader.notified = Reaction("NotifiedObject").gameObject;
		reader.gameObject.SetActive(true);
		// A reader activated after the writer sees both the set value and the notification, and
		// turns on both of its linked objects.
		Assert.True(On(set) && On(note) && reader.set.activeSelf && reader.notified.activeSelf);
		Assert.False(On(notSet) || On(noNote));
		Assert.True(dependent.simple.IsSet);

		// Clearing only the notification leaves the set value alone. After the reader is
		// re-enabled, noNote fires and notified turns off, while set stays on.
		JENotificationWriter clear = Off<JENotificationWriter>("Clear");
		clear.tag.idx = 7;
		clear.notificationValue = false;
		clear.gameObject.SetActive(true);
		Enable(reader);
		Assert.True(On(noNote));
		Assert.False(reader.notified.activeSelf);
		Assert.True(reader.set.activeSelf);

		// A new reader after Save and Reset still sees tag 7 as set, so the value came back
		// through the prefs file.
		PlayerPrefs.Save();
		Host.Reset();
		JETagReader later = Off<JETagReader>("LaterReader");
		later.tag.idx = 7;
		later.onSet = Reaction("LaterSet");
		later.onNotSet = Reaction("LaterNotSet");
		later.gameObject.SetActive(true);
		Assert.True(On(later.onSet) && !On(later.onNotSet));
	}

	[Fact]
	public void TagSlots_TagGoesToTheFirstEmptySlotOrEveryEmptySlotAndFilledSlotsAreKept()
	{
		// Slot 0 is pre-filled with 5, and empty slots read as -1.
		JETag[] slots = { Tag(20), Tag(21), Tag(22), Tag(23) };
		JEDragAndDropTagSlot.WritePlaceTag(slots[0].simple, 5);
		// With writeOnlyOneSlot left at its initial value, only the first empty slot is written,
		// so 9 lands in slot 1.
		JEDragAndDropTagSlotWriter one = Off<JEDragAndDropTagSlotWriter>("One");
		one.slotsToWrite = slots;
		one.writeTag.idx = 9;
		one.gameObject.SetActive(true);
		Assert.Equal(new[] { 5, 9, -1, -1 }, slots.Select(s => JEDragAndDropTagSlot.ReadPlacedTag(s.simple)));

		JEDragAndDropTagSlotWriter every = Off<JEDragAndDropTagSlotWriter>("Every");
		every.slotsToWrite = slots;
		every.writeTag.idx = 3;
		// With writeOnlyOneSlot false, every remaining empty slot gets 3, and the slots holding 5
		// and 9 are kept.
		every.writeOnlyOneSlot = false;
		every.gameObject.SetActive(true);
		Assert.Equal(new[] { 5, 9, 3, 3 }, slots.Select(s => JEDragAndDropTagSlot.ReadPlacedTag(s.simple)));
	}

	[Fact]
	public void OnceOnly_OnFirstFiresTheFirstTimeThenOnOtherAlsoInALaterRun()
	{
		// Run 0 has no saved record, so onFirst fires. Run 1 follows Save and Reset and gets
		// onOther. Within each run, re-enabling after clearing first also gives onOther, so the
		// first activation already counts.
		for (int run = 0; run < 2; run++) {
			JELevelActivateOnce once = Off<JELevelActivateOnce>("IntroOnce");
			OnTriggerInteraction first = once.onFirst = Reaction("First"), other = once.onOther = Reaction("Other");
			once.gameObject.SetActive(true);
			Assert.Equal(run == 0, On(first));
			Assert.Equal(run == 1, On(other));
			first.ResetTrigger();
			Enable(once);
			Assert.True(On(other) && !On(first));
			PlayerPrefs.Save();
			Host.Reset();
		}

		// uniqueKeys is static, so it is emptied first. Two menus share the key "MenuOnce": after
		// one frame the first fires onFirst and the second fires onOther.
		JELevelActivateOnceMenu.uniqueKeys.Clear();
		JELevelActivateOnceMenu menuA = Make<JELevelActivateOnceMenu>("MenuOnce"), menuB = Make<JELevelActivateOnceMenu>("MenuOnce");
		menuA.onFirst = Reaction("First");
		menuB.onOther = Reaction("Other");
		Frames(1);
		Assert.True(On(menuA.onFirst) && On(menuB.onOther));

		// The display is registered before its trigger. The trigger's first activation fires the
		// display's onActivated, and a second activation of the same id does not.
		JEGUINewPrefabDisplay display = Off<JEGUINewPrefabDisplay>("NewDisplay");
		display.id = 1234;
		display.onActivated = Reaction("New");
		display.gameObject.SetActive(true);
		JEGUINewPrefabTrigger trigger = Off<JEGUINewPrefabTrigger>("NewTrigger");
		trigger.id = 1234;
		trigger.gameObject.SetActive(true);
		Assert.True(On(display.onActivated));
		display.onActivated.ResetTrigger();
		Enable(trigger);
		Assert.False(On(display.onActivated));
	}

	[Fact]
	public void LevelAwards_SavedStarsTriggerTheirEventsAndATagWithoutLevelLogsAnError()
	{
		// Star values run from -1 to 3. -1 is stored as not completed, and 0 to 3 as completed
		// with that star count. Level and tag names end in the star value, for example Level2 and
		// Tag2.
		GlobalStatistics.levelList = new GlobalStatistics.LevelList();
		for (int stars = -1; stars <= 3; stars++) {
			string name = "Level" + stars;
			GlobalStatistics.levelList.levels.Add(new JELevelData.JELevelRelationData { levelName = name, tagName = "Tag" + stars });
			JEDataAccess.SetBool("JELevelCompleted" + name, stars >= 0);
			JEDataAccess.SetInt("JELevelStars" + name, stars);
		}
		PlayerPrefs.Save();
		Host.Reset();

		// Concatenates the names of the fired reactions in array order. Tag2 gives "c12":
		// completed, plus the one-star and two-star reactions.
		Func<string, string> awards = tagName => {
			JELevelCompleteAwards a = Off<JELevelCompleteAwards>("Awards");
			a.levelTag.name = tagName;
			OnTriggerInteraction[] r = { a.onHasNotCompletedLevel = Reaction("n"), a.onHasCompletedLevel = Reaction("c"),
				a.onHasCompletedOneStar = Reaction("1"), a.onHasCompletedTwoStar = Reaction("2"), a.onHasCompletedThreeStar = Reaction("3") };
			a.gameObject.SetActive(true);
			return string.Concat(r.Where(On).Select(x => x.name));
		};
		Assert.Equal(new[] { "n", "c", "c1", "c12", "c123" }, new[] { "Tag-1", "Tag0", "Tag1", "Tag2", "Tag3" }.Select(awards));

		// The missing-tag message is read from Console.Error, so stderr is redirected. It is
		// restored in finally so that a failed assertion cannot leave it redirected.
		TextWriter stderr = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		// An unknown tag fires no reaction at all, not even onHasNotCompletedLevel.
		try { Assert.Equal("", awards("Nowhere")); }
		finally { Console.SetError(stderr); }
		Assert.Contains("No level found for tag Nowhere", log.ToString());
	}

	[Fact]
	public void Research_TriggersOnlyWhenResearchedAndNotBlocked_UpgradeMultipliesTurretsOnce()
	{
		// Research item 30 fires the trigger unless item 31 is also researched. activate holds a
		// null entry before a real object, and activation still reaches the object.
		JEResearchTrigger research = Off<JEResearchTrigger>("Research");
		research.researchTrigger.triggerResearchItem.idx = 30;
		research.researchTrigger.doNotExecuteIfAlsoResearched = new[] { new JETag.JETagSimple { idx = 31 } };
		OnTriggerInteraction researched = research.onResearched = Reaction("Researched");
		research.activate = new[] { null, new GameObject("Unlocked") };
		research.activate[1].SetActive(false);

		Turret turret = Off<Turret>("Turret");
		JETurretUpgrade upgrade = Off<JETurretUpgrade>("Upgrade");
		// The upgrade's single entry depends on the same item 30 and applies to this one turret.
		upgrade.infos = new[] { new JETurretUpgrade.LevelInfo { turret = turret } };
		JETurretUpgrade.UpgradeInfo info = new JETurretUpgrade.UpgradeInfo { researchTrigger = new JEResearchTrigger.ResearchTrigger() };
		info.researchTrigger.triggerResearchItem = new JETag.JETagSimple { idx = 30 };
		upgrade.researchUpgrades = new[] { info };

		research.gameObject.SetActive(true);
		upgrade.gameObject.SetActive(true);
		// Before item 30 is set, nothing fires and turret damage stays at 4.5.
		Assert.False(On(researched) || research.activate[1].activeSelf);
		Assert.Equal(4.5f, turret.damage);

		// The upgrade is enabled twice, yet damage is multiplied by 1.01 only once and reload time
		// becomes 1.1 × 0.9. Repeated enables do not stack.
		Tag(30).simple.Set(true);
		Enable(research);
		Enable(upgrade);
		Enable(upgrade);
		Assert.True(On(researched) && research.activate[1].activeSelf);
		Assert.Equal(4.5f * 1.01f, turret.damage, 4);
		Assert.Equal(1.1f * 0.9f, turret.reloadTime, 4);

		// Once blocker 31 is set, the next enable of the research trigger fires nothing.
		researched.ResetTrigger();
		Tag(31).simple.Set(true);
		Enable(research);
		Assert.False(On(researched));
	}

	[Fact]
	public void Offers_AnOfferIsRequestedOnce()
	{
		// requestedOffers is static, so it is emptied first. Two requests for GoldPack leave a
		// single entry.
		JEOfferManager.requestedOffers.Clear();
		for (int i = 0; i < 2; i++) {
			JEOfferRequest request = Off<JEOfferRequest>("Request");
			request.offer = JEOfferManager.Offers.GoldPack;
			Enable(request);
		}
		Assert.Equal(new[] { JEOfferManager.Offers.GoldPack }, JEOfferManager.requestedOffers);
	}

	[Fact]
	public void TimeChallenge_CompletedOnlyWhenTheLevelTimeIsWithinTheLimit()
	{
		// Fifty frames of 0.1 s give a level time of about 5 s. The 4.9 limit is not met and the
		// 5.1 limit is.
		Make<JESniperAdditiveGameLoading>("Loading");
		Frames(50, 0.1f);
		JEChallangeTime fast = Make<JEChallangeTime>("Fast"), slow = Make<JEChallangeTime>("Slow");
		fast.levelCompletionTime = 4.9f;
		slow.levelCompletionTime = 5.1f;
		fast.ValidateRequirement();
		slow.ValidateRequirement();
		Assert.False(fast.completed);
		Assert.True(slow.completed);
	}

	[Fact]
	public void UnitRegistry_UnitsFoundByTypeTagSecondManagerDestroyedUnknownGivesNull()
	{
		// The static manager is cleared so the first manager to activate claims the slot. The one
		// made after it is gone after a frame.
		JEUnitPrefabManager.manager = null;
		JETDUnit hero = Off<JETDUnit>("Hero"), zombie = Off<JETDUnit>("Zombie"), untyped = Off<JETDUnit>("Untyped");
		hero.unitType.idx = 40;
		zombie.unitType.idx = 41;
		JEUnitPrefabManager manager = Off<JEUnitPrefabManager>("Units");
		manager.allHeroUnits.Add(hero);
		manager.allZombieUnits.AddRange(new[] { zombie, untyped });
		manager.gameObject.SetActive(true);
		JEUnitPrefabManager second = Make<JEUnitPrefabManager>("Units2");
		Frames(1);

		// Unity's overloaded == is true for a destroyed object, so this checks destruction rather
		// than a null reference.
		Assert.True(second == null);
		Assert.Same(manager, JEUnitPrefabManager.manager);
		// Lookup matches on unitType.idx, across both hero and zombie lists. Index 99 matches no
		// unit and gives null.
		Assert.Same(hero, JEUnitPrefabManager.GetUnit(Tag(40).simple));
		Assert.Same(zombie, JEUnitPrefabManager.GetUnit(new JETag.JETagSimple { idx = 41 }));
		Assert.Null(JEUnitPrefabManager.GetUnit(new JETag.JETagSimple { idx = 99 }));
	}

	[Fact]
	public void MultiplayerIds_WeaponAndBulletIdsBothWaysAndMinusOneForUnknown()
	{
		// Ids are list positions: pistol is the second weapon so it gets 1, and the bullet is
		// first so it gets 0. An unlisted weapon or a null bullet gives -1.
		JEMultiplayerReferenceManager refs = Make<JEMultiplayerReferenceManager>("References");
		SniperWeapon rifle = Off<SniperWeapon>("Rifle"), pistol = Off<SniperWeapon>("Pistol");
		SniperTravelBullet bullet = Off<SniperTravelBullet>("Bullet");
		refs.allWeapons.AddRange(new[] { rifle, pistol });
		refs.allBullets.Add(bullet);

		Assert.Equal(1, JEMultiplayerReferenceManager.GetIdByWeapon(pistol));
		Assert.Same(pistol, JEMultiplayerReferenceManager.GetWeaponById(1));
		Assert.Equal(0, JEMultiplayerReferenceManager.GetIdByBullet(bullet));
		Assert.Same(bullet, JEMultiplayerReferenceManager.GetBulletById(0));
		Assert.Equal(-1, JEMultiplayerReferenceManager.GetIdByWeapon(Off<SniperWeapon>("Unknown")));
		Assert.Equal(-1, JEMultiplayerReferenceManager.GetIdByBullet(null));
	}
}
