/*
 * Places a hero, magnet, terminal, button or camera helper with the scene helpers, advances frames
 * and reads transforms, TextMesh text, Camera.main settings and animator state. Hover uses
 * PlayerLoop.enter and exit, which send OnMouseEnter and OnMouseExit straight to every behaviour
 * of an active object, with no frame needed.
 */
using UnityEngine;
using Xunit;

/// <summary>The hero and the magnet, terminal typing, hover states and fitting the camera.</summary>
public class interface_tests
{
	[Fact]
	public void the_magnet_slows_the_hero_walking_away_speeds_him_towards_it_and_drifts_him_when_idle()
	{
		engine game = scene.begin();
		game.globalQuestVariables[80] = 1;
		character hero = scene.add<character>("hero");
		// An x scale of -1 sends him towards +x, away from the magnet, which the idle drift below
		// shows lies towards negative x and y.
		hero.transform.localScale = new Vector3(-1, 1, 1);
		hero.isMoving = true;
		scene.add<S1E3_magnet_work>("magnet");
		// Half a second of frames lets every behaviour start before positions are measured.
		scene.run(0.5f);

		float x = hero.transform.position.x;
		scene.run(1);
		Assert.Equal(0.3f, hero.realSpeed);
		// At realSpeed 0.3, 60 frames over one second move him about 0.3 to the right, and the
		// camera follows his x.
		Assert.Equal(x + 0.3f, hero.transform.position.x, 0.02f);
		Assert.Equal(hero.transform.position.x, Camera.main.transform.position.x);

		hero.transform.localScale = new Vector3(1, 1, 1);
		// The 0.2 s run lets the new facing change the speed before x is sampled.
		scene.run(0.2f);
		x = hero.transform.position.x;
		scene.run(1);
		Assert.Equal(1.8f, hero.realSpeed);
		Assert.Equal(x - 1.8f, hero.transform.position.x, 0.02f);

		// idle, he drifts towards the magnet 0.005 every 0.1 s
		hero.isMoving = false;
		hero.transform.position = new Vector3(0, 0, 0);
		scene.run(1);
		// Ten steps of 0.005 in one second give a distance of 0.05, with 0.006 allowed for frame
		// timing.
		Assert.Equal(0.05f, Vector2.Distance(Vector2.zero, hero.transform.position), 0.006f);
		Assert.True(hero.transform.position.x < 0 && hero.transform.position.y < 0);
		Assert.Equal(hero.transform.position.x, Camera.main.transform.position.x);

		game.globalQuestVariables[99] = 1;
		hero.isMoving = true;
		scene.run(0.2f);
		// With variable 99 = 1 the magnet no longer acts and the speed is back to 1.
		Assert.Equal(1f, hero.realSpeed);
	}

	[Fact]
	public void a_terminal_types_behind_the_prompt_a_letter_a_frame_with_a_key_sound_every_fourth_and_a_blinking_cursor()
	{
		engine game = scene.begin();
		terminal_cursor cursor = scene.terminal("screen", null).GetComponent<terminal_cursor>();
		TextMesh screen = cursor.GetComponent<TextMesh>();
		scene.run(0.1f);

		cursor.setNewText("abc defgh");
		// Three frames show ">ab": the prompt is typed like a letter, one character a frame.
		scene.run(3 / 60f);
		Assert.Equal(">ab", screen.text);
		// Nine more frames, twelve in all, are enough for all ten characters of the prompt and
		// text.
		scene.run(0.15f);
		Assert.Equal(">abc defgh", screen.text);
		// the prompt and g: a space starts the count again
		Assert.Equal(2, scene.count("sound_terminal_key"));
		Assert.Equal("terminal_key", GameObject.Find("sound_terminal_key").GetComponent<AudioSource>().clip.name);

		string shown = screen.text;
		// The text differs after 0.2 s and matches again after another 0.2 s, so a trailing '_' is
		// toggled on that cycle.
		scene.run(0.2f);
		Assert.NotEqual(shown, screen.text);
		Assert.Equal(">abc defgh", screen.text.TrimEnd('_'));
		scene.run(0.2f);
		Assert.Equal(shown, screen.text);

		cursor.replaceColorText = true;
		// With replaceColorText set, the five stars come out as ERROR.
		cursor.setNewText("code *****");
		scene.run(0.3f);
		Assert.Equal(">code ERROR", screen.text.TrimEnd('_'));
	}

	[Fact]
	public void a_button_lights_up_on_hover_but_not_while_a_text_is_on_screen()
	{
		scene.begin();
		GameObject hover = scene.make("button");
		hover.AddComponent<Animator>();
		hover.AddComponent<onButtonState>();

		PlayerLoop.enter(hover);
		Assert.True(scene.playing(hover, "onMouse"));
		PlayerLoop.exit(hover);
		Assert.True(scene.playing(hover, "offMouse"));

		// While a text is on screen, entering leaves the button in offMouse.
		game_interface.Instance.textOnScreen = true;
		PlayerLoop.enter(hover);
		Assert.True(scene.playing(hover, "offMouse"));
	}

	[Theory]
	[InlineData(1920, 1080, 1.6f, 1)]
	[InlineData(1600, 1000, 2f, 1)]
	[InlineData(1024, 768, 2.4f, 0)]
	public void the_camera_size_and_the_screen_shift_follow_the_screen_aspect(int width, int height, float size, float shift)
	{
		scene.begin();
		Camera.main.pixelWidth = width;
		Camera.main.pixelHeight = height;
		// The shift object starts at (1, 1), which the 4:3 case moves to (0, 0).
		game_interface.Instance.screenShiftObject = scene.make("shift", null, 1, 1);
		scene.add<setCameraAspect>("aspect");
		scene.run(0.1f);
		Assert.Equal(size, Camera.main.orthographicSize);
		Assert.Equal(new Vector3(shift, shift, 0), game_interface.Instance.screenShiftObject.transform.position);
	}

	[Theory]
	[InlineData(2000, 1000, false, 1.555f, 0)]
	[InlineData(2200, 1000, false, 1.478f, 0)]
	[InlineData(1024, 768, false, 1.6f, 0)]
	[InlineData(1024, 768, true, 2.4f, 0.6f)]
	public void a_wide_screen_shrinks_the_camera_and_a_narrow_one_lifts_a_scene_without_borders(int width, int height, bool notBordered, float size, float cameraY)
	{
		// Worked cases: at 2:1 the size is 1.555 and at 2.2:1 it is 1.478; 4:3 stays 1.6 unless
		// the scene is not bordered, which gives 2.4, lifts the camera 0.6 and moves the close
		// button to x -2.73.
		scene.begin();
		Camera.main.pixelWidth = width;
		Camera.main.pixelHeight = height;
		GameObject close = scene.make("action_interface_close");
		scene.add<setCameraShift>("shift").notBorderedScene = notBordered;
		scene.run(0.1f);
		Assert.Equal(size, Camera.main.orthographicSize);
		Assert.Equal(cameraY, Camera.main.transform.position.y);
		Assert.Equal(notBordered ? -2.73f : 0, close.transform.position.x);
	}
}
