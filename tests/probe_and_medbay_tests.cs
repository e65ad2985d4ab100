/*
 * Tests for the episode 4 and 5 minigame scripts. Each test starts a fresh world with scene.begin,
 * builds the named objects and fields a script uses, runs the loop briefly, then clicks, triggers
 * or waits. Results are read from animator states, TextMesh text, active flags, global quest
 * variables and the quest actions found in the log. Quest state lives in
 * game.globalQuestVariables, and some tests hand that same array to a second begin to see what
 * survives a restart.
 */
using UnityEngine;
using Xunit;

/// <summary>Episodes 4 and 5: the rotor panel, the navigation console, the probe computer, the order
/// terminal, the time-warp screen, the crystals, the medbay terminal and the navigation test.</summary>
public class probe_and_medbay_tests
{
	/// <summary>
	/// Builds a holder called name under parent and gives it count active children, bar_0 onward,
	/// each with an Animator. It returns the children; callers reach the holder by its name or as a
	/// child of its parent.
	/// </summary>
	static GameObject[] bars(string name, GameObject parent, int count = 10)
	{
		GameObject pb = scene.make(name, parent);
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			all[i] = scene.add<Animator>("bar_" + i, pb).gameObject;
		}
		return all;
	}

	/// <summary>
	/// Counts the children whose own active flag is set, so ten bars with three switched off gives
	/// 7.
	/// </summary>
	static int lit(GameObject pb)
	{
		int count = 0;
		for (int i = 0; i < pb.transform.childCount; i++)
		{
			count += pb.transform.GetChild(i).gameObject.activeSelf ? 1 : 0;
		}
		return count;
	}

	static void clicks(string button, int times)
	{
		for (int i = 0; i < times; i++)
		{
			scene.click(button);
		}
	}

	// ---- the rotor panel ----

	[Fact]
	public void rotors_cycle_1_to_4_and_each_of_the_four_combinations_fires_its_action_on_activate()
	{
		scene.begin();
		S1E4_minigame_warehouse_panel panel = scene.add<S1E4_minigame_warehouse_panel>("panel");
		panel.rotor01 = scene.add<Animator>("rotor_1", panel.gameObject).gameObject;
		panel.rotor02 = scene.add<Animator>("rotor_2", panel.gameObject).gameObject;
		panel.rotor03 = scene.add<Animator>("rotor_3", panel.gameObject).gameObject;
		panel.lamp = scene.add<Animator>("lamp", panel.gameObject).gameObject;
		foreach (string name in new[] { "rotor_01", "rotor_02", "rotor_03", "activateButton" })
		{
			scene.button(name, panel.gameObject);
		}
		scene.run(0.1f);
		Assert.True(scene.playing(panel.rotor01, "S1E4_warehouse_panel_pos_01_01"));

		int[] state = { 1, 1, 1 };
		// Each row gives the positions for rotors 1 to 3 and the action activate should log. A
		// null action means none is expected, so the first row checks that 1-1-1 does nothing.
		string[][] combinations = {
			new[] { "1", "1", "1", null }, new[] { "3", "1", "2", "S1E4_warehouse_activate_ladder" },
			new[] { "1", "2", "3", "S1E4_warehouse_activate_red_light" }, new[] { "4", "4", "4", "S1E4_warehouse_activate_crane_up" },
			new[] { "2", "3", "1", "S1E4_warehouse_activate_crane_down" } };
		foreach (string[] combination in combinations)
		{
			for (int r = 0; r < 3; r++)
			{
				int target = int.Parse(combination[r]);
				// Counts forward clicks on a four-step cycle that wraps from 4 to 1: going from 1
				// to 3 takes (3-1+4)%4 = 2, going from 4 to 2 takes 2 by way of 1, and 1 to 1
				// takes none.
				clicks("rotor_0" + (r + 1), (target - state[r] + 4) % 4);
				state[r] = target;
			}
			Assert.True(scene.playing(panel.rotor03, "S1E4_warehouse_panel_pos_03_0" + combination[2]));
			// actions rereads the whole log, so the count taken before activate shows whether this
			// press added an entry.
			int before = scene.actions().Count;
			scene.click("activateButton");
			Assert.Equal(combination[3] == null ? before : before + 1, scene.actions().Count);
			if (combination[3] != null)
			{
				Assert.Equal(combination[3], scene.actions()[^1]);
				Assert.True(scene.playing(panel.lamp, "S1E4_warehouse_panel_lamp_working"));
			}
		}
	}

	// ---- the navigation console ----

	static void navigation(engine game, int speed)
	{
		// Quest variables 170 to 173 seed speed, gradient, tangage and course in that order, as
		// the check reads them back. They are set before the console is added.
		game.globalQuestVariables[170] = speed;
		game.globalQuestVariables[171] = 5;
		game.globalQuestVariables[172] = 5;
		game.globalQuestVariables[173] = 5;
		S1E4_nav_comp nav = scene.add<S1E4_nav_comp>("nav_comp");
		nav.monitoring_01 = scene.add<TextMesh>("monitor_1", nav.gameObject).gameObject;
		nav.monitoring_02 = scene.add<TextMesh>("monitor_2", nav.gameObject).gameObject;
		foreach (string parameter in new[] { "speed", "gradient", "tangage", "course" })
		{
			// The bar holder becomes child 0 of the parameter object, which shown relies on.
			bars("pb", scene.make(parameter, nav.gameObject));
			scene.button(parameter + "_plus", nav.gameObject, "nav%" + parameter + "%plus");
			scene.button(parameter + "_minus", nav.gameObject, "nav%" + parameter + "%minus");
		}
		scene.button("check", nav.gameObject);
		// Its enabled flag tells the tests whether the console can still be closed.
		scene.add<BoxCollider2D>("action_interface_close");
		scene.run(0.1f);
	}

	static int shown(string parameter)
	{
		return lit(GameObject.Find(parameter).transform.GetChild(0).gameObject);
	}

	[Fact]
	public void navigation_parameters_stay_within_1_to_10_and_slowing_from_above_8_to_below_2_wins()
	{
		// Starting from 9, nine clicks down would reach 0 and six clicks up on gradient would
		// reach 11, but the displays stop at 1 and 10.
		engine game = scene.begin();
		navigation(game, 9);
		Assert.Equal(9, shown("speed"));
		clicks("speed_minus", 9);
		clicks("gradient_plus", 6);
		Assert.Equal(1, shown("speed"));
		Assert.Equal(10, shown("gradient"));

		// The check writes the values back and logs victory for a speed taken from 9 down to 1. It
		// also blocks closing and leaves the controls dead, so speed_plus still shows 1.
		scene.click("check");
		Assert.Equal(new[] { 1, 10, 5, 5 }, game.globalQuestVariables[170..174]);
		Assert.Equal(new[] { "S1E4_nav_comp_victory" }, scene.actions());
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		scene.click("speed_plus");
		Assert.Equal(1, shown("speed"));
	}

	[Theory]
	[InlineData(9, 0, "S1E4_nav_comp_fast_speed")]
	[InlineData(5, 4, "S1E4_nav_comp_exit")]
	public void a_check_that_does_not_win_fails_on_speed_or_leaves(int speed, int slower, string action)
	{
		// A speed left at 9 fails as too fast. A speed of 5 lowered to 1 never started above 8, so
		// it only exits. Either way closing stays allowed.
		engine game = scene.begin();
		navigation(game, speed);
		clicks("speed_minus", slower);
		scene.click("check");
		Assert.Equal(new[] { action }, scene.actions());
		Assert.True(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
	}

	// ---- the probe computer ----

	static void probe(engine game)
	{
		// The six controls share a parent, so their removal can be seen as "controls" vanishing.
		// The component is added last, once every child it is tested against exists.
		GameObject root = scene.make("probe");
		GameObject controls = scene.make("controls", root);
		for (int i = 1; i <= 6; i++)
		{
			scene.button("S1E4_probe_comp_control_0" + i, controls);
		}
		bars("pb", root);
		scene.terminal("init_terminal_string_info", root);
		scene.terminal("protocol10_info", root);
		scene.add<TextMesh>("S1E4_probe_comp_second_line", root);
		root.AddComponent<S1E4_probe_comp>();
		scene.run(0.1f);
	}

	[Fact]
	public void each_control_spends_its_charge_shown_after_the_bar_and_the_charge_stops_at_1()
	{
		engine game = scene.begin();
		game.globalQuestVariables[176] = 30;
		probe(game);
		// With variable 177 unset, control 06 and the protocol text cannot be found.
		Assert.Equal("CHARGE: 30%", scene.text("S1E4_probe_comp_second_line"));
		Assert.Null(GameObject.Find("S1E4_probe_comp_control_06"));
		Assert.Null(GameObject.Find("protocol10_info"));

		scene.click("S1E4_probe_comp_control_05");
		scene.click("S1E4_probe_comp_control_01");
		// Variable 176 drops to 25 as soon as the clicks land, but the second line keeps 30% until
		// the bar has run. The range below allows for frame timing mid-run.
		Assert.Equal(25, game.globalQuestVariables[176]);
		scene.run(0.2f);
		Assert.InRange(lit(GameObject.Find("pb")), 2, 5);
		Assert.Equal("CHARGE: 30%", scene.text("S1E4_probe_comp_second_line"));
		scene.run(0.6f);
		Assert.Equal("CHARGE: 5%", scene.text("S1E4_probe_comp_second_line"));
		Assert.Equal(0, lit(GameObject.Find("pb")));

		scene.click("S1E4_probe_comp_control_04");
		// Spending past the floor leaves the charge at 1. At 1%, a later control is refused with a
		// message and no new action.
		Assert.Equal(1, game.globalQuestVariables[176]);
		Assert.Equal(new[] { "S1E4_probe_terminal_uncharge" }, scene.actions());
		scene.run(1);
		// The terminal types its text over time, and TrimEnd drops any trailing underscores from
		// the typed string.
		Assert.Equal(">Warning: the battery is almost\nempty.", scene.text("init_terminal_string_info").TrimEnd('_'));
		Assert.Equal("CHARGE: 1%", scene.text("S1E4_probe_comp_second_line"));

		scene.click("S1E4_probe_comp_control_01");
		scene.run(1);
		Assert.Equal(">Not enough energy.", scene.text("init_terminal_string_info").TrimEnd('_'));
		Assert.Single(scene.actions());
	}

	[Fact]
	public void the_panels_open_through_their_quest_states_and_protocol_10_replaces_the_controls()
	{
		// signedIn lets achievements reach Social.reported, and variable 177 at 1 makes control 06
		// available.
		engine game = scene.begin(signedIn: true);
		game.globalQuestVariables[177] = 1;
		probe(game);

		scene.click("S1E4_probe_comp_control_02");
		Assert.Equal(1, game.globalQuestVariables[174]);
		scene.run(1);
		Assert.Equal(">The panel is already open.", scene.text("init_terminal_string_info").TrimEnd('_'));

		string[] service = { ">The service panel is blocked.", ">No access to the service\npanel.", ">The service panel is already\nopen." };
		// The message follows the value of variable 175 at the click. The loop resets it before
		// each click, so only the last click, made at 2, leaves it at 3.
		for (int state = 0; state < 3; state++)
		{
			game.globalQuestVariables[175] = state;
			scene.click("S1E4_probe_comp_control_03");
			scene.run(1);
			Assert.Equal(service[state], scene.text("init_terminal_string_info").TrimEnd('_'));
		}
		Assert.Equal(3, game.globalQuestVariables[175]);

		scene.click("S1E4_probe_comp_control_06");
		scene.run(1);
		// Protocol 10 first prints a loading line. About two seconds later the controls are gone
		// and achievement 2 is reported, and two seconds after that the protocol text is typed.
		Assert.Equal(">Loading protocol 10...", scene.text("init_terminal_string_info").TrimEnd('_'));
		scene.run(2.1f);
		Assert.Null(GameObject.Find("controls"));
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_2" }, Social.reported);
		scene.run(2);
		Assert.StartsWith(">Protocol 10: if the probe loses contact", scene.text("protocol10_info"));
	}

	// ---- the order terminal ----

	static void orderTerminal()
	{
		GameObject root = scene.make("order_terminal");
		GameObject controls = scene.make("controls", root);
		for (int line = 1; line <= 4; line++)
		{
			for (int control = 1; control <= 3; control++)
			{
				int k = (line - 1) * 3 + control - 1;
				// Only two buttons are offset: k 6 by 1.5 in x and k 1 by -0.3 in y. The layout
				// check still expects all twelve placed at those spacings, such as k 7 at (1.5,
				// -0.3) and k 11 at (1.5, -1.5).
				scene.button("S1E4_order_line_0" + line + "_control_0" + control, controls, string.Empty, k == 6 ? 1.5f : 0, k == 1 ? -0.3f : 0);
			}
		}
		// The readout's Animator starts disabled; the tests take it being enabled as the sign that
		// a code was accepted.
		scene.add<TextMesh>("S1E4_order_num", root).gameObject.AddComponent<Animator>().enabled = false;
		scene.button("S1E4_order_check", root);
		scene.add<BoxCollider2D>("action_interface_close");
		root.AddComponent<S1E4_terminal_order>();
		scene.run(0.1f);
	}

	static void order(params int[] controls)
	{
		for (int line = 1; line <= 4; line++)
		{
			scene.click("S1E4_order_line_0" + line + "_control_0" + controls[line - 1]);
		}
		scene.click("S1E4_order_check");
	}

	[Fact]
	public void the_order_controls_are_laid_out_in_columns_of_six_and_the_right_code_wins()
	{
		scene.begin();
		orderTerminal();
		Transform controls = GameObject.Find("controls").transform;
		for (int k = 0; k < 12; k++)
		{
			Assert.True(controls.GetChild(k).position == new Vector3(1.5f * (k / 6), -0.3f * (k % 6), 0));
		}
		Assert.Equal("XXX-XX-XXXX-X", scene.text("S1E4_order_num"));

		order(1, 1, 1, 1);
		Assert.Equal("DFD-ST-ZX32-S", scene.text("S1E4_order_num"));
		Assert.Equal(new[] { "S1E4_terminal_order_victory" }, scene.actions());
		Assert.True(GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled);
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		scene.click("S1E4_order_line_01_control_02");
		Assert.Equal("DFD-ST-ZX32-S", scene.text("S1E4_order_num"));
	}

	[Fact]
	public void a_wrong_code_does_nothing_and_the_other_code_wins_only_on_the_first_try()
	{
		engine game = scene.begin();
		orderTerminal();
		order(3, 2, 1, 2);
		Assert.Equal("KRT-AA-ZX32-XS", scene.text("S1E4_order_num"));
		Assert.False(GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled);
		order(2, 2, 1, 2);
		// Code 2-2-1-2 is accepted on its first entry: it sets variable 178 to 1 and starts the
		// readout, without logging an action.
		Assert.Equal(1, game.globalQuestVariables[178]);
		Assert.True(GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled);
		Assert.Empty(scene.actions());

		// Arrays are references, so the new engine holds this same array with 178 already at 1,
		// and the same code is then only shown.
		int[] saved = game.globalQuestVariables;
		scene.begin().globalQuestVariables = saved;
		orderTerminal();
		order(2, 2, 1, 2);
		Assert.Equal("C64-AA-ZX32-XS", scene.text("S1E4_order_num"));
		Assert.False(GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled);
	}

	// ---- the time-warp screen ----

	[Fact]
	public void the_warp_screen_spawns_two_particles_every_tenth_of_a_second_and_its_buttons_send_their_change()
	{
		scene.begin();
		S1E5_ada_time warp = scene.add<S1E5_ada_time>("ada_time");
		warp.fx_pool = scene.make("fx_pool", warp.gameObject);
		for (int i = 0; i < 3; i++)
		{
			GameObject fx = scene.add<Animator>("fx", warp.fx_pool).gameObject;
			fx.AddComponent<SpriteRenderer>();
			fx.AddComponent<destroySound>().destroyTime = 0.5f;
			fx.GetComponent<destroySound>().enabled = false;
		}
		warp.lay_01 = scene.make("layer_1", warp.gameObject);
		warp.lay_02 = scene.make("layer_2", warp.gameObject);
		warp.lay_03 = scene.make("layer_3", warp.gameObject);
		warp.lay_04 = scene.make("layer_4", warp.gameObject);
		GameObject past = scene.button("past", scene.make("buttons", warp.gameObject));
		past.AddComponent<S1E5_ada_time_button>();
		scene.make("frame", past);
		scene.add<Animator>("fx", past);

		// Two spawns every 0.1 s over 2 s make about 40 clones, but each lives 0.5 s, so only
		// about 10 are alive at once. The range allows for frame edges, and the pool still holds
		// its 3 templates.
		scene.run(2);
		Assert.InRange(scene.count("fx(Clone)"), 10, 12);
		Assert.Equal(3, warp.fx_pool.transform.childCount);
		Assert.All(PlayerLoop.objects.FindAll(o => o.name == "fx(Clone)"), fx => Assert.True(fx.GetComponent<destroySound>().enabled));

		PlayerLoop.click(past);
		Assert.Equal(new[] { "S1E5_ADA_CHANGE_past" }, scene.actions());

		// no hover on a phone; on a desktop it lights the button
		PlayerLoop.enter(past);
		// scene.begin set the platform to Android for this first hover.
		Assert.False(scene.playing(past.transform.GetChild(1).gameObject, "S1E5_warp_bt_fx_02"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		PlayerLoop.enter(past);
		Assert.True(scene.playing(past.transform.GetChild(1).gameObject, "S1E5_warp_bt_fx_02"));
		PlayerLoop.exit(past);
		Assert.True(scene.playing(past.transform.GetChild(1).gameObject, "S1E5_warp_bt_fx"));
	}

	// ---- the crystals ----

	static S1E5_crystal_minigame crystals()
	{
		// Nothing here is assigned to minigame fields, so the names are what link these objects to
		// it. crystal_01 and crystal_target both sit at (1, 0).
		scene.add<Animator>("device");
		scene.add<Animator>("ring").gameObject.AddComponent<BoxCollider2D>();
		scene.make("fill", scene.make("progress_bar_sound"));
		scene.add<Animator>("readyFx");
		scene.add<Animator>("glow", scene.make("crystal", scene.make("crystals")));
		foreach (string name in new[] { "crystal_01", "crystal_target" })
		{
			scene.add<Animator>(name, null, 1, 0).gameObject.AddComponent<S1E5_minigame_crystal_item>();
		}
		scene.add<Animator>("S1E5_flashback_ada_magic");
		S1E5_crystal_minigame game = scene.add<S1E5_crystal_minigame>("S1E5_crystal_minigame");
		scene.run(0.1f);
		return game;
	}

	static float charge()
	{
		// The fill shrinks as charge builds: an x scale of 0.15 reads as a charge of 0.85, and
		// full scale reads as 0.
		return 1 - GameObject.Find("progress_bar_sound").transform.GetChild(0).localScale.x;
	}

	static Collider2D collider(string name)
	{
		return GameObject.Find(name).GetComponent<Collider2D>();
	}

	[Fact]
	public void rings_go_out_every_five_seconds_and_the_crystals_answer_the_first_ring()
	{
		scene.begin();
		crystals();
		scene.run(1);
		Assert.Equal(1, scene.count("firstRing"));
		Assert.True(scene.playing(GameObject.Find("device"), "S1E5_minigame_crystal_bump_on"));
		scene.run(5);
		Assert.Equal(2, scene.count("firstRing"));

		// A ring reaching a crystal bumps it and starts that crystal's own ring at speed 2.2. The
		// device's ring on the target adds nothing.
		PlayerLoop.trigger(GameObject.Find("crystal_01"), collider("firstRing"));
		Assert.True(scene.playing(GameObject.Find("crystal_01"), "S1E5_minigame_crystal_bump_on"));
		Animator answer = GameObject.Find("crystal_01_ring").GetComponent<Animator>();
		Assert.Equal(2.2f, answer.speed);
		Assert.True(scene.playing(answer.gameObject, "S1E5_crystal_minigame_ring_on_green"));

		PlayerLoop.trigger(GameObject.Find("crystal_target"), collider("firstRing"));
		Assert.Equal(0f, charge());
	}

	[Fact]
	public void fast_hits_on_the_target_stack_the_charge_decays_and_a_charge_above_1_wins_once()
	{
		scene.begin();
		crystals();
		scene.run(1);
		PlayerLoop.trigger(GameObject.Find("crystal_01"), collider("firstRing"));
		GameObject target = GameObject.Find("crystal_target");
		for (int i = 0; i < 5; i++)
		{
			PlayerLoop.trigger(target, collider("crystal_01_ring"));
		}
		Assert.Equal(0.85f, charge(), 0.001f);
		Assert.True(scene.playing(target, "S1E5_minigame_crystal_bump_white"));
		// 0.015 every 0.2 s
		scene.run(1);
		// One second is five decay steps: 0.85 - 5 x 0.015 = 0.775. The upper bound allows for
		// only four steps, 0.79.
		Assert.InRange(charge(), 0.774f, 0.791f);
		Assert.False(scene.playing(GameObject.Find("S1E5_flashback_ada_magic"), "S1E5_ada_magic_started"));

		for (int i = 0; i < 4; i++)
		{
			PlayerLoop.trigger(target, collider("crystal_01_ring"));
		}
		// Four more answers push the charge past 1, which starts the flashback and shows the fill
		// at zero scale. A further hit and six more seconds still give one victory and leave one
		// firstRing.
		Assert.True(scene.playing(GameObject.Find("S1E5_flashback_ada_magic"), "S1E5_ada_magic_started"));
		Assert.Equal(0f, GameObject.Find("progress_bar_sound").transform.GetChild(0).localScale.x);
		PlayerLoop.trigger(target, collider("crystal_01_ring"));
		scene.run(6);
		Assert.Equal(new[] { "S1E5_crystal_minigame_victory" }, scene.actions());
		Assert.Equal(1, scene.count("firstRing"));
	}

	// ---- the crystal panel ----

	[Fact]
	public void the_crystal_panel_lights_each_variables_range_and_all_ten_lit_win()
	{
		engine game = scene.begin();
		game.globalQuestVariables[234] = 2;
		game.globalQuestVariables[237] = 4;
		GameObject[] pb = bars("pb", null);
		for (int i = 1; i <= 4; i++)
		{
			GameObject slot = scene.add<Animator>("S1E5_crystal_panel_slot_0" + i).gameObject;
			slot.AddComponent<BoxCollider2D>();
		}
		scene.add<BoxCollider2D>("action_interface_close");
		scene.add<S1E5_crystal_panel>("S1E5_crystal_panel");
		S1E5_crystal_panel_recount recount = scene.add<S1E5_crystal_panel_recount>("slot_animation");
		scene.run(0.1f);
		// With 234 at 2, 237 at 4 and the other two at 0, the first three and the last four bars
		// are lit.
		Assert.Equal(new[] { true, true, true, false, false, false, true, true, true, true }, System.Array.ConvertAll(pb, bar => bar.activeSelf));

		game.globalQuestVariables[235] = 1;
		game.globalQuestVariables[236] = 2;
		// Raising 235 and 236 and recounting lights all ten bars. Every bar blinks, slot 3 and
		// closing are disabled, and victory follows about two seconds later.
		recount.recountBar();
		Assert.All(pb, bar => Assert.True(scene.playing(bar, "blink_planet_target")));
		Assert.False(GameObject.Find("S1E5_crystal_panel_slot_03").GetComponent<BoxCollider2D>().enabled);
		Assert.False(GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled);
		scene.run(2.1f);
		Assert.Equal(new[] { "S1E5_crystal_panel_victory" }, scene.actions());
	}
}
