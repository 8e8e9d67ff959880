/*
 * Drives the host through menus, settings windows, keys, sticks and typed commands, and checks
 * what each setting changes in the running engine and what comes back after a restart. Each test
 * starts either the menu host with Host.Start(dataFolder) or the play scene with Play(), feeds a
 * script of steps to Do, and reads the visible text through Labels() as lines of the form path:
 * text. Persistence is checked by starting again over the same data folder, so saved preferences
 * are the state carried from one run to the next; the language test puts the static language back
 * in a finally block.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Settings, language, controls and the game's screens, played through the host's scenes and typed commands.</summary>
public partial class HostTests
{
	[Fact]
	public void TheMenusSettingsApplyComeBackInTheNextRunAndAResetAsksFirst()
	{
		Host.Start(dataFolder);
		// Sliding ViewDistance to its bottom gives a far clip plane of 20 units, the value checked
		// both here and after the restart.
		Do("wait 2", "click Menu/Main/Settings", "slide Menu/Settings/Volume 0.5", "slide Menu/Settings/ViewDistance 0", "slide Menu/Settings/Terrain 1");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(20f, Camera.main.farClipPlane);
		// The terrain's material has no specular map, so its detail stops short of the top.
		Assert.Contains("Menu/Settings/Terrain/Label: Terrain Detail 400", Labels());

		// Volume is set back to 1 in memory before the restart, so reading 0.5 afterwards can only
		// come from the saved settings being applied again.
		AudioListener.volume = 1f;
		Host.Start(dataFolder);
		Do("wait 2");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(20f, Camera.main.farClipPlane);

		Do("click Menu/Main/Settings", "click Menu/Settings/Reset");
		Assert.Contains("Menu/Question/Message: Are you sure you want to reset all", Labels());
		// Answering No must leave the saved preferences in place; only Yes deletes them, which the
		// presence and then absence of the Volume key shows.
		Do("click Menu/Question/No");
		Assert.True(PlayerPrefs.HasKey("Volume"));
		Do("click Menu/Settings/Reset", "click Menu/Question/Yes");
		Assert.False(PlayerPrefs.HasKey("Volume"));
	}

	[Fact]
	public void TheGamesSettingsPersistAndTheLoadDistanceSetsHowFarTheTerrainStreams()
	{
		Play();
		// Chunk count at the default load distance, the baseline for the halving check after
		// walking.
		int chunks = UnityEngine.Object.FindObjectOfType<TerrainLoader>().world.ChunkCount;
		Do("click GUI/hud/Settings", "wait 1", "click GUI/Settings/General/InvertY", "slide GUI/Settings/General/LoadDistance 0");
		Assert.Contains("GUI/Settings/General/InvertY/Checked: [x]", Labels());
		Assert.Contains("GUI/Settings/General/LoadDistance/Label: Load Distance 20", Labels());
		// Inverting Y shows up as the look component's yfactor becoming -1.
		Assert.Equal(-1f, GameObject.FindWithTag("Player").GetComponent<MouseLook>().yfactor);
		// The other switches act on what they set.
		Do("click GUI/Settings/General/Vibrate", "click GUI/Settings/General/Bob", "click GUI/Settings/General/Creatures");
		Assert.False(GameObject.FindWithTag("Player").GetComponent<PlayerHealth>().vibrateWhenHit);
		Assert.False(Camera.main.GetComponent<CameraEffect>().enabled);
		Assert.False(GameSettings.enableCreatures);
		// Creatures are switched back on before resuming; four seconds of walking at load distance
		// 20 must leave fewer than half the baseline chunks loaded.
		Do("click GUI/Settings/General/Creatures", "click GUI/Settings/Resume", "key W 4");
		Assert.True(UnityEngine.Object.FindObjectOfType<TerrainLoader>().world.ChunkCount < chunks / 2);

		// Leaving to the menu and entering a world and profile again rebuilds the play scene, so
		// everything after this reads settings restored from storage.
		Do("click GUI/hud/Settings", "click GUI/Settings/General/ShowFPS", "click GUI/Settings/Menu", "wait 8", "click Menu/Main/Play",
			"click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6");
		Assert.Equal(36, UnityEngine.Object.FindObjectOfType<TerrainLoader>().world.MaxVisibleRadius.X);
		// The saved switches apply from the start, before the window is opened.
		Assert.Equal(-1f, GameObject.FindWithTag("Player").GetComponent<MouseLook>().yfactor);
		// The frame counter's text ends in " FPS" and a newline, so finding it shows ShowFPS was
		// saved on.
		Assert.Contains(" FPS\n", Labels());
		Do("click GUI/hud/Settings");
		Assert.Contains("GUI/Settings/General/InvertY/Checked: [x]", Labels());
	}

	[Fact]
	public void TheLanguageSwitchesTheLabelsAndComesBackInTheNextRun()
	{
		// The language is static and outlives the test, so it is reset to English even when an
		// assertion fails.
		try
		{
			Host.Start(dataFolder);
			Do("wait 2", "click Menu/Main/Settings", "wait 1", "click Menu/Settings/Language/Deutsch");
			string shown = Labels();
			Assert.Contains("Menu/Settings/Back/Label: Zurück", shown);
			Assert.Contains("Menu/Settings/Volume/Label: Lautstärke 1.00", shown);
			Assert.Contains("Menu/Settings/About/Label: Eine Welt aus Blöcken zum Bauen und Überleben.", shown);

			// English is forced in memory before restarting, so German labels afterwards prove the
			// choice was read back from storage.
			T.currentLanguage = T.LanguageCode.EN;
			Host.Start(dataFolder);
			Do("wait 1");
			Assert.Contains("Menu/Main/Play/Label: Spielen", Labels());
		}
		finally { T.currentLanguage = T.LanguageCode.EN; }
	}

	[Fact]
	public void EscapePausesTheGameAndThePCMenuResumesAndStreamsFarther()
	{
		Transform player = Play();
		var touch = player.GetComponent<TouchControl>();
		// The short wait lets the pause take hold; while paused the touch controller is disabled.
		Do("key Escape", "wait 0.1");
		Assert.True(InventoryAccess.isPaused);
		Assert.False(touch.enabled);
		Assert.Contains("OnGUI: Graphics Options", Labels());

		Do("button Graphics Options", "button Apply");
		Assert.Equal(150, UnityEngine.Object.FindObjectOfType<TerrainLoader>().horDistance);
		Do("button << Back", "button Resume", "key Backspace", "wait 0.1");
		Assert.True(touch.enabled);
		Assert.False(InventoryAccess.isPaused);

		// The compass arrow's z rotation must equal the player's yaw minus 180, wrapped into 0 to
		// 360; a yaw of 30 gives Repeat(-150, 360) = 210.
		Do("mouse 40 0");
		Transform arrow = Hub.hud.transform.Find("Compass/Arrow");
		Assert.Equal(Mathf.Repeat(player.eulerAngles.y - 180f, 360f), arrow.eulerAngles.z, 1);
	}

	[Fact]
	public void NoticesShowOneAfterAnotherAndTheMessageWindowCarriesItsAnswers()
	{
		Play();
		// Two one-second notices queued together: at 0.5 s the first shows, by 2.5 s the second
		// has replaced it, and by 5.5 s the toast is gone.
		Notify.Notification("First notice", Color.white, 1f);
		Notify.Notification("Second notice", Color.white, 1f);
		Do("wait 0.5");
		Assert.Contains("GUI/Notify/Toast/Label: First notice", Labels());
		Do("wait 2");
		Assert.Contains("GUI/Notify/Toast/Label: Second notice", Labels());
		Do("wait 3");
		Assert.DoesNotContain("GUI/Notify/Toast", Labels());

		// The coupon check, with no service to ask, fills the message window and points its buttons.
		Hub.SendMessage("CouponFailure");
		string shown = Labels();
		Assert.Contains("GUI/Message/Text: Coupon already redeemed.", shown);
		Assert.Contains("GUI/Message/Cancel/Label: Get More", shown);
		// While the message window is up the HUD is hidden and the cursor unlocked; Return closes
		// it and brings the HUD back.
		Assert.False(Hub.hud.activeSelf);
		Assert.False(UICustomCursor.current.Locked);
		Do("key Return");
		Assert.False(Hub.messageWindow.gameObject.activeSelf);
		Assert.True(Hub.hud.activeSelf);
	}

	[Fact]
	public void TheSticksAndTheCrossMoveAndTurnThePlayer()
	{
		Transform player = Play();
		Vector3 start = player.position;
		// Dragging the move stick up by 50 for 2 seconds must carry the player more than 4 units
		// along z.
		Do("drag GUI/leftJoystick/Joystick 0 50 2");
		Assert.True(player.position.z - start.z > 4f);

		float yaw = player.eulerAngles.y;
		Do("drag GUI/rightJoystick 50 0 1");
		// Repeat wraps the yaw change so a turn across 360 still reads small and positive: from
		// 350 to 20 gives Repeat(-330, 360) = 30.
		Assert.InRange(Mathf.Repeat(player.eulerAngles.y - yaw, 360f), 10f, 90f);

		// The cross layout replaces the stick with direction buttons; holding Up for a second must
		// move the player over 2 units.
		Do("click GUI/hud/Settings", "click GUI/Settings/Tabs/Controls", "wait 1", "click GUI/Settings/Controls/Move/Cross", "click GUI/Settings/Resume");
		start = player.position;
		Do("drag GUI/leftJoystick/Cross/Up 0 0 1");
		Assert.True(Vector3.Distance(start, player.position) > 2f);
	}

	[Fact]
	public void TurningTheLookStickLeftOrDownCountsAsTurning()
	{
		Transform player = Play();
		GameObject stick = Hub.rightJoystick;
		// Left and downward drags have negative components; each must still set the turning flag
		// after 0.2 s of engine time, and the stick is released before the next drag.
		foreach (Vector2 drag in new[] { new Vector2(-50f, 0f), new Vector2(0f, -50f) })
		{
			stick.SendMessage("OnPress", true);
			stick.SendMessage("OnDrag", drag);
			EngineLoop.Run(0.2f);
			Assert.True(player.GetComponent<TouchControl>().joystickRotation.turning);
			stick.SendMessage("OnPress", false);
		}
	}

	[Fact]
	public void TheStatsKeyAndButtonOpenTheStatisticsAndTheFrameCounterShowsWhenSet()
	{
		Play();
		Do("key P");
		string shown = Labels();
		Assert.Contains("GUI/playerStatisticGameObject/Level: 1", shown);
		// A new player starts at level 1, with 0 of 40 experience and no days.
		Assert.Contains("GUI/playerStatisticGameObject/Experience: 0 / 40", shown);
		Assert.Contains("GUI/playerStatisticGameObject/Days: 0", shown);
		Do("click GUI/playerStatisticGameObject/Close", "click GUI/hud/Stats");
		Assert.True(Hub.playerStatisticGameObject.activeSelf);

		Do("key Backspace", "click GUI/hud/Settings", "wait 1", "click GUI/Settings/General/ShowFPS", "click GUI/Settings/Resume", "wait 1");
		Assert.Contains(" FPS\n", Labels());
	}

	[Fact]
	public void ReopeningTheStatisticsDoesNotSubscribeThemAgain()
	{
		Transform player = Play();
		var experience = player.GetComponent<Experience>();
		// Reads the private LvlUpAction delegate by reflection and counts its invocation list,
		// which is the number of subscribed handlers.
		Func<int> listeners = () => ((Delegate)typeof(Experience).GetField("LvlUpAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(experience)).GetInvocationList().Length;
		// Each P toggles the statistics window, so two presses open and close it once; four more
		// open it twice again and the count must not grow.
		Do("key P", "key P");
		int once = listeners();
		Do("key P", "key P", "key P", "key P");
		Assert.Equal(once, listeners());
	}

	[Fact]
	public void AnEmptiedKeyFieldSavesEmptyNotItsPlaceholder()
	{
		Play();
		Do("click GUI/hud/Settings", "click GUI/Settings/Tabs/Controls", "type GUI/Settings/Controls/UseKey Q", "click GUI/Settings/Resume");
		Assert.Equal("Q", PlayerPrefs.GetString("Use Key"));
		// Typing nothing clears the field; the "unset" default would come back if the key were
		// missing, so reading "" shows an empty string was saved.
		Do("click GUI/hud/Settings", "type GUI/Settings/Controls/UseKey", "click GUI/Settings/Resume");
		Assert.Equal("", PlayerPrefs.GetString("Use Key", "unset"));
	}
}
