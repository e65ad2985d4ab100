/*
 * Builds the object trees the medbay terminal and navigation test look up by name, clicks buttons,
 * waits out typing and timers, and reads TextMesh text, what GameObject.Find returns, quest
 * variables, scene.actions() and Social.reported. Each builder adds the controlling behaviour last
 * and runs briefly, so it starts with all its children present. Waits follow the code's timings:
 * 1.5 s for a terminal line to type, 1.1 s to get past the one-second guard on test answers, and
 * 0.05 s after each navigation order so every click lands in its own frame.
 */
using UnityEngine;
using Xunit;

/// <summary>Episode 5: the medbay terminal and the navigation test.</summary>
public class medbay_and_nav_tests
{
	// ---- the medbay terminal ----

	static void medbay()
	{
		// Every screen, text and button is a child of this root, so the behaviour on the root can
		// find them.
		GameObject root = scene.make("medbay");
		foreach (string name in new[] { "init_terminal_string_info", "crio_info", "test_info" })
		{
			scene.terminal(name, root);
		}
		scene.add<TextMesh>("S1E5_medbay_secret_status", root);
		scene.add<TextMesh>("S1E5_medbay_terminal_second_line", root);
		foreach (string name in new[] { "generator", "order", "crio", "system", "normal", "settings", "testing" })
		{
			scene.make(name + "_screen", root);
		}
		foreach (string name in new[] { "get_med_ready", "disable_hum", "enable_hum", "disable_med", "enable_med", "order_antifreeze", "order_cat_food",
			"generator_status", "order_status", "crio_cam_status", "pers_status", "start_test", "testing_01", "testing_02", "testing_03", "recaliber_height" })
		{
			scene.button("S1E5_medbay_" + name, root);
		}
		// Added after all the children exist; the 0.1 s run then gives it its Start frames.
		root.AddComponent<S1E5_medbay_terminal>();
		scene.run(0.1f);
	}

	static bool shown(string name)
	{
		// A screen or button counts as shown when GameObject.Find returns it.
		return GameObject.Find(name) != null;
	}

	static string typed(string name)
	{
		// 1.5 s lets a line finish typing; TrimEnd then removes the blinking cursor so the text
		// compares the same in either blink phase.
		scene.run(1.5f);
		return scene.text(name).TrimEnd('_');
	}

	[Theory]
	[InlineData(0, "system_screen")]
	[InlineData(1, "normal_screen")]
	public void the_opening_screen_follows_variable_225(int state, string screen)
	{
		engine game = scene.begin();
		game.globalQuestVariables[225] = state;
		medbay();
		foreach (string name in new[] { "system_screen", "normal_screen", "generator_screen", "testing_screen" })
		{
			Assert.Equal(name == screen, shown(name));
		}
		// Only the normal screen writes the second line, and only the system screen types the
		// activation line.
		Assert.Equal(state == 1 ? "Status for today" : string.Empty, scene.text("S1E5_medbay_terminal_second_line"));
		Assert.Equal(state == 0 ? ">Medbay terminal activated." : string.Empty, typed("init_terminal_string_info"));
	}

	[Fact]
	public void the_generator_toggles_its_variables_and_orders_and_cryo_status_follow_theirs()
	{
		engine game = scene.begin();
		game.globalQuestVariables[230] = 3;
		game.globalQuestVariables[231] = 2;
		medbay();
		scene.click("S1E5_medbay_generator_status");
		Assert.True(shown("generator_screen"));
		Assert.False(shown("system_screen"));
		// Before any toggle, the enable buttons are hidden and the disable buttons are shown.
		Assert.False(shown("S1E5_medbay_enable_hum"));
		scene.click("S1E5_medbay_disable_hum");
		scene.click("S1E5_medbay_disable_med");
		// Disabling sets 228 and 229 to 1, and each toggle swaps which of its pair of buttons is
		// shown.
		Assert.Equal(1, game.globalQuestVariables[228]);
		Assert.Equal(1, game.globalQuestVariables[229]);
		Assert.False(shown("S1E5_medbay_disable_hum"));
		scene.click("S1E5_medbay_enable_hum");
		Assert.Equal(0, game.globalQuestVariables[228]);
		Assert.True(shown("S1E5_medbay_disable_hum"));
		Assert.True(shown("S1E5_medbay_enable_med"));

		scene.click("S1E5_medbay_order_status");
		Assert.True(shown("S1E5_medbay_order_antifreeze"));
		Assert.True(shown("S1E5_medbay_order_cat_food"));
		scene.click("S1E5_medbay_order_cat_food");
		// An order is recorded as a quest action rather than as a variable change.
		Assert.Equal(new[] { "S1E5_medbay_terminal_order_catfood" }, scene.actions());
		game.globalQuestVariables[230] = 2;
		game.globalQuestVariables[231] = 3;
		// With 230 = 2 and 231 = 3, the status screen no longer offers either order.
		scene.click("S1E5_medbay_order_status");
		Assert.False(shown("S1E5_medbay_order_antifreeze"));
		Assert.False(shown("S1E5_medbay_order_cat_food"));

		scene.click("S1E5_medbay_crio_cam_status");
		Assert.Equal(">Cryo camera: frozen,\nantifreeze running out.", typed("crio_info"));
	}

	[Fact]
	public void the_status_reports_four_checks_and_only_all_four_offer_the_print_and_recalibration_answers_later()
	{
		engine game = scene.begin();
		game.globalQuestVariables[206] = 1;
		game.globalQuestVariables[202] = 1;
		game.globalQuestVariables[201] = 1;
		medbay();
		scene.click("S1E5_medbay_pers_status");
		// Each of the four checks reports OK or NOT OK from its own quest variables; with only
		// 206, 202 and 201 set, blood and mind fail.
		Assert.Equal(">Heart: OK, lungs: OK, blood: NOT OK, mind: NOT OK\n>", typed("init_terminal_string_info"));
		Assert.False(shown("S1E5_medbay_get_med_ready"));

		game.globalQuestVariables[204] = 1;
		game.globalQuestVariables[232] = 1;
		// Adding 204, and 232 (the variable an A grade sets), passes all four checks, so the print
		// button appears.
		scene.click("S1E5_medbay_pers_status");
		scene.click("S1E5_medbay_get_med_ready");
		Assert.Equal(new[] { "S1E5_medbay_print_good_result" }, scene.actions());

		scene.click("S1E5_medbay_recaliber_height");
		// Recalibrating moves variable 201 from 1 to 2.
		Assert.Equal(2, game.globalQuestVariables[201]);
		Assert.Equal(">Recalibrating...", typed("init_terminal_string_info"));
		scene.run(1.6f);
		// typed already waited 1.5 s, so the second message appears about 3.1 s after the click.
		Assert.Equal(">Height meter recalibrated.", typed("init_terminal_string_info"));
	}

	static void answer(params int[] answers)
	{
		foreach (int a in answers)
		{
			scene.click("S1E5_medbay_testing_0" + a);
			// 1.1 s passes the one-second guard, so every press is taken.
			scene.run(1.1f);
		}
	}

	[Fact]
	public void the_test_grades_its_answers_from_F_to_A_and_A_marks_the_mind_healthy()
	{
		engine game = scene.begin(signedIn: true);
		medbay();
		scene.click("S1E5_medbay_start_test");
		Assert.True(shown("testing_screen"));
		Assert.False(shown("init_terminal_string_info"));
		Assert.StartsWith(">PSYCHOLOGICAL TEST\n1 - start", typed("test_info"));

		// a second press within a second is not taken
		scene.click("S1E5_medbay_testing_01");
		scene.click("S1E5_medbay_testing_01");
		scene.run(1.1f);
		Assert.StartsWith(">Answer five questions", scene.text("test_info"));

		// Six presses per round; all "1" grades F with a score of 10.
		answer(1, 1, 1, 1, 1, 1);
		Assert.Equal("ST:F", scene.text("S1E5_medbay_secret_status"));
		Assert.EndsWith("Score: 10\n>", typed("test_info"));
		// An E grade reports achievement 5 but leaves 232 at 0.
		answer(3, 1, 1, 1, 3, 2);
		Assert.Equal("ST:E", scene.text("S1E5_medbay_secret_status"));
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_5" }, Social.reported);
		Assert.Equal(0, game.globalQuestVariables[232]);

		// Only an A sets 232 to 1 and records S1E5_psy_victory; pressing 2 afterwards exits.
		answer(3, 2, 3, 3, 3, 3);
		Assert.Equal("ST:A", scene.text("S1E5_medbay_secret_status"));
		Assert.Equal(1, game.globalQuestVariables[232]);
		Assert.Equal(new[] { "S1E5_psy_victory" }, scene.actions());
		answer(2);
		Assert.Equal("S1E5_medbay_terminal_exit", scene.actions()[^1]);
	}

	// ---- the navigation test ----

	static readonly string[] turns = { "leftFull", "leftSmall", "rightFull", "rightSmall" };

	static GameObject navigationTest(float asteroidX)
	{
		// The ship starts at (-2, 0), turned -90°, and its nose is 20 units ahead. The waypoints
		// are at (0, 0) and (0, 1) and the target at (3, 1). The six order slots sit 0.3 apart.
		GameObject root = scene.make("nav_test");
		GameObject orders = scene.make("orders", root);
		for (int i = 0; i < 6; i++)
		{
			scene.make("slot_" + i, orders, i * 0.3f, -2);
		}
		scene.add<SpriteRenderer>("signDirection", root, 0, -3);
		GameObject ship = scene.add<Animator>("ship", root, -2, 0).gameObject;
		ship.transform.eulerAngles = new Vector3(0, 0, -90);
		scene.make("nose", ship).transform.localPosition = new Vector3(0, 20, 0);
		GameObject field = scene.make("fieldObjects", root);
		scene.add<SpriteRenderer>("asti", field, asteroidX, 0);
		scene.make("point", field, 0, 0);
		scene.make("point", field, 0, 1);
		GameObject sprites = scene.make("asti_spr", root);
		for (int i = 0; i < 6; i++)
		{
			scene.add<SpriteRenderer>("sprite", sprites).sprite = new Sprite();
		}
		scene.add<Animator>("scene_target_acquired", root, 3, 1);
		foreach (string name in new[] { "S1E5_nav_test_crash", "S1E5_nav_test_victory" })
		{
			GameObject text = scene.add<TextMesh>(name, root).gameObject;
			text.AddComponent<Animator>();
			scene.add<TextMesh>("shadow", text).gameObject.AddComponent<Animator>();
		}
		// The close collider sits at the scene's top level, not under the root; the tests check
		// that it is disabled during a flight result.
		scene.add<BoxCollider2D>("action_interface_close");
		foreach (string name in turns)
		{
			scene.button(name, root);
		}
		scene.button("startEngine", root);
		scene.button("cancelCommand", root);
		root.AddComponent<S1E5_nav_test>();
		scene.run(0.1f);
		return ship;
	}

	static Transform slot(int i)
	{
		// Slot i is the i-th child of "orders"; each arrow placed in it is a child of that slot.
		return GameObject.Find("orders").transform.GetChild(i);
	}

	/// <summary>One order a frame, as a player gives them.</summary>
	static void give(params string[] orders)
	{
		foreach (string order in orders)
		{
			scene.click(order);
			scene.run(0.05f);
		}
	}

	[Fact]
	public void six_orders_queue_as_arrows_and_cancel_takes_back_the_last()
	{
		scene.begin();
		navigationTest(0);
		give("leftFull", "rightSmall");
		// A full turn adds two arrows and a small turn one; left arrows are flipped on x.
		Assert.Equal(2, slot(0).childCount);
		Assert.True(slot(0).GetChild(0).GetComponent<SpriteRenderer>().flipX);
		Assert.Equal(1, slot(1).childCount);
		Assert.False(slot(1).GetChild(0).GetComponent<SpriteRenderer>().flipX);

		give("cancelCommand");
		Assert.Equal(0, slot(1).childCount);
		give("leftSmall", "rightFull", "rightFull", "leftSmall", "rightSmall", "leftFull");
		// Seven orders after the cancel: slots 0 to 5 show 2, 1, 2, 2, 1, 1 arrows, and the
		// seventh (leftFull) is dropped because all six slots are full.
		Assert.Equal(new[] { 2, 1, 2, 2, 1, 1 }, System.Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5 }, i => slot(i).childCount));
		give("cancelCommand");
		Assert.Equal(0, slot(5).childCount);
		// Cancel clears only the last filled slot.
		Assert.Equal(1, slot(4).childCount);
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(6, false)]
	public void the_ship_turns_at_the_waypoints_to_the_target_and_leaving_slot_6_empty_is_a_great_victory(int orders, bool great)
	{
		engine game = scene.begin(signedIn: true);
		// At x -5 the asteroid lies behind the ship, off its path.
		GameObject ship = navigationTest(-5);
		string[] queue = { "leftFull", "rightFull", "leftSmall", "leftSmall", "leftSmall", "leftSmall" };
		give(queue[..orders]);
		scene.click("startEngine");
		// 200 frames of 0.05 s bring the ship to the first waypoint, where it has turned to 0°.
		scene.run(10, 0.05f);
		Assert.Equal(0, ship.transform.position.x, 0.05f);
		Assert.Equal(0, ship.transform.eulerAngles.z, 0.01f);

		scene.run(19, 0.05f);
		Assert.True(Vector2.Distance(ship.transform.position, new Vector2(3, 1)) < 0.05f);
		Assert.Equal("TARGET REACHED\nNAVIGATION TEST PASSED", scene.text("S1E5_nav_test_victory"));
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		// Two orders leave slot 6 empty, which reports achievement 4; six orders fill it, and
		// nothing is reported.
		Assert.Equal(great ? new[] { "YOUR_ACHIEVEMENT_ID_4" } : new string[0], Social.reported);
		scene.run(3, 0.05f);
		// The victory action is recorded only after three more seconds.
		Assert.Equal(new[] { "S1E5_nav_test_victory" }, scene.actions());
	}

	[Fact]
	public void the_ship_crashes_on_an_asteroid_or_stops_at_a_waypoint_with_no_turn_and_is_reset()
	{
		scene.begin();
		// At x -1 the asteroid lies between the start at x -2 and the first waypoint, so the crash
		// comes within 2.5 s.
		GameObject ship = navigationTest(-1);
		give("leftFull", "startEngine");
		scene.run(2.5f, 0.05f);
		Assert.True(scene.playing(ship, "S1E5_nav_test_ship_explosion"));
		Assert.Equal("COLLISION\nTHE SHIP IS LOST", scene.text("S1E5_nav_test_crash"));
		scene.click("cancelCommand");
		scene.run(2.5f, 0.05f);
		Assert.Equal(" ", scene.text("S1E5_nav_test_crash"));
		Assert.True(ship.transform.position == new Vector3(-2, 0, 0));
		Assert.True(scene.playing(ship, "S1E5_nav_test_ship_normal"));
		// Resetting puts the ship back at (-2, 0) but keeps the queued leftFull, shown by its two
		// arrows.
		Assert.Equal(2, slot(0).childCount);

		scene.begin();
		ship = navigationTest(-5);
		scene.click("startEngine");
		scene.run(6, 0.05f);
		// With no orders the ship stops at the first waypoint, reports the failure and is reset
		// 2.5 s later.
		Assert.Equal("NO ORDERS LEFT\nTHE TARGET IS NOT REACHED", scene.text("S1E5_nav_test_crash"));
		Assert.Equal(0, ship.transform.position.x, 0.05f);
		scene.run(2.5f, 0.05f);
		Assert.True(ship.transform.position == new Vector3(-2, 0, 0));

		// a crash past x 2.5 on the way to the target: the reset lets the next flight win
		scene.begin();
		ship = navigationTest(-5);
		Transform asteroid = GameObject.Find("asti").transform;
		// At (2.8, 1) the asteroid sits just before the target, so the crash comes about 22 s in.
		asteroid.position = new Vector3(2.8f, 1, 0);
		give("leftFull", "rightFull", "startEngine");
		scene.run(22, 0.05f);
		Assert.Equal("COLLISION\nTHE SHIP IS LOST", scene.text("S1E5_nav_test_crash"));
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		scene.run(2.5f, 0.05f);
		// The close collider stays disabled until the 2.5 s reset has passed.
		Assert.True(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		asteroid.position = new Vector3(-5, 0, 0);
		// The kept queue flies again with the asteroid moved out of the way and reaches the
		// target.
		give("startEngine");
		scene.run(29, 0.05f);
		Assert.Equal("TARGET REACHED\nNAVIGATION TEST PASSED", scene.text("S1E5_nav_test_victory"));
	}
}
