/*
 * Checks the shared UI building blocks: OnTriggerInteraction reactions whose activation is the
 * observable signal, ButtonClicked and its recorded back-navigation variant, and modal dialog
 * focus. It also covers small behaviours that call platform services recorded by Host, such as
 * opened URLs, sign-in and quit. Input is simulated by sending OnClick or setting keys on Host and
 * then stepping Frames. Some behaviours keep static state, such as
 * JEDisableBackButtons.BackButtonsDisabled and the saved control mode, so the tests set or restore
 * it themselves.
 */
using Assets.Scripts.System.Security;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class UiFrameworkTests : Scene
{
	/// <summary>
	/// Sends the OnClick message the UI event system would deliver, which reaches every component
	/// on the button's GameObject.
	/// </summary>
	static void Click(Component button)
	{
		button.gameObject.SendMessage("OnClick");
	}

	/// <summary>
	/// The JEDisableBackButtons on the reaction's own GameObject sets the static flag when
	/// activated and clears it when deactivated. The flag therefore shows whether Trigger or
	/// ResetTrigger ran last, in both the regular and Instant forms. OnTriggerInteraction.Nothing
	/// must accept all four calls without throwing.
	/// </summary>
	[Fact]
	public void Trigger_activates_the_reaction_so_it_reacts_in_OnEnable_and_reset_deactivates_it()
	{
		// Cleared first so that a true reading after Trigger comes from this reaction and not from
		// an earlier test.
		JEDisableBackButtons.BackButtonsDisabled = false;
		OnTriggerInteraction reaction = Reaction("DisableBack");
		reaction.gameObject.AddComponent<JEDisableBackButtons>();

		reaction.Trigger();
		Assert.True(reaction.gameObject.activeSelf);
		Assert.True(JEDisableBackButtons.BackButtonsDisabled);
		reaction.ResetTrigger();
		Assert.False(JEDisableBackButtons.BackButtonsDisabled);
		OnTriggerExtensions.TriggerInstant(reaction);
		Assert.True(JEDisableBackButtons.BackButtonsDisabled);
		reaction.ResetTriggerInstant();
		Assert.False(reaction.gameObject.activeSelf);

		OnTriggerInteraction none = OnTriggerInteraction.Nothing;
		none.Trigger();
		none.TriggerInstant();
		none.ResetTrigger();
		none.ResetTriggerInstant();
	}

	/// <summary>
	/// The listener counts only events whose sender is this button and whose flag is true. A click
	/// sets isClicked and triggers onClick. After clickTrigger is set, holding Space for one frame
	/// counts as a second click.
	/// </summary>
	[Fact]
	public void ButtonClicked_click_and_its_key_tell_listeners_set_isClicked_and_trigger_onClick()
	{
		ButtonClicked button = Make<ButtonClicked>("Button");
		button.onClick = Reaction("Shown");
		int calls = 0;
		button.OnFullButtonClick += (sender, clicked) => { if (sender == button && clicked) calls++; };

		Click(button);
		Assert.Equal(1, calls);
		Assert.True(button.isClicked);
		Assert.True(button.onClick.gameObject.activeSelf);

		// Reset so that the later activeSelf check proves the key press triggered onClick again.
		button.onClick.ResetTrigger();
		button.clickTrigger = KeyCode.Space;
		Host.SetKey(KeyCode.Space, true);
		Frames(1);
		Assert.Equal(2, calls);
		Assert.True(button.onClick.gameObject.activeSelf);
	}

	/// <summary>
	/// Recorded buttons form a history: clicking Second hides Screen1, and Back resets Second's
	/// screen and shows First's again. Toggle, with OnlyBackIfLastRecorded set, acts as Back when
	/// clicked while it is the last entry: its options screen hides, isClicked stays false and no
	/// second OnFullButtonClick is raised. Creating a JEDisableBackButtons sets the static flag,
	/// after which Back leaves Screen2 shown.
	/// </summary>
	[Fact]
	public void Back_resets_the_last_recorded_screen_and_shows_the_one_before_unless_disabled()
	{
		JEDisableBackButtons.BackButtonsDisabled = false;
		JERecordButton first = Make<JERecordButton>("First");
		first.onClick = Reaction("Screen1");
		JERecordButton second = Make<JERecordButton>("Second");
		second.onClick = Reaction("Screen2");
		JERecordButton toggle = Make<JERecordButton>("Toggle");
		toggle.onClick = Reaction("Options");
		toggle.OnlyBackIfLastRecorded = true;
		JEBackButton back = Make<JEBackButton>("Back");
		int toggleCalls = 0;
		toggle.OnFullButtonClick += (sender, clicked) => toggleCalls++;

		Click(first);
		Click(second);
		Assert.False(first.onClick.gameObject.activeSelf);
		Assert.True(second.onClick.gameObject.activeSelf);
		Click(back);
		Assert.True(first.onClick.gameObject.activeSelf);
		Assert.False(second.onClick.gameObject.activeSelf);

		Click(toggle);
		Assert.True(toggle.onClick.gameObject.activeSelf);
		Assert.Equal(1, toggleCalls);
		// Cleared by hand so that the later false reading shows the second click did not set it
		// again.
		toggle.isClicked = false;
		Click(toggle);
		Assert.False(toggle.isClicked);
		Assert.Equal(1, toggleCalls);
		Assert.False(toggle.onClick.gameObject.activeSelf);

		Click(first);
		Click(second);
		Make<JEDisableBackButtons>("Tutorial");
		Click(back);
		Assert.True(second.onClick.gameObject.activeSelf);
		Assert.False(first.onClick.gameObject.activeSelf);
		// Restored because the flag is static and would otherwise block Back in other tests.
		JEDisableBackButtons.BackButtonsDisabled = false;
	}

	/// <summary>
	/// Opening Purchase triggers the dimmer. Opening Confirm on top takes focus, shows Purchase's
	/// no-focus blocker and does not trigger the dimmer again. confirmEvent counts only while
	/// Confirm is still active, so a count of 1 shows the event runs before the dialog closes.
	/// Focus then returns to Purchase, and closing the last dialog triggers onAllClosed and clears
	/// hasFocus.
	/// </summary>
	[Fact]
	public void Modal_dialogs_pass_focus_confirm_before_closing_and_show_the_purchase_item()
	{
		JEModalDialogManager manager = Make<JEModalDialogManager>("Modals");
		manager.onActiveModal = Reaction("Dimmer");
		manager.onAllClosed = Reaction("AllClosed");
		// Off creates the dialogs inactive, so their references are in place before activation
		// runs.
		JEPurchaseNotificationDialog purchase = Off<JEPurchaseNotificationDialog>("Purchase");
		purchase.noFocusBlocker = Reaction("PurchaseBlocker");
		purchase.confirm = Make<ButtonClicked>("Ok", purchase.transform);
		purchase.itemTitle = Make<UILabel>("Title", purchase.transform);
		purchase.itemShortDescription = Make<UILabel>("Short", purchase.transform);
		purchase.itemLongDescription = Make<UILabel>("Long", purchase.transform);
		purchase.itemRewardText = Make<UILabel>("Reward", purchase.transform);
		purchase.itemIcon = Make<UISprite>("Icon", purchase.transform);
		JEConfirmDialog confirm = Off<JEConfirmDialog>("Confirm");
		confirm.confirm = Make<ButtonClicked>("Yes", confirm.transform);
		int confirmed = 0;
		confirm.confirmEvent = d => { if (d.gameObject.activeSelf) confirmed++; };
		// ReBind runs after confirm and confirmEvent are assigned, while the dialog is still
		// inactive.
		confirm.ReBind();

		purchase.gameObject.SetActive(true);
		Assert.True(manager.onActiveModal.gameObject.activeSelf);
		manager.onActiveModal.ResetTrigger();
		confirm.gameObject.SetActive(true);
		Frames(1);
		Assert.False(manager.onActiveModal.gameObject.activeSelf);
		Assert.Same(confirm, manager.hasFocus);
		Assert.NotSame(purchase, manager.hasFocus);
		Assert.True(purchase.noFocusBlocker.gameObject.activeSelf);

		Click(confirm.confirm);
		Assert.Equal(1, confirmed);
		Assert.False(confirm.gameObject.activeSelf);
		Assert.Same(purchase, manager.hasFocus);
		Assert.False(purchase.noFocusBlocker.gameObject.activeSelf);
		Assert.False(manager.onAllClosed.gameObject.activeSelf);
		Click(purchase.confirm);
		Assert.True(manager.onAllClosed.gameObject.activeSelf);
		Assert.Null(manager.hasFocus);

		// After a frame the item copies its four strings into its labels. SetPurchaseItem then
		// copies the same texts and the icon's spriteName into the dialog.
		JEPurchaseItem item = Make<JEPurchaseItem>("Gold");
		item.itemInfoTitle = "Sack of gold";
		item.itemInfoShort = "500 gold";
		item.itemInfoLong = "A sack with 500 gold";
		item.itemRewardText = "+500";
		item.itemInfoTitleLabel = Make<UILabel>("T", item.transform);
		item.itemInfoShortLabel = Make<UILabel>("S", item.transform);
		item.itemInfoLongLabel = Make<UILabel>("L", item.transform);
		item.itemRewardTextLabel = Make<UILabel>("R", item.transform);
		item.itemIcon = Make<UISprite>("I", item.transform);
		item.itemIcon.spriteName = "gold_sack";
		Frames(1);
		Assert.Equal(new[] { "Sack of gold", "500 gold", "A sack with 500 gold", "+500" }, new[] {
			item.itemInfoTitleLabel.text, item.itemInfoShortLabel.text, item.itemInfoLongLabel.text, item.itemRewardTextLabel.text });
		purchase.SetPurchaseItem(item);
		Assert.Equal("Sack of gold", purchase.itemTitle.text);
		Assert.Equal("500 gold", purchase.itemShortDescription.text);
		Assert.Equal("A sack with 500 gold", purchase.itemLongDescription.text);
		Assert.Equal("+500", purchase.itemRewardText.text);
		Assert.Equal("gold_sack", purchase.itemIcon.spriteName);
	}

	/// <summary>
	/// Host records every opened URL. Once reachability is NotReachable, the second click adds
	/// nothing and the list keeps one entry.
	/// </summary>
	[Fact]
	public void Web_link_opens_only_when_the_internet_is_reachable()
	{
		JEOpenWebLink web = Make<JEOpenWebLink>("Facebook");
		web.activationButton = Make<ButtonClicked>("Button", web.transform);
		Frames(1);
		Click(web.activationButton);
		Assert.Equal(new[] { web.link }, Host.openedUrls);
		Host.internetReachability = NetworkReachability.NotReachable;
		Click(web.activationButton);
		Assert.Single(Host.openedUrls);
	}

	/// <summary>
	/// The iOS button is hidden after startup. With the local user not authenticated, one click
	/// issues one sign-in request and shows the achievements once.
	/// </summary>
	[Fact]
	public void Achievements_click_signs_in_then_shows_the_achievements_and_hides_the_ios_button()
	{
		JEGamePlayServicesCheckAchievments achievements = Make<JEGamePlayServicesCheckAchievments>("Achievements");
		achievements.activationButton = Make<ButtonClicked>("Android", achievements.transform);
		achievements.iosActivationButton = Make<ButtonClicked>("Ios", achievements.transform);
		Frames(1);
		Assert.False(achievements.iosActivationButton.gameObject.activeSelf);
		Assert.False(Social.localUser.authenticated);
		Click(achievements.activationButton);
		Assert.Equal(1, Host.signInRequests);
		Assert.Equal(1, Host.achievementsShown);
	}

	/// <summary>
	/// Activating the behaviour is by itself enough to set Host.quitRequested.
	/// </summary>
	[Fact]
	public void Enabling_the_quit_behaviour_asks_the_application_to_quit()
	{
		JEApplicationQuit quit = Off<JEApplicationQuit>("Quit");
		Assert.False(Host.quitRequested);
		quit.gameObject.SetActive(true);
		Assert.True(Host.quitRequested);
	}

	/// <summary>
	/// The scope starts in touch mode. Each click flips scope.useTouch, shows the help reaction for
	/// the new mode and stores controlMode: 1 for mouse, 0 for touch. The -1 default would reveal a
	/// missing key.
	/// </summary>
	[Fact]
	public void Swap_input_button_alternates_mouse_and_touch_and_saves_the_mode()
	{
		SniperScope scope = Make<SniperScope>("Scope");
		JESwapInputControls swap = Make<JESwapInputControls>("Swap");
		swap.changeMode = Make<ButtonClicked>("Mode", swap.transform);
		swap.onMouse = Reaction("MouseHelp");
		swap.onTouch = Reaction("TouchHelp");
		scope.useTouch = true;
		Frames(1);

		Click(swap.changeMode);
		Assert.True(swap.onMouse.gameObject.activeSelf);
		Assert.False(swap.onTouch.gameObject.activeSelf);
		Assert.False(scope.useTouch);
		Assert.Equal(1, JEDataAccess.GetInt("controlMode", -1));
		Click(swap.changeMode);
		Assert.True(swap.onTouch.gameObject.activeSelf);
		Assert.True(scope.useTouch);
		Assert.Equal(0, JEDataAccess.GetInt("controlMode", -1));
	}

	/// <summary>
	/// Starting from sound 0.8 and music 0.35, unchecking both sets both volumes to zero and hides
	/// the check sprites. The music track fades rather than cutting: it is between 0.1 and 0.25
	/// after 25 frames and reaches 0 after 30 more. Checking again restores music to 0.35 but sound
	/// to 0.5 rather than the earlier 0.8, and the track fades back to 0.35. A JESoundClip plays at
	/// the sound volume, and calling PlayClip through a null reference must not throw.
	/// </summary>
	[Fact]
	public void Sound_and_music_checkboxes_mute_and_restore_and_clips_play_at_the_sound_volume()
	{
		NGUITools.soundVolume = 0.8f;
		NGUITools.musicVolume = 0.35f;
		JESoundCheckbox sound = Make<JESoundCheckbox>("Sound");
		sound.checkSprite = Make<UISprite>("Check", sound.transform);
		JEMusicCheckbox music = Make<JEMusicCheckbox>("Music");
		music.checkSprite = Make<UISprite>("Check", music.transform);
		JESoundClipFade fade = Off<JESoundClipFade>("Track1");
		fade.track = fade.gameObject.AddComponent<AudioSource>();
		fade.track.volume = 0.35f;
		fade.gameObject.SetActive(true);
		Frames(60);

		Click(sound);
		Click(music);
		Frames(25);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.False(sound.checkSprite.enabled);
		Assert.Equal(0f, NGUITools.musicVolume);
		Assert.False(music.checkSprite.enabled);
		Assert.InRange(fade.track.volume, 0.1f, 0.25f);
		Frames(30);
		Assert.Equal(0f, fade.track.volume);

		Click(sound);
		Click(music);
		Frames(60);
		Assert.Equal(0.5f, NGUITools.soundVolume);
		Assert.Equal(0.35f, NGUITools.musicVolume);
		Assert.True(sound.checkSprite.enabled);
		Assert.True(music.checkSprite.enabled);
		Assert.Equal(0.35f, fade.track.volume, 3);

		JESoundClip shot = Make<JESoundClip>("Shot");
		AudioSource source = shot.gameObject.AddComponent<AudioSource>();
		shot.PlayClip();
		Assert.True(source.isPlaying);
		Assert.Equal(0.5f, source.volume);
		((JESoundClip)null).PlayClip();
	}
}
