/*
 * Each test starts with scene.begin and moves game time only through scene.run calls. Results are
 * read from globalQuestVariables, Social.reported, scene.actions(), the sound objects
 * GameObject.Find returns, and files in persistentDataPath. Each run length is chosen to fall
 * before or after the timer, fade or frame end under test, so a maintainer changing a duration
 * must move these waits with it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The quest system and texts, sound and music, and saving.</summary>
public class engine_tests
{
	[Fact]
	public void quest_rules_set_variables_give_achievements_and_load_scenes_and_unknown_actions_change_nothing()
	{
		// signedIn: true is what lets the achievement report succeed, so the single ID in
		// Social.reported comes from this rule alone.
		engine game = scene.begin(signedIn: true);
		// A short run before acting gives the new behaviours the frames in which PlayerLoop calls
		// Start.
		scene.run(0.1f);

		game.checkAction("USE", "S1E4_terminal_order_ach");
		Assert.Equal(1, game.globalQuestVariables[178]);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_3" }, Social.reported);

		// changingScene is raised by hand so the test shows the scene-loading rule lowers it again
		// once SceneManager has recorded the name.
		game.changingScene = true;
		game.checkAction("USE", "exit_to_S1E2_warehouse");
		Assert.Equal("S1E2_warehouse", SceneManager.loadedScene);
		Assert.False(game.changingScene);

		// The clone keeps the values from before the two actions; comparing against the live array
		// would always pass.
		int[] before = (int[])game.globalQuestVariables.Clone();
		game.checkAction("LOOK", "S1E4_probe_comp_open_panel");
		game.checkAction("USE", "S1E4_nowhere");
		Assert.Equal(before, game.globalQuestVariables);
		// The unknown target still ends up as the last entry of scene.actions(), so an action is
		// recorded even when it changes nothing, and Assert.Single shows no second achievement was
		// reported.
		Assert.Equal("S1E4_nowhere", scene.actions()[^1]);
		Assert.Single(Social.reported);
	}

	[Fact]
	public void texts_wrap_at_spaces_within_the_line_length_and_a_missing_id_gives_the_id()
	{
		scene.begin();
		// Width 1000 is wider than the whole text, so this is the unwrapped reference.
		string whole = textBase.Instance.getTextByID("S1E4_protocol10_information", 1000);

		string wrapped = textBase.Instance.getTextByID("S1E4_protocol10_information", 30);
		// Turning line breaks back into spaces restores the reference exactly, so wrapping only
		// replaces spaces and never drops or splits characters.
		Assert.Equal(whole, wrapped.Replace('\n', ' '));
		Assert.Contains('\n', wrapped);
		Assert.All(wrapped.Split('\n'), line => Assert.InRange(line.Length, 1, 30));

		// a word longer than the line stays whole on its own line
		Assert.All(textBase.Instance.getTextByID("S1E4_protocol10_information", 5).Split('\n'), line => Assert.DoesNotContain(" ", line));
		// An unknown ID comes back unchanged rather than as null or empty.
		Assert.Equal("S1E4_no_such_text", textBase.Instance.getTextByID("S1E4_no_such_text", 30));
	}

	[Fact]
	public void a_sound_plays_once_under_the_sound_container_and_a_loop_sound_stays_300_seconds()
	{
		engine game = scene.begin();
		scene.run(0.1f);

		game.playSoundByID("sound_ok");
		game.playSoundByID("sound_engine_loop");
		// Each one-shot or looping sound object is named "sound_" plus its ID and parented to
		// soundContainer.
		GameObject once = GameObject.Find("sound_sound_ok");
		Assert.Equal(game.soundContainer.transform, once.transform.parent);
		Assert.True(once.GetComponent<AudioSource>().isPlaying);
		Assert.False(once.GetComponent<AudioSource>().loop);
		Assert.Equal("sound_ok", once.GetComponent<AudioSource>().clip.name);
		Assert.True(GameObject.Find("sound_sound_engine_loop").GetComponent<AudioSource>().loop);

		// run(6, 0.5f) is Round(6 / 0.5) = 12 frames of 0.5 s, by which time the one-shot has been
		// removed.
		scene.run(6, 0.5f);
		Assert.Null(GameObject.Find("sound_sound_ok"));
		// After 580 more frames the loop is about 296 s old and still there; 5 s later (about 301
		// s) it is gone, which brackets its 300-second life.
		scene.run(290, 0.5f);
		Assert.NotNull(GameObject.Find("sound_sound_engine_loop"));
		scene.run(5, 0.5f);
		Assert.Null(GameObject.Find("sound_sound_engine_loop"));

		game.playSoundByID("sound_ok");
		game.stopSoundByID("sound_ok");
		// Removal happens at a frame's end in PlayerLoop, so at least one frame must pass before
		// Find stops returning the stopped sound.
		scene.run(0.1f);
		Assert.Null(GameObject.Find("sound_sound_ok"));
	}

	[Fact]
	public void a_scene_object_named_after_a_sound_plays_its_own_sources_a_variant_each_time_or_in_turn()
	{
		engine game = scene.begin();
		GameObject door = scene.make("door");
		// Three sources on an object named like the sound make it a sound of its own instead of a
		// new "sound_" object.
		AudioSource[] sources = { door.AddComponent<AudioSource>(), door.AddComponent<AudioSource>(), door.AddComponent<AudioSource>() };
		scene.run(0.1f);

		game.playSoundByID("door");
		int first = door.GetComponent<randomizeSound>().lastAudio;
		Assert.True(sources[first].isPlaying);
		game.playSoundByID("door");
		int second = door.GetComponent<randomizeSound>().lastAudio;
		Assert.NotEqual(first, second);
		Assert.False(sources[first].isPlaying);

		door.GetComponent<randomizeSound>().playInOrder = true;
		game.playSoundByID("door");
		game.playSoundByID("door");
		// Each in-order play steps one source, so two plays add 2: from second = 1 this gives (1 +
		// 2) % 3 = 0.
		Assert.Equal((second + 2) % 3, door.GetComponent<randomizeSound>().lastAudio);
		Assert.Equal(0, scene.count("sound_door"));

		// stopping stops the variant that plays, not only the first source; no source, no stop
		if (door.GetComponent<randomizeSound>().lastAudio == 0)
		{
			// If the variant is source 0, one more in-order play moves to source 1, so the stop
			// check covers a source other than the first.
			game.playSoundByID("door");
		}
		game.stopSoundByID("door");
		Assert.All(sources, source => Assert.False(source.isPlaying));
		scene.make("hatch");
		// "hatch" has no AudioSource, and stopping it must not throw.
		Assert.Null(Record.Exception(() => game.stopSoundByID("hatch")));
	}

	[Fact]
	public void music_volume_follows_variable_119_silent_single_and_special_tracks_and_stopping_fades_it_out()
	{
		engine game = scene.begin();
		soundManager sounds = game.GetComponent<soundManager>();
		scene.run(0.1f);

		// Variable 119 = 7 gives volume 0.7 below, a tenth of its value.
		game.globalQuestVariables[119] = 7;
		sounds.playMusicByID("theme");
		AudioSource theme = GameObject.Find("sound_theme").GetComponent<AudioSource>();
		Assert.Equal(0.7f, theme.volume, 3);
		Assert.True(theme.loop);
		Assert.Equal("theme", game.currentMusic);

		// A "_single" track plays once and leaves currentMusic empty, so it is not recorded for
		// resuming.
		sounds.playMusicByID("jingle_single");
		Assert.False(GameObject.Find("sound_jingle_single").GetComponent<AudioSource>().loop);
		Assert.Equal(string.Empty, game.currentMusic);
		// A "_silent" track plays at 0.3 although variable 119 still asks for 0.7.
		sounds.playMusicByID("wind_silent");
		Assert.Equal(0.3f, GameObject.Find("sound_wind_silent").GetComponent<AudioSource>().volume, 3);
		game.specialMode = true;
		sounds.playMusicByID("space");
		Assert.Equal(0.2f, GameObject.Find("sound_space").GetComponent<AudioSource>().volume, 3);

		// music lives on past a sound's time, until it is faded out
		scene.run(10, 0.5f);
		// Half a second into the fade, theme has fallen from 0.7 into 0.1–0.3; after a full second
		// every object under soundContainer is gone.
		sounds.stopAllMusic();
		scene.run(0.5f);
		Assert.InRange(theme.volume, 0.1f, 0.3f);
		scene.run(0.5f);
		Assert.Equal(0, game.soundContainer.transform.childCount);

		// With music off, no music object is made at all.
		game.isMusicOn = false;
		sounds.playMusicByID("theme");
		Assert.Null(GameObject.Find("sound_theme"));
	}

	[Fact]
	public void resuming_restarts_the_recorded_track_only_when_no_game_music_is_left()
	{
		engine game = scene.begin();
		soundManager sounds = game.GetComponent<soundManager>();
		scene.run(0.1f);

		sounds.playMusicByID("menu");
		GameObject.Find("sound_menu").GetComponent<isMusic>().isMainMenu = true;
		sounds.playMusicByID("theme");
		AudioSource theme = GameObject.Find("sound_theme").GetComponent<AudioSource>();
		// pauseMusic(false) pauses and pauseMusic(true) resumes the same object; the count of 1
		// shows resuming made no duplicate.
		sounds.pauseMusic(false);
		Assert.False(theme.isPlaying);
		sounds.pauseMusic(true);
		Assert.True(theme.isPlaying);
		Assert.Equal(1, scene.count("sound_theme"));

		// the menu's own music does not count as game music
		sounds.stopMusicById("theme");
		// 1.5 s covers the one-second fade and the frame end at which theme is removed.
		scene.run(1.5f);
		Assert.Equal(0, scene.count("sound_theme"));
		sounds.pauseMusic(true);
		// Only the main-menu track is left, so resuming recreates the recorded track.
		Assert.Equal(1, scene.count("sound_theme"));
	}

	[Fact]
	public void game_slots_options_and_episode_data_round_trip_and_a_corrupted_file_loads_as_null()
	{
		engine game = scene.begin();
		// Kept so the second scene.begin reads the options from this same folder.
		string data = Application.persistentDataPath;

		dataForSave slot = new dataForSave { globalQuestVariables = new int[300], tasks = new string[10] };
		slot.globalQuestVariables[63] = 1;
		slot.tasks[2] = "find_ghost";
		saveLoad.Save(slot, 2);
		dataForSave loaded = saveLoad.Load(2);
		Assert.Equal(1, loaded.globalQuestVariables[63]);
		Assert.Equal("find_ghost", loaded.tasks[2]);
		// Slot 3 was never written, so it loads as null.
		Assert.Null(saveLoad.Load(3));

		saveLoad.Saveepsdata(new epsdata { epsD = new[] { null, "1device", null, null, null } });
		Assert.Equal("1device", saveLoad.Loadepsdata().epsD[1]);

		// Overwriting both files with plain text makes both loads return null instead of throwing.
		File.WriteAllText(Path.Combine(data, "save2.gd"), "not a slot");
		File.WriteAllText(Path.Combine(data, "epsdata.gd"), "not episodes");
		Assert.Null(saveLoad.Load(2));
		Assert.Null(saveLoad.Loadepsdata());

		// the options are read back at the next start
		game.isMusicOn = false;
		game.isSocialOn = true;
		game.notSocialFirstTime = true;
		game.saveOptionsToDisc();
		engine next = scene.begin(data);
		Assert.False(next.isMusicOn);
		Assert.True(next.isSocialOn);
		Assert.True(next.notSocialFirstTime);
	}
}
