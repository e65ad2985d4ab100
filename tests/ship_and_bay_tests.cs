/*
 * Tests for the episode 2 and 3 minigame scripts. Each test gets a fresh world from scene.begin,
 * has a helper set up the named objects and script fields, then drives the script with clicks,
 * held buttons and timed runs, mostly in 0.04 s or 0.06 s steps. Positions, active flags, animator
 * states, quest variables and logged actions are read back. Several tests copy
 * game.globalQuestVariables into a second begin to check what a restart keeps. The hand-puzzle
 * helpers map slots to a two-column grid and find which icon stands where.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Episodes 2 and 3: the ship's hull, the ship terminal, the robe, the bay crane, the dress-up and the hand puzzle.</summary>
public class ship_and_bay_tests
{
	// ---- the ship's hull ----

	static GameObject hull()
	{
		// The hero starts at (0, -2.8), below the hull's centre, with the rope end as its first
		// child. The rope handle starts fully transparent and becomes opaque only once the rope is
		// tied.
		GameObject root = scene.make("S1E2_ship");
		S1E2_minigame_ship ship = root.AddComponent<S1E2_minigame_ship>();
		ship.oddy = scene.make("oddy", root, 0, -2.8f);
		ship.oddy.AddComponent<Animator>();
		ship.oddy.AddComponent<SpriteRenderer>();
		ship.ropeOnOddy = scene.make("rope_on_oddy", ship.oddy, 0, -2.6f);
		ship.ropeOnHandle = scene.add<SpriteRenderer>("rope_handle", root, 0.4f, 2.6f).gameObject;
		ship.ropeOnHandle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		ship.ropeTied = scene.make("rope", root);
		ship.bball = scene.make("bball", root, 0, 1);
		ship.exitToWarehouse = scene.button("exitToWarehouse", root);
		foreach (string name in new[] { "move_left", "move_right", "exitToRepair", "S1E2_ship_rover_set", "S1E2_ship_rover" })
		{
			scene.button(name, root);
		}
		// These interface fields are set on game_interface.Instance before the first frame runs.
		GameObject inventory = scene.make("inventory", scene.make("inventory_panel", scene.make("interface_root")));
		game_interface.Instance.inventoryObject = inventory;
		game_interface.Instance.screenShiftObject = scene.make("screen_shift");
		scene.run(0.04f, 0.04f);
		return ship.oddy;
	}

	static float angle(GameObject oddy)
	{
		// Atan2 takes x first, so the angle is measured clockwise from straight up. (0, 2.8) gives
		// 0, (2.8, 0) gives π/2, and points below the centre read near ±π.
		return (float)System.Math.Atan2(oddy.transform.position.x, oddy.transform.position.y);
	}

	static void walk(string button, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			scene.click(button);
			// 2.6 s is enough for one step to finish before the next click.
			scene.run(2.6f, 0.04f);
		}
	}

	[Fact]
	public void the_hero_walks_round_the_hull_in_steps_stops_at_the_walls_and_leaves_by_the_exits()
	{
		engine game = scene.begin();
		game.globalQuestVariables[64] = 3;
		GameObject oddy = hull();
		Assert.Equal(3.14f, angle(oddy), 0.001f);

		walk("move_left");
		// A left step adds 0.3. From about 3.14 that passes π, so Atan2 wraps it to 3.44 - 2π,
		// about -2.84.
		Assert.Equal(3.14f + 0.3f - 2 * Mathf.PI, angle(oddy), 0.01f);
		Assert.True(scene.playing(oddy, "stand"));

		walk("exitToRepair");
		Assert.Equal(Mathf.PI, System.Math.Abs(angle(oddy)), 0.01f);
		// Leaving by the repair exit loads S1E1_repair with the hero at the bottom.
		Assert.Equal("S1E1_repair", SceneManager.loadedScene);

		walk("move_right", 4);
		// Four right steps from the bottom would cover 1.2 and reach about 1.94, but the hero
		// stops at 2.15.
		Assert.Equal(2.15f, angle(oddy), 0.001f);

		// a second press within half a second takes the hero straight to the exit
		scene.click("exitToWarehouse");
		// A single 0.1 s run after the double press is enough to reach -0.8 and load the
		// warehouse.
		scene.click("exitToWarehouse");
		scene.run(0.1f, 0.04f);
		Assert.Equal(-0.8f, angle(oddy), 0.001f);
		Assert.Equal("S1E2_warehouse", SceneManager.loadedScene);

		walk("move_left", 4);
		// Four left steps from -0.8 would reach 0.4, but the walk stops at 0.2.
		Assert.Equal(0.2f, angle(oddy), 0.001f);
	}

	[Fact]
	public void with_the_rubber_rope_selected_the_hero_ties_the_rope_at_the_top()
	{
		engine game = scene.begin();
		// Variable 67 at 2 makes the S1E2_ship_rover button unfindable. Without the rope selected,
		// rover_set leaves the hero at the bottom.
		game.globalQuestVariables[67] = 2;
		GameObject oddy = hull();
		Assert.Null(GameObject.Find("S1E2_ship_rover"));

		walk("S1E2_ship_rover_set");
		Assert.Equal(3.14f, angle(oddy), 0.001f);

		game_interface.Instance.inventoryObjectSelected = true;
		game_interface.Instance.currentInventoryActiveObject = scene.make("inventory_obj_S1E1_rubber_rope");
		walk("move_left", 9);
		// With the rubber rope selected, rover_set walks the hero to the top, near -0.02, and
		// plays the floor animation. Variable 61 stays 0 until about a second later.
		scene.click("S1E2_ship_rover_set");
		scene.run(4.2f, 0.04f);
		Assert.Equal(-0.02f, angle(oddy), 0.01f);
		Assert.True(scene.playing(oddy, "char_to_floor_and_back"));
		Assert.Equal(0, game.globalQuestVariables[61]);

		scene.run(1.1f, 0.04f);
		Assert.Equal(1, game.globalQuestVariables[61]);
		Assert.Equal(1f, GameObject.Find("rope_handle").GetComponent<SpriteRenderer>().color.a);
		Transform rope = GameObject.Find("rope").transform;
		Vector3 from = GameObject.Find("rope_on_oddy").transform.position;
		Vector3 to = GameObject.Find("rope_handle").transform.position;
		// The tied rope is stretched to 0.7 times the span between the rope end and the handle,
		// and centred between them.
		Assert.Equal(Vector3.Distance(from, to) * 0.7f, rope.localScale.x, 0.001f);
		Assert.True(rope.position == (from + to) / 2);
	}

	[Fact]
	public void a_jump_from_the_bottom_takes_the_ball_and_lands_at_the_top()
	{
		engine game = scene.begin();
		GameObject oddy = hull();

		// Setting variable 62 starts a jump, and the ship clears it back to 0 at once.
		game.globalQuestVariables[62] = 1;
		scene.run(0.1f, 0.04f);
		Assert.True(scene.playing(oddy, "char_fly"));
		Assert.Equal(0, game.globalQuestVariables[62]);

		scene.run(3, 0.04f);
		Assert.False(GameObject.Find("S1E2_ship").GetComponent<S1E2_minigame_ship>().bball.activeSelf);
		Assert.True(scene.playing(oddy, "char_use"));
		// After the flight the ball is taken and the hero stands at the top, (0, 2.8), with the
		// rope end shown; variable 63 records it.
		Assert.True(oddy.transform.position == new Vector3(0, 2.8f, 0));
		Assert.True(oddy.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(1, game.globalQuestVariables[63]);

		// the ball stays taken
		int[] saved = game.globalQuestVariables;
		scene.begin().globalQuestVariables = saved;
		hull();
		Assert.False(GameObject.Find("S1E2_ship").GetComponent<S1E2_minigame_ship>().bball.activeSelf);
	}

	// ---- the ship terminal ----

	static S1E2_minigame_terminal shipTerminal()
	{
		GameObject root = scene.make("terminal");
		S1E2_minigame_terminal terminal = root.AddComponent<S1E2_minigame_terminal>();
		// Screens go into the terminal's array in menu order: initial, objectives, record,
		// infobase.
		terminal.standartHeader = scene.make("header", root);
		string[] screens = { "initialScreen", "objectivesScreen", "recordScreen", "infoBaseScreen" };
		for (int i = 0; i < screens.Length; i++)
		{
			terminal.screens[i] = scene.make(screens[i], root);
		}
		// The objective TextMesh sits at (-1, 3); the task test expects the second listed task at
		// (-1, 0.6).
		terminal.objective = scene.add<TextMesh>("objective", root, -1, 3).gameObject;
		terminal.recordButtons = scene.make("recordButtons", root);
		terminal.cameraList = scene.make("cameraList", root);
		for (int i = 0; i < 4; i++)
		{
			terminal.recordScreens[i] = scene.make("record_" + i, root);
			scene.add<Animator>("clip", terminal.recordScreens[i]).Play("record_" + i);
		}
		terminal.progressBar = scene.make("progress", root);
		scene.make("fill", terminal.progressBar);
		terminal.infobasePrintString = scene.terminal("infobase_text", root);
		terminal.infobaseTagName = scene.add<TextMesh>("infobase_tag", root).gameObject;
		for (int i = 0; i < 4; i++)
		{
			terminal.tagButtons[i] = scene.button("tag_" + i, root);
			scene.add<TextMesh>("label", terminal.tagButtons[i]);
		}
		terminal.targetAquired = scene.add<Animator>("target", root).gameObject;
		terminal.targetAquired.SetActive(false);
		foreach (string name in new[] { "S1E1_terminal_menu_main", "S1E1_terminal_menu_tasks", "S1E2_terminal_menu_video", "S1E2_camera_02_label", "backToCameras",
			"S1E2_terminal_play", "S1E2_terminal_pause", "S1E2_terminal_frame_f", "S1E2_terminal_frame_b", "S1E2_terminal_ff", "S1E2_terminal_fb", "S1E2_ghost", "S1E1_minigame_infobase" })
		{
			scene.button(name, root);
		}
		scene.add<BoxCollider2D>("action_interface_close");
		scene.run(0.04f, 0.04f);
		return terminal;
	}

	[Fact]
	public void the_terminal_menu_switches_screens_and_lists_the_tasks()
	{
		scene.begin();
		// Only slots 0 and 3 hold tasks. The empty slots between them are skipped, giving two
		// rows.
		game_interface.Instance.tasks[0] = "repair_ship";
		game_interface.Instance.tasks[3] = "find_ghost";
		S1E2_minigame_terminal terminal = shipTerminal();
		Assert.True(terminal.screens[0].activeSelf);
		Assert.False(terminal.screens[1].activeSelf);

		scene.click("S1E1_terminal_menu_tasks");
		Assert.False(terminal.screens[0].activeSelf);
		Transform objectives = terminal.screens[1].transform;
		Assert.True(objectives.gameObject.activeSelf);
		Assert.Equal(2, objectives.childCount);
		Assert.Equal("- Repair the ship", objectives.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal("- Find who is hiding on the ship", objectives.GetChild(1).GetComponent<TextMesh>().text);
		Assert.True(objectives.GetChild(1).position == new Vector3(-1, 0.6f, 0));

		scene.click("S1E1_terminal_menu_main");
		Assert.True(terminal.screens[0].activeSelf);
		Assert.False(terminal.screens[1].activeSelf);
	}

	[Fact]
	public void a_camera_record_plays_pauses_steps_and_winds_within_its_length()
	{
		scene.begin();
		S1E2_minigame_terminal terminal = shipTerminal();
		Animator clip = terminal.recordScreens[3].transform.GetChild(0).GetComponent<Animator>();

		scene.click("S1E2_terminal_menu_video");
		Assert.True(terminal.cameraList.activeSelf);
		scene.click("S1E2_camera_02_label");
		Assert.True(terminal.recordScreens[3].activeSelf);
		Assert.True(terminal.recordButtons.activeSelf);
		Assert.False(terminal.cameraList.activeSelf);
		Assert.False(terminal.standartHeader.activeSelf);

		scene.click("S1E2_terminal_play");
		scene.run(1, 0.04f);
		float time = clip.GetCurrentAnimatorStateInfo(0).normalizedTime;
		// One second of play moves normalizedTime by about 0.125 while the Animator's own speed
		// stays 0. The bar's fill scale follows that time.
		Assert.Equal(0.125f, time, 0.006f);
		Assert.True(scene.playing(clip.gameObject, "record_3"));
		Assert.Equal(0f, clip.speed);
		Assert.Equal(time, terminal.progressBar.transform.GetChild(0).localScale.x, 0.006f);

		scene.click("S1E2_terminal_pause");
		scene.click("S1E2_terminal_frame_f");
		scene.click("S1E2_terminal_frame_f");
		scene.click("S1E2_terminal_frame_b");
		scene.run(1, 0.04f);
		// Two frames forward and one back net one frame, 0.005 of the clip.
		Assert.Equal(time + 0.005f, clip.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.0001f);

		scene.click("S1E2_terminal_ff");
		scene.run(4, 0.04f);
		// Winding stops at the ends: 4 s forward holds at 1, and 5 s back holds at 0.
		Assert.Equal(1f, clip.GetCurrentAnimatorStateInfo(0).normalizedTime);
		scene.click("S1E2_terminal_fb");
		scene.run(5, 0.04f);
		Assert.Equal(0f, clip.GetCurrentAnimatorStateInfo(0).normalizedTime);

		scene.click("backToCameras");
		Assert.True(terminal.standartHeader.activeSelf);
		Assert.True(terminal.cameraList.activeSelf);
		Assert.False(terminal.recordScreens[3].activeSelf);
	}

	[Fact]
	public void the_ghost_on_a_record_wins_once()
	{
		engine game = scene.begin();
		S1E2_minigame_terminal terminal = shipTerminal();

		scene.click("S1E2_ghost");
		Assert.True(terminal.targetAquired.activeSelf);
		Assert.True(scene.playing(terminal.targetAquired, "blink_planet_target"));
		// Spotting the ghost blocks closing and the menu, so the tasks click leaves screen 0
		// showing. Variable 58 is set between 2.9 and 3.1 s.
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		scene.click("S1E1_terminal_menu_tasks");
		Assert.True(terminal.screens[0].activeSelf);
		scene.run(2.9f, 0.04f);
		Assert.Equal(0, game.globalQuestVariables[58]);
		scene.run(0.2f, 0.04f);
		Assert.Equal(1, game.globalQuestVariables[58]);

		int[] saved = game.globalQuestVariables;
		scene.begin().globalQuestVariables = saved;
		terminal = shipTerminal();
		scene.click("S1E2_ghost");
		// Once 58 is set, a later world ignores the ghost.
		Assert.False(terminal.targetAquired.activeSelf);
	}

	[Fact]
	public void infobase_tags_open_their_lists_one_button_at_a_time_and_the_accumulators_give_an_achievement()
	{
		engine game = scene.begin(signedIn: true);
		S1E2_minigame_terminal terminal = shipTerminal();

		scene.click("S1E1_minigame_infobase");
		Assert.True(terminal.screens[3].activeSelf);
		Assert.Equal("INFOBASE", scene.text("infobase_tag"));
		Assert.True(terminal.tagButtons[0].activeSelf);
		Assert.False(terminal.tagButtons[1].activeSelf);
		// Tag buttons appear one at a time: after 0.35 s the third shows ENERGY and the fourth is
		// still hidden.
		scene.run(0.35f);
		Assert.Equal("ENERGY", terminal.tagButtons[2].transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.True(terminal.tagButtons[2].activeSelf);
		Assert.False(terminal.tagButtons[3].activeSelf);
		scene.run(1.5f);
		Assert.StartsWith(">Ship's infobase.", scene.text("infobase_text"));

		PlayerLoop.click(terminal.tagButtons[2]);
		scene.run(0.3f);
		Assert.Equal("ENERGY", scene.text("infobase_tag"));
		// Opening ENERGY relabels the tags, putting ACCUMULATORS on button 1 and hiding button 2.
		// Clicking ACCUMULATORS reports achievement 1.
		Assert.Equal("ACCUMULATORS", terminal.tagButtons[1].transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.False(terminal.tagButtons[2].activeSelf);
		Assert.Empty(Social.reported);

		PlayerLoop.click(terminal.tagButtons[1]);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_1" }, Social.reported);
	}

	// ---- the robe ----

	[Fact]
	public void each_approach_opens_the_robe_further_and_the_eighth_shows_it()
	{
		engine game = scene.begin();
		// The hero starts at x 5, out of range. Each pass moves it to x 1 for half a second and
		// then back.
		character hero = scene.add<character>("hero", null, 5, 0);
		S1E3_minigame_amelie_robe robe = scene.add<S1E3_minigame_amelie_robe>("robe");
		robe.cap = scene.add<Animator>("cap", robe.gameObject).gameObject;

		// These are the clips for the first seven approaches: three of 01, two of 02 and two of
		// 03. Each clip is held while the hero is near and followed by its closing clip.
		string[] clips = { "01", "01", "01", "02", "02", "03", "03" };
		for (int i = 0; i < clips.Length; i++)
		{
			hero.transform.position = new Vector3(1, 0, 0);
			scene.run(0.25f);
			Assert.True(scene.playing(robe.cap, "S1E3_amelie_cap_robe_" + clips[i]));
			scene.run(0.25f);
			Assert.True(scene.playing(robe.cap, "S1E3_amelie_cap_robe_" + clips[i]));
			hero.transform.position = new Vector3(5, 0, 0);
			scene.run(0.25f);
			Assert.True(scene.playing(robe.cap, "S1E3_amelie_cap_robe_" + clips[i] + "_closing"));
		}
		Assert.Equal(0, game.globalQuestVariables[120]);

		hero.transform.position = new Vector3(1, 0, 0);
		scene.run(0.25f);
		// The eighth approach plays 04, sets variable 120 and stays open after the hero leaves.
		Assert.True(scene.playing(robe.cap, "S1E3_amelie_cap_robe_04"));
		Assert.Equal(1, game.globalQuestVariables[120]);
		hero.transform.position = new Vector3(5, 0, 0);
		scene.run(0.5f);
		Assert.True(scene.playing(robe.cap, "S1E3_amelie_cap_robe_04"));
	}

	// ---- the bay crane ----

	static S1E3_minigame_bay_console bay()
	{
		GameObject root = scene.make("bay_console");
		S1E3_minigame_bay_console console = root.AddComponent<S1E3_minigame_bay_console>();
		// The crane starts at (2, 1). Its body is child 0, and its hand, whose Animator the tests
		// read, is child 1.
		console.crane = scene.make("crane", root, 2, 1);
		scene.make("body", console.crane, 2, 1.3f);
		scene.add<Animator>("hand", console.crane, 2, 0.9f);
		console.crane_points = scene.make("points", root);
		float[] x = { -2.4f, -1.5f, -1, -2.5f, 1, 0, 1.2f, 1.3f };
		float[] y = { 0.2f, 0.5f, -0.5f, -0.5f, -0.7f, 0.8f, 0, 0.9f };
		for (int i = 0; i < 8; i++)
		{
			// Points 0 to 4 are active and 5 to 7 inactive. Point 0 at (-2.4, 0.2) lies under the
			// chain, and point 3 at (-2.5, -0.5) on the box's grab.
			scene.make("point_" + i, console.crane_points, x[i], y[i]).SetActive(i < 5);
		}
		console.animations = scene.make("animations", root);
		for (int i = 0; i < 7; i++)
		{
			scene.make("break_" + i, console.animations).SetActive(false);
		}
		console.warehouse_screens[0] = scene.make("screen_0", root);
		console.warehouse_screens[1] = scene.make("screen_1", root);
		console.workingIcon = scene.add<Animator>("working", root).gameObject;
		scene.make("chain_01_Obj", console.warehouse_screens[1], -2.4f, 0.3f);
		GameObject box = scene.add<SpriteRenderer>("containerObj", console.warehouse_screens[1], -2.5f, -0.7f).gameObject;
		box.GetComponent<SpriteRenderer>().bounds.size = new Vector3(0.6f, 0.4f, 0);
		scene.make("grab", box, -2.5f, -0.5f);
		foreach (string name in new[] { "left", "right", "up", "down", "hold", "drop" })
		{
			scene.button(name, root);
		}
		return console;
	}

	/// <summary>The button held down for some steps of 0.05 s; the crane takes one more as it is let go.</summary>
	static void hold(string button, int steps)
	{
		// Presses the button, runs steps - 1 frames of 0.06 s, releases it and runs one more
		// frame. For 8 steps that is 7 frames held and 1 after.
		PlayerLoop.press(GameObject.Find(button));
		scene.run(0.06f * (steps - 1), 0.06f);
		PlayerLoop.release();
		scene.run(0.06f, 0.06f);
	}

	static void toSecondScreen()
	{
		// 1.5 s lets the crane finish arriving before it is driven right.
		scene.run(1.5f, 0.06f);
		hold("right", 8);
	}

	[Fact]
	public void the_crane_arrives_holds_a_chain_and_pulled_up_through_its_resistance_breaks_it()
	{
		scene.begin();
		S1E3_minigame_bay_console console = bay();
		Transform crane = console.crane.transform;
		scene.run(1.5f, 0.06f);
		// After 1.5 s the crane has dropped from y 1 to 0.1 and is not holding anything.
		Assert.True(crane.position == new Vector3(2, 0.1f, 0));
		Assert.True(scene.playing(console.workingIcon, "empty"));
		Assert.False(console.isHold);

		hold("right", 8);
		Assert.True(console.warehouse_screens[1].activeSelf);
		// Eight steps right switch to the second screen, with the crane at x -2.5.
		Assert.Equal(-2.5f, crane.position.x, 0.001f);

		scene.click("hold");
		Assert.True(console.craneMoving);
		scene.run(1, 0.06f);
		// A hold moves the crane onto the nearest active point, (-2.4, 0.2) here, and closes the
		// hand.
		Assert.True(crane.position == new Vector3(-2.4f, 0.2f, 0));
		Assert.True(console.isHold);
		Assert.True(scene.playing(crane.GetChild(1).gameObject, "S1E3_bay_crane_hand_closing"));

		// 30 steps of resistance at 0.05 s
		PlayerLoop.press(GameObject.Find("up"));
		scene.run(1.2f, 0.06f);
		Assert.NotNull(GameObject.Find("chain_01_Obj"));
		// After 1.2 s, twenty 0.06 s frames, the chain still holds at y 0.2. The further 0.8 s,
		// about 33 frames in all, carries the pull through.
		Assert.Equal(0.2f, crane.position.y, 0.001f);
		scene.run(0.8f, 0.06f);
		PlayerLoop.release();
		scene.run(0.06f, 0.06f);
		// The broken chain is removed, its point is disabled and break animation 0 is shown. The
		// hand opens, and the crane keeps its new height without moving again.
		Assert.Null(GameObject.Find("chain_01_Obj"));
		Assert.False(console.crane_points.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(console.animations.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(scene.playing(crane.GetChild(1).gameObject, "S1E3_bay_crane_hand_opening"));
		Assert.False(console.isHold);
		float top = crane.position.y;
		Assert.True(top > 0.2f);
		scene.run(0.5f, 0.06f);
		Assert.Equal(top, crane.position.y, 0.001f);
	}

	[Fact]
	public void a_dropped_box_falls_to_the_floor_and_a_high_drop_or_a_shake_event_shakes_the_screen()
	{
		scene.begin();
		S1E3_minigame_bay_console console = bay();
		GameObject box = GameObject.Find("containerObj");
		Transform screen = console.warehouse_screens[1].transform;
		toSecondScreen();
		hold("down", 6);
		// the broken first chain's point, nearer than the box's, is passed over
		Transform chain = console.crane_points.transform.GetChild(0);
		// Moving the disabled point onto the crane makes it the nearest point, so the box being
		// taken shows that inactive points are skipped.
		chain.gameObject.SetActive(false);
		chain.position = console.crane.transform.position;
		scene.click("hold");
		scene.run(0.5f, 0.06f);
		Assert.Equal(console.crane.transform, box.transform.parent);

		hold("up", 25);
		Assert.True(box.transform.position.y > 0);
		scene.click("drop");
		// a hold while the box falls, with nothing in reach, leaves the landing as it was
		scene.run(0.06f, 0.06f);
		scene.click("hold");
		bool shaken = false;
		// The screen is off the origin at some frame during the 2.4 s after the hold, and back at
		// the origin at the end.
		for (int i = 0; i < 40; i++)
		{
			scene.run(0.06f, 0.06f);
			shaken |= screen.position != Vector3.zero;
		}
		Assert.True(shaken);
		Assert.True(screen.position == Vector3.zero);
		// The box lands at -0.9 and goes back under the screen. Point 3 and the box's grab
		// coincide, and a single drop sound object exists.
		Assert.Equal(-0.9f, box.transform.position.y, 0.001f);
		Assert.Equal(screen, box.transform.parent);
		Assert.True(console.crane_points.transform.GetChild(3).position == box.transform.GetChild(0).position);
		Assert.Equal(1, scene.count("sound_sound_container_drop"));
		Assert.Equal("sound_container_drop", GameObject.Find("sound_sound_container_drop").GetComponent<AudioSource>().clip.name);

		S1E3_minigame_bay_console_shake shake = scene.add<S1E3_minigame_bay_console_shake>("shake_event");
		shake.cameraScriptShakeObj = console.gameObject;
		// The event shakes the screen through the console object; the screen is still moving at
		// 0.3 s and settled by 0.5 s.
		shake.shakeCamera();
		scene.run(0.3f);
		Assert.True(screen.position != Vector3.zero);
		scene.run(0.2f);
		Assert.True(screen.position == Vector3.zero);
	}

	// ---- the dress-up ----

	[Fact]
	public void the_worn_dummy_parts_are_copied_to_the_hero_and_all_six_unlock_the_achievement()
	{
		engine game = scene.begin();
		character hero = scene.add<character>("hero", null, 3, -1);
		S1E3_cabin_zoe_dress_activator dress = scene.add<S1E3_cabin_zoe_dress_activator>("dress");
		string[] parts = { "robe", "hair_blond", "hat", "red_cross", "brooch", "lipstick", "glasses", "scarf" };
		for (int i = 0; i < 8; i++)
		{
			// Dummy parts and hero parts share an index for each part name.
			dress.dummyDress[i] = scene.add<Animator>("S1E3_zoe_dummy_" + parts[i]).gameObject;
			dress.bartonDress[i] = scene.add<Animator>("barton_" + parts[i]).gameObject;
		}
		dress.objPivot = scene.make("pivot");
		dress.clothes = scene.make("clothes", dress.objPivot);

		for (int i = 0; i < 5; i++)
		{
			dress.dummyDress[i].GetComponent<Animator>().Play(i == 0 ? "objectNotUsable" : "normal");
		}
		dress.dummyDress[6].GetComponent<Animator>().Play("normal");
		// setDress reparents the clothes to the hero at its position. Afterwards parts 0 and 6
		// play objectNotUsable, and part 5, whose dummy was never played, does not.
		dress.setDress();
		Assert.Equal(hero.transform, dress.clothes.transform.parent);
		Assert.True(dress.clothes.transform.position == hero.transform.position);
		Assert.True(scene.playing(dress.bartonDress[0], "objectNotUsable"));
		Assert.True(scene.playing(dress.bartonDress[6], "objectNotUsable"));
		Assert.False(scene.playing(dress.bartonDress[5], "objectNotUsable"));
		Assert.Equal(0, game.globalQuestVariables[93]);

		dress.dummyDress[5].GetComponent<Animator>().Play("normal");
		dress.setDress();
		// With dummies 1 to 6 all playing normal, variable 93 becomes 1; five of them were not
		// enough.
		Assert.Equal(1, game.globalQuestVariables[93]);

		dress.removeDress();
		Assert.Equal(dress.objPivot.transform, dress.clothes.transform.parent);
		// removeDress returns the clothes to the pivot and leaves every hero part in its empty
		// state.
		Assert.All(dress.bartonDress, part => Assert.True(scene.playing(part, "empty")));
	}

	// ---- the hand puzzle ----

	static GameObject[] hand(engine game, int mode)
	{
		// The mode in variable 108 is set before the puzzle is built. initCurrentMiniGame is then
		// called by hand after a first run.
		game.globalQuestVariables[108] = mode;
		bartonHandIngame puzzle = scene.add<bartonHandIngame>("barton_hand");
		puzzle.connectionScreen = scene.make("connection", puzzle.gameObject);
		puzzle.objectivesScreen = scene.make("objectives", puzzle.gameObject);
		for (int i = 0; i < 3; i++)
		{
			scene.add<TextMesh>("row_" + i, puzzle.objectivesScreen);
		}
		GameObject[] icons = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// Icon i is built on its own home: column i % 2 and row i / 2, 0.5 apart, so icon 5
			// starts at (0.5, 1).
			icons[i] = scene.button("S1E3_hand_icon" + (i + 1), puzzle.connectionScreen, null, (i % 2) * 0.5f, (i / 2) * 0.5f);
			icons[i].AddComponent<Animator>();
			scene.add<SpriteRenderer>("sprite", icons[i]);
		}
		scene.button("switch", puzzle.gameObject);
		scene.button("close_hand", puzzle.gameObject);
		scene.run(0.1f);
		puzzle.initCurrentMiniGame();
		return icons;
	}

	static Vector3 home(int slot)
	{
		return new Vector3((slot % 2) * 0.5f, (slot / 2) * 0.5f, 0);
	}

	/// <summary>The icon standing on a slot's home.</summary>
	static int at(GameObject[] icons, int slot)
	{
		// The connection screen sits at the origin, so local positions equal these homes. An exact
		// match is needed, and -1 means no icon stands there.
		return System.Array.FindIndex(icons, icon => icon.transform.localPosition == home(slot));
	}

	static Color mark(GameObject icon)
	{
		return icon.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
	}

	static void press(GameObject icon)
	{
		PlayerLoop.click(icon);
		scene.run(0.8f);
	}

	[Fact]
	public void the_shuffled_icons_are_marked_swapped_in_pairs_home_and_the_solved_layout_reports_victory()
	{
		engine game = scene.begin();
		GameObject[] icons = hand(game, 0);
		Assert.True(game_interface.Instance.bartonHandisOn);
		for (int slot = 0; slot < 8; slot++)
		{
			int icon = at(icons, slot);
			Assert.NotEqual(-1, icon);
			// After shuffling, an icon on its own slot is marked green and any other is marked
			// red.
			Assert.Equal(icon == slot ? Color.green : Color.red, mark(icons[icon]));
		}

		for (int slot = 0; slot < 8; slot++)
		{
			if (at(icons, slot) != slot)
			{
				GameObject there = icons[at(icons, slot)];
				// Clicking the icon that belongs here marks it yellow. Pressing the icon now on
				// this slot swaps the two, putting the right one home in green.
				PlayerLoop.click(icons[slot]);
				Assert.Equal(Color.yellow, mark(icons[slot]));
				scene.run(0.15f);
				press(there);
				Assert.Equal(slot, at(icons, slot));
				Assert.Equal(Color.green, mark(icons[slot]));
			}
		}

		scene.click("switch");
		Assert.All(icons, icon => Assert.True(scene.playing(icon, "blink_planet_target")));
		scene.run(1.6f);
		Assert.Contains("S1E3_barton_hand_minigame_victory", scene.actions());
		Assert.False(game_interface.Instance.bartonHandisOn);

		// the eighth icon is shuffled too
		bool moved = false;
		// A single shuffle can leave icon 7 in place, so up to eight fresh worlds are tried.
		for (int run = 0; run < 8 && !moved; run++)
		{
			moved = at(hand(scene.begin(), 0), 7) != 7;
		}
		Assert.True(moved);
	}

	[Fact]
	public void modes_1_to_3_shuffle_by_their_own_moves_and_mark_misplaced_icons_on_a_check()
	{
		engine game = scene.begin();
		GameObject[] icons = hand(game, 1);
		int first = at(icons, 0);
		int second = at(icons, 1);
		// In mode 1, pressing the icon on slot 1 swaps slots 0 and 1. Pressing the one on slot 2
		// rotates the even slots: 0 takes 2's icon, 2 takes 4's, 4 takes 6's and 6 takes 0's.
		press(icons[second]);
		Assert.Equal(second, at(icons, 0));
		Assert.Equal(first, at(icons, 1));
		int[] even = { at(icons, 0), at(icons, 2), at(icons, 4), at(icons, 6) };
		press(icons[even[1]]);
		Assert.Equal(new[] { even[1], even[2], even[3], even[0] }, new[] { at(icons, 0), at(icons, 2), at(icons, 4), at(icons, 6) });

		// mode 4 plays as mode 2: pair 0-1 always starts swapped
		game = scene.begin();
		icons = hand(game, 4);
		Assert.Equal(1, at(icons, 0));
		// A check with slot 0 wrong marks it red briefly, back to green within 0.6 s, and logs
		// nothing.
		scene.click("switch");
		Assert.Equal(Color.red, mark(icons[0]));
		Assert.Empty(scene.actions());
		scene.run(0.6f);
		Assert.Equal(Color.green, mark(icons[0]));
		press(icons[1]);
		Assert.Equal(0, at(icons, 0));
		Assert.Equal(1, at(icons, 1));

		game = scene.begin();
		icons = hand(game, 3);
		int[] slots = { at(icons, 0), at(icons, 2), at(icons, 3), at(icons, 4), at(icons, 5) };
		// In mode 3, the press on slot 0 swaps slots 0 and 2. The press on the icon from slot 4
		// swaps 2 with 4 and 3 with 5.
		press(icons[slots[0]]);
		Assert.Equal(slots[0], at(icons, 2));
		Assert.Equal(slots[1], at(icons, 0));
		press(icons[slots[3]]);
		Assert.Equal(slots[0], at(icons, 4));
		Assert.Equal(slots[3], at(icons, 2));
		Assert.Equal(slots[4], at(icons, 3));
		Assert.Equal(slots[2], at(icons, 5));
	}

	[Fact]
	public void mode_50_pages_the_tasks_three_at_a_time_and_close_leaves_the_hand()
	{
		engine game = scene.begin();
		string[] tasks = { "repair_ship", "find_ghost", "open_panel", "fix_crane", "calibrate_medbay" };
		for (int i = 0; i < tasks.Length; i++)
		{
			// Tasks fill the even slots 0 to 8, and the empty odd slots are skipped when paging.
			game_interface.Instance.tasks[i * 2] = tasks[i];
		}
		hand(game, 50);
		Assert.Equal("- Repair the ship", scene.text("row_0"));
		Assert.Equal("- Open the probe's panel", scene.text("row_2"));

		scene.click("switch");
		Assert.Equal("- Free the pipes with the bay crane", scene.text("row_0"));
		Assert.Equal("- Pass the medbay test", scene.text("row_1"));
		// A page with fewer than three tasks fills the remaining rows with a single space. The
		// page after the last wraps to the first.
		Assert.Equal(" ", scene.text("row_2"));
		scene.click("switch");
		Assert.Equal("- Repair the ship", scene.text("row_0"));

		// all ten slots filled: the fourth page shows the tenth task alone
		for (int i = 0; i < 10; i++)
		{
			game_interface.Instance.tasks[i] = tasks[i % 5];
		}
		scene.click("switch");
		scene.click("switch");
		scene.click("switch");
		// Ten tasks make pages of 3, 3, 3 and 1, so three switches from the first page reach the
		// fourth, which shows slot 9.
		Assert.Equal("- Pass the medbay test", scene.text("row_0"));
		Assert.Equal(" ", scene.text("row_1"));
		scene.click("switch");
		Assert.Equal("- Repair the ship", scene.text("row_0"));

		scene.click("close_hand");
		Assert.Equal(new[] { "S1E3_close_barton_hand" }, scene.actions());
		Assert.False(game_interface.Instance.bartonHandisOn);
		// After close, switch no longer turns the page.
		scene.click("switch");
		Assert.Equal("- Repair the ship", scene.text("row_0"));
	}
}
