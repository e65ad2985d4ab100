/*
 * Runs an eight-tile puzzle panel, or a paged objectives list, chosen by quest variable 108 when
 * initCurrentMiniGame is called. Initialisation records each tile's home local position, applies
 * the variant's scales and sprites, and scrambles the tiles. Tile clicks go through checkButton,
 * which sets per-tile world targets and isMoving flags that Update animates until every tile snaps
 * into place. Variants 1 and 3 keep slotButtons, a slot-to-tile map, in step with each animated
 * move, while variants 0 and 2 work on positions alone. Victory is judged only when the switch
 * button is pressed, by comparing local positions with the recorded homes, and ends with a USE
 * action sent to the engine after a short blink.
 */
using UnityEngine;
/// <summary>
/// Expects eight scene objects named S1E3_hand_icon1 to S1E3_hand_icon8, each with a SpriteRenderer
/// on its first child and an Animator with normal and blink_planet_target states; game_interface,
/// engine and textBase are reached through their Instance singletons.
/// </summary>
public class bartonHandIngame : MonoBehaviour
{
	void Start ()
	{
	}

	/// <summary>
	/// Must run before any click or Update work on the tiles, since it fills bartonButtons; calling
	/// it again restarts the puzzle. Flags are cleared first so that an earlier victory or close no
	/// longer blocks checkButton.
	/// </summary>
	public void initCurrentMiniGame()
	{
		closing = false;
		isVictory = false;
		pressed = false;
		selected = false;

		// Raised here and lowered only by setVictoryNow or the close button.
		game_interface.Instance.bartonHandisOn = true;
		minigameType = engine.Instance.globalQuestVariables[108];

		// Variant 4 plays exactly like variant 2, so it is folded into it before anything else
		// branches on the type.
		if(minigameType == 4)
		{
			minigameType = 2;
		}

		// Variant 50 is the objectives list: the tiles are never looked up or scrambled, and only
		// the switch and close buttons do anything.
		if(minigameType == 50)
		{
			connectionScreen.SetActive(false);
			objectivesScreen.SetActive(true);
			showCurrentTasks(0);
			return;
		}
		else
		{
			connectionScreen.SetActive(true);
			objectivesScreen.SetActive(false);
		}

		for(int i = 0; i < bartonButtons.Length; i++)
		{
			// Array index i is tile number i+1 and stays that tile's identity for every later
			// check. Sprite and flips are reset because variants 2 and 3 replace them.
			bartonButtons[i] = GameObject.Find("S1E3_hand_icon" + (i+1));
			bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = normSprite;
			bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
			bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = false;
			// Slot i starts out holding tile i; variants 1 and 3 permute this map while
			// scrambling.
			slotButtons[i] = i;

			// The array starts as zero vectors, so on the first run the scene's current layout
			// becomes the home. On later runs the tile is first put back at its recorded home, and
			// the next line then reads that same home back unchanged.
			if(initPositions[i] != new Vector3(0,0,0))
			{
				bartonButtons[i].transform.localPosition = initPositions[i];
			}

			initPositions[i] = bartonButtons[i].transform.localPosition;
			bartonButtons[i].GetComponent<Animator>().Play("normal");
			isMoving[i] = false;
		}

		// Scrambling comes last, after every home is recorded, because the placement loops in
		// randomizing read initPositions.
		setButtonsType();
	}

	/// <summary>
	/// Rebuilds the compacted task list from game_interface on every call and writes up to three
	/// entries, starting at index taskStep, into the children of objectivesScreen. Example: with
	/// five tasks and taskStep 3, tasks 3 and 4 fill the first two lines and the third stays blank.
	/// </summary>
	void showCurrentTasks(int taskStep)
	{
		currentTaskStep = taskStep;

		// Every line is blanked first so that text from an earlier, longer page does not linger.
		for(int i = 0; i < objectivesScreen.transform.childCount; i++)
		{
			objectivesScreen.transform.GetChild(i).GetComponent<TextMesh>().text = " ";
		}

		for(int i = 0; i < bartonTasks.Length; i++)
		{
			bartonTasks[i] = null;
		}

		taskCount = 0;

		// Null and empty entries are skipped, so taskCount counts real tasks and bartonTasks holds
		// them without gaps.
		for(int i = 0; i < game_interface.Instance.tasks.Length; i++)
		{
			if(game_interface.Instance.tasks[i] != string.Empty && game_interface.Instance.tasks[i] != null)
			{
				bartonTasks[taskCount] = game_interface.Instance.tasks[i];
				taskCount++;
			}
		}

		int k = 0;

		// k counts written lines separately from i, so text always fills the children from the
		// top. Each line is a dash plus the text looked up from the task name with the S1E1_tasks_
		// prefix.
		for(int i = taskStep; i < (taskStep + 3) && i < bartonTasks.Length; i++)
		{
			if(bartonTasks[i] != null)
			{
				objectivesScreen.transform.GetChild(k).GetComponent<TextMesh>().text = "- " + textBase.Instance.getTextByID("S1E1_tasks_" + bartonTasks[i], 33);
				k++;
			}
		}
	}

	/// <summary>
	/// Pages forward three tasks at a time and wraps to the start; with three or fewer tasks
	/// everything already fits and nothing changes. Example with seven tasks: 0, then 3, then 6,
	/// and since 6 + 3 = 9 is not below 7, back to 0.
	/// </summary>
	void switchTasks()
	{
		if(taskCount < 4)
		{
			return;
		}

		if((currentTaskStep + 3) < taskCount)
		{
			showCurrentTasks(currentTaskStep + 3);
		}
		else if((currentTaskStep + 3) >= taskCount)
		{
			showCurrentTasks(0);
		}
	}

	/// <summary>
	/// Moves every tile whose isMoving flag is set toward its world-space target at realSpeed units
	/// per second, scaled by Time.deltaTime so speed does not depend on frame rate.
	/// </summary>
	void Update ()
	{
		for(int i = 0; i < bartonButtons.Length; i++)
		{
			if(isMoving[i])
			{
				movingNow = true;
				var step = realSpeed * Time.deltaTime;
				bartonButtons[i].transform.position = Vector2.MoveTowards(bartonButtons[i].transform.position, targetPositions[i], step);

				// Within 0.02 the tile is snapped onto the target, so its position matches exactly
				// rather than approximately; the placement checks compare positions with exact
				// equality.
				if (Vector2.Distance(bartonButtons[i].transform.position, targetPositions[i]) < 0.02)
				{
					isMoving[i] = false;
					bartonButtons[i].transform.position = targetPositions[i];
				}
			}
		}

		// movingNow stays true from the first moving frame until checkOnPlace finds every tile at
		// rest, and checkButton ignores clicks meanwhile.
		if(movingNow)
		{
			checkOnPlace();
		}
	}

	/// <summary>
	/// Recomputes movingNow from all isMoving flags. Only once the last tile has stopped does
	/// variant 0 repaint its red and green feedback, which also overwrites the yellow selection
	/// colour.
	/// </summary>
	void checkOnPlace()
	{
		movingNow = false;

		for(int i = 0; i < bartonButtons.Length; i++)
		{
			if(isMoving[i])
			{
				movingNow = true;
			}
		}

		if(!movingNow)
		{
			if(minigameType == 0)
			{
				checkCorrection();
			}
		}
	}

	/// <summary>
	/// Sizes are reset to the default first so a variant's scales never carry over from an earlier
	/// run; variant 0 keeps the default look, and types other than 0 to 3 are not scrambled.
	/// </summary>
	void setButtonsType()
	{
		setNormalSizes();

		if(minigameType == 0)
		{
			randomizing();
		}
		else if(minigameType == 1)
		{
			setMinigame1Buttons();
			randomizing();
		}
		else if(minigameType == 2)
		{
			setMinigame2Buttons();
			randomizing();
		}
		else if(minigameType == 3)
		{
			setMinigame3Buttons();
			randomizing();
		}
	}

	/// <summary>
	/// Variants 0 and 2 swap tile world positions directly, while variants 1 and 3 shuffle the
	/// slotButtons map with the same moves the player has and then place each tile at its slot's
	/// home, so their start is always reachable with those moves.
	/// </summary>
	void randomizing()
	{
		if(minigameType == 0)
		{
			// Thirty swaps of two distinct tiles; with int bounds Random.Range excludes 8, so
			// indices run 0 to 7, and second is redrawn until it differs from first.
			for(int i = 0; i < 30; i++)
			{
				int first = Random.Range(0, 8);
				int second = -1;
				while(second == -1)
				{
					second = Random.Range(0, 8);
					if(second == first)
					{
						second = -1;
					}
				}

				Vector3 oldVector = bartonButtons[first].transform.position;
				bartonButtons[first].transform.position = bartonButtons[second].transform.position;
				bartonButtons[second].transform.position = oldVector;
			}

			// Paints the starting red and green feedback so the player sees which tiles are out of
			// place.
			checkCorrection();
		}

		if(minigameType == 1)
		{
			for(int i = 0; i < 30; i++)
			{
				minigame1RndMove(Random.Range(0,5));
			}

			for(int i = 0; i < bartonButtons.Length; i++)
			{
				// slotButtons[i] names the tile now in slot i, and that tile is moved to slot i's
				// home. Example: if slotButtons[0] is 2, tile 2 goes to initPositions[0].
				bartonButtons[slotButtons[i]].transform.localPosition = initPositions[i];
			}
		}

		if(minigameType == 2)
		{
			// Tiles 0 and 1 are always exchanged, so variant 2 never starts solved; each of the
			// other three pairs is exchanged with even odds. Tiles only ever move within their own
			// pair.
			Vector3 oldVector = bartonButtons[0].transform.position;
			bartonButtons[0].transform.position = bartonButtons[1].transform.position;
			bartonButtons[1].transform.position = oldVector;

			for(int i = 2; i < 8; i = i + 2)
			{
				if(Random.Range(0, 2) == 1)
				{
					oldVector = bartonButtons[i].transform.position;
					bartonButtons[i].transform.position = bartonButtons[i+1].transform.position;
					bartonButtons[i+1].transform.position = oldVector;
				}
			}
		}

		if(minigameType == 3)
		{
			for(int i = 0; i < 30; i++)
			{
				minigame3RndMove(Random.Range(0, 6));
			}

			for(int i = 0; i < bartonButtons.Length; i++)
			{
				bartonButtons[slotButtons[i]].transform.localPosition = initPositions[i];
			}
		}
	}

	/// <summary>
	/// Applies one variant-1 move to the slot map only, with no animation. Move 0 rotates the even
	/// slots: slot 0 takes slot 2's tile, 2 takes 4's, 4 takes 6's and 6 takes the old slot 0 tile.
	/// Moves 1 to 4 exchange slots 0-1, 2-3, 4-5 and 6-7. minigame1MoveType calls this after
	/// animating, so both must describe the same move.
	/// </summary>
	void minigame1RndMove(int moveType)
	{
		if(moveType == 0)
		{
			int changeInt = slotButtons[0];
			slotButtons[0] = slotButtons[2];
			slotButtons[2] = slotButtons[4];
			slotButtons[4] = slotButtons[6];
			slotButtons[6] = changeInt;
		}

		if(moveType == 1)
		{
			int changeInt = slotButtons[0];
			slotButtons[0] = slotButtons[1];
			slotButtons[1] = changeInt;
		}

		if(moveType == 2)
		{
			int changeInt = slotButtons[2];
			slotButtons[2] = slotButtons[3];
			slotButtons[3] = changeInt;
		}

		if(moveType == 3)
		{
			int changeInt = slotButtons[4];
			slotButtons[4] = slotButtons[5];
			slotButtons[5] = changeInt;
		}

		if(moveType == 4)
		{
			int changeInt = slotButtons[6];
			slotButtons[6] = slotButtons[7];
			slotButtons[7] = changeInt;
		}
	}

	/// <summary>
	/// Slot-map moves of variant 3: move 0 exchanges slot 2 with 4 and 3 with 5, move 1 exchanges 2
	/// with 3 and 4 with 5, and moves 2 to 5 exchange 0-2, 1-3, 4-6 and 5-7. Each is made of
	/// disjoint exchanges and so undoes itself when repeated.
	/// </summary>
	void minigame3RndMove(int moveType)
	{
		if(moveType == 0)
		{
			int changeInt = slotButtons[2];
			slotButtons[2] = slotButtons[4];
			slotButtons[4] = changeInt;

			changeInt = slotButtons[3];
			slotButtons[3] = slotButtons[5];
			slotButtons[5] = changeInt;
		}

		if(moveType == 1)
		{
			int changeInt = slotButtons[2];
			slotButtons[2] = slotButtons[3];
			slotButtons[3] = changeInt;

			changeInt = slotButtons[4];
			slotButtons[4] = slotButtons[5];
			slotButtons[5] = changeInt;
		}

		if(moveType == 2)
		{
			int changeInt = slotButtons[0];
			slotButtons[0] = slotButtons[2];
			slotButtons[2] = changeInt;
		}

		if(moveType == 3)
		{
			int changeInt = slotButtons[1];
			slotButtons[1] = slotButtons[3];
			slotButtons[3] = changeInt;
		}

		if(moveType == 4)
		{
			int changeInt = slotButtons[4];
			slotButtons[4] = slotButtons[6];
			slotButtons[6] = changeInt;
		}

		if(moveType == 5)
		{
			int changeInt = slotButtons[5];
			slotButtons[5] = slotButtons[7];
			slotButtons[7] = changeInt;
		}
	}

	/// <summary>
	/// Colours each tile green or red by whether it sits where victory requires. Except in variant
	/// 0, where the colours persist as live feedback, they return to green half a second later
	/// through returnToGreen.
	/// </summary>
	void checkCorrection()
	{
		if(minigameType == 0 || minigameType == 2)
		{
			for(int i = 0; i < bartonButtons.Length; i++)
			{
				bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.green;

				if(bartonButtons[i].transform.localPosition != initPositions[i])
				{
					bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
				}
			}

			if(minigameType == 2)
			{
				Invoke("returnToGreen", 0.5f);
			}
		}

		// Pair members 0-1, 2-3, 4-5 and 6-7 share one scale, so either member in either of its
		// pair's slots counts as correct.
		if(minigameType == 1)
		{
			if(bartonButtons[0].transform.localPosition != initPositions[0] && bartonButtons[0].transform.localPosition != initPositions[1])
			{
				bartonButtons[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[1].transform.localPosition != initPositions[1] && bartonButtons[1].transform.localPosition != initPositions[0])
			{
				bartonButtons[1].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[2].transform.localPosition != initPositions[2] && bartonButtons[2].transform.localPosition != initPositions[3])
			{
				bartonButtons[2].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[3].transform.localPosition != initPositions[3] && bartonButtons[3].transform.localPosition != initPositions[2])
			{
				bartonButtons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[4].transform.localPosition != initPositions[4] && bartonButtons[4].transform.localPosition != initPositions[5])
			{
				bartonButtons[4].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[5].transform.localPosition != initPositions[5] && bartonButtons[5].transform.localPosition != initPositions[4])
			{
				bartonButtons[5].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[6].transform.localPosition != initPositions[6] && bartonButtons[6].transform.localPosition != initPositions[7])
			{
				bartonButtons[6].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[7].transform.localPosition != initPositions[7] && bartonButtons[7].transform.localPosition != initPositions[6])
			{
				bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			Invoke("returnToGreen", 0.5f);
		}

		// Tiles 2 and 4 share an unflipped line sprite and tiles 3 and 5 a flipped one, so each
		// may sit in its partner's home; the corners 0, 1, 6 and 7 each have a distinct flip and
		// must be exact.
		if(minigameType == 3)
		{
			if(bartonButtons[0].transform.localPosition != initPositions[0])
			{
				bartonButtons[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[1].transform.localPosition != initPositions[1])
			{
				bartonButtons[1].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[6].transform.localPosition != initPositions[6])
			{
				bartonButtons[6].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[7].transform.localPosition != initPositions[7])
			{
				bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[2].transform.localPosition != initPositions[2] && bartonButtons[2].transform.localPosition != initPositions[4])
			{
				bartonButtons[2].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[4].transform.localPosition != initPositions[4] && bartonButtons[4].transform.localPosition != initPositions[2])
			{
				bartonButtons[4].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[3].transform.localPosition != initPositions[3] && bartonButtons[3].transform.localPosition != initPositions[5])
			{
				bartonButtons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			if(bartonButtons[5].transform.localPosition != initPositions[5] && bartonButtons[5].transform.localPosition != initPositions[3])
			{
				bartonButtons[5].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}

			Invoke("returnToGreen", 0.5f);
		}
	}

	/// <summary>
	/// Scheduled by checkCorrection through Invoke; repaints every tile green whatever the variant.
	/// </summary>
	void returnToGreen()
	{
		for(int i = 0; i < bartonButtons.Length; i++)
		{
			bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.green;
		}
	}

	/// <summary>
	/// Reached only from the switch button. Starts from isVictory true and clears it on any tile
	/// that breaks the variant's placement rule, the same rule checkCorrection paints. On success
	/// isVictory stays true, which makes checkButton ignore every later click.
	/// </summary>
	void checkVictory()
	{
		isVictory = true;

		if(minigameType == 0 || minigameType == 2)
		{
			for(int i = 0; i < bartonButtons.Length; i++)
			{
				if(bartonButtons[i].transform.localPosition != initPositions[i])
				{
					isVictory = false;
				}
			}

			// Variant 2 always flashes its colours, even on success; variants 1 and 3 flash only
			// on failure, and variant 0 relies on the colours already painted after each move.
			if(minigameType == 2)
			{
				checkCorrection();
			}
		}

		if(minigameType == 1)
		{
			if(bartonButtons[0].transform.localPosition != initPositions[0] && bartonButtons[0].transform.localPosition != initPositions[1])
			{
				isVictory = false;
			}

			if(bartonButtons[1].transform.localPosition != initPositions[1] && bartonButtons[1].transform.localPosition != initPositions[0])
			{
				isVictory = false;
			}

			if(bartonButtons[2].transform.localPosition != initPositions[2] && bartonButtons[2].transform.localPosition != initPositions[3])
			{
				isVictory = false;
			}

			if(bartonButtons[3].transform.localPosition != initPositions[3] && bartonButtons[3].transform.localPosition != initPositions[2])
			{
				isVictory = false;
			}

			if(bartonButtons[4].transform.localPosition != initPositions[4] && bartonButtons[4].transform.localPosition != initPositions[5])
			{
				isVictory = false;
			}

			if(bartonButtons[5].transform.localPosition != initPositions[5] && bartonButtons[5].transform.localPosition != initPositions[4])
			{
				isVictory = false;
			}

			if(bartonButtons[6].transform.localPosition != initPositions[6] && bartonButtons[6].transform.localPosition != initPositions[7])
			{
				isVictory = false;
			}

			if(bartonButtons[7].transform.localPosition != initPositions[7] && bartonButtons[7].transform.localPosition != initPositions[6])
			{
				isVictory = false;
			}

			if(!isVictory)
			{
				checkCorrection();
			}
		}

		if(minigameType == 3)
		{
			if(bartonButtons[0].transform.localPosition != initPositions[0])
			{
				isVictory = false;
			}

			if(bartonButtons[1].transform.localPosition != initPositions[1])
			{
				isVictory = false;
			}

			if(bartonButtons[6].transform.localPosition != initPositions[6])
			{
				isVictory = false;
			}

			if(bartonButtons[7].transform.localPosition != initPositions[7])
			{
				isVictory = false;
			}

			if(bartonButtons[2].transform.localPosition != initPositions[2] && bartonButtons[2].transform.localPosition != initPositions[4])
			{
				isVictory = false;
			}

			if(bartonButtons[4].transform.localPosition != initPositions[4] && bartonButtons[4].transform.localPosition != initPositions[2])
			{
				isVictory = false;
			}

			if(bartonButtons[3].transform.localPosition != initPositions[3] && bartonButtons[3].transform.localPosition != initPositions[5])
			{
				isVictory = false;
			}

			if(bartonButtons[5].transform.localPosition != initPositions[5] && bartonButtons[5].transform.localPosition != initPositions[3])
			{
				isVictory = false;
			}

			if(!isVictory)
			{
				checkCorrection();
			}
		}

		// A solved board plays a sound and a blink on every tile, and the completion action
		// follows 1.5 seconds later in setVictoryNow.
		if(isVictory)
		{
			engine.Instance.playSoundByID("targeting");

			for(int i = 0; i < bartonButtons.Length; i++)
			{
				bartonButtons[i].GetComponent<Animator>().Play("blink_planet_target");
			}

			Invoke("setVictoryNow", 1.5f);
		}
	}

	/// <summary>
	/// Reports the solved puzzle to the engine as a USE action and lowers bartonHandisOn.
	/// </summary>
	void setVictoryNow()
	{
		engine.Instance.checkAction("USE", "S1E3_barton_hand_minigame_victory");
		game_interface.Instance.bartonHandisOn = false;
	}

	/// <summary>
	/// The click sound plays before the guard, so even ignored clicks are heard. Input is ignored
	/// during the 0.1-second debounce, after victory, after closing and while any tile is
	/// animating.
	/// </summary>
	public void checkButton(GameObject button)
	{
		engine.Instance.playSoundByID("terminal_control");

		if(pressed || isVictory || closing || movingNow)
		{
			return;
		}

		// Once closing is set no later click does anything until initCurrentMiniGame runs again.
		if(button.name == "close_hand")
		{
			engine.Instance.checkAction("USE", "S1E3_close_barton_hand");
			game_interface.Instance.bartonHandisOn = false;
			closing = true;
			return;
		}

		// switch pages the objectives list in variant 50 and checks for victory otherwise; it does
		// not start the debounce.
		if(button.name == "switch")
		{
			if(minigameType == 50)
			{
				switchTasks();
			}
			else
			{
				checkVictory();
			}
			return;
		}

		// Only tile clicks start the debounce, and releasePressed clears it after 0.1 seconds.
		pressed = true;
		Invoke("releasePressed", 0.1f);

		if(minigameType == 0)
		{
			// Two-click swap: the first click marks a tile yellow; a second click on the same tile
			// is ignored and keeps the selection, while a click on another tile sends each of the
			// two tiles to the other's world position.
			if(!selected)
			{
				button.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.yellow;
				selectedNum = getNumByObject(button);
				selected = true;
			}
			else
			{
				if(selectedNum == getNumByObject(button))
				{
					return;
				}

				isMoving[selectedNum] = true;
				isMoving[getNumByObject(button)] = true;
				targetPositions[selectedNum] = button.transform.position;
				targetPositions[getNumByObject(button)] = bartonButtons[selectedNum].transform.position;
				selected = false;
			}
		}

		if(minigameType == 1)
		{
			// A tile on an even slot triggers the even-slot rotation, and a tile on an odd slot
			// passes that slot to minigame1MoveType, which swaps it with the slot before. Example:
			// a tile at slot 5 swaps slots 5 and 4.
			if(getCurrentButtonPosition(button) == 0 || getCurrentButtonPosition(button) == 2 || getCurrentButtonPosition(button) == 4 || getCurrentButtonPosition(button) == 6)
			{
				minigame1MoveType(0);
			}
			else
			{
				minigame1MoveType(getCurrentButtonPosition(button));
			}
		}

		// The pressed tile's slot picks a chained toggle: slots 0-1 exchange pair 0-1 only, slots
		// 2-3 also pair 4-5, slots 4-5 every pair, and slots 6-7 pairs 0-1, 4-5 and 6-7. Since
		// tiles never leave their pair's two slots, each press only flips which pairs are in
		// order.
		if(minigameType == 2)
		{
			int pressedButtonPosition = getCurrentButtonPosition(button);

			if(pressedButtonPosition == 0 || pressedButtonPosition == 1)
			{
				minigame2MoveType(0);
			}
			if(pressedButtonPosition == 2 || pressedButtonPosition == 3)
			{
				minigame2MoveType(1);
			}
			if(pressedButtonPosition == 4 || pressedButtonPosition == 5)
			{
				minigame2MoveType(2);
			}
			if(pressedButtonPosition == 6 || pressedButtonPosition == 7)
			{
				minigame2MoveType(3);
			}
		}

		if(minigameType == 3)
		{
			// Slots 2 and 4 run move 0, slots 3 and 5 run move 1, and the corner slots 0, 1, 6 and
			// 7 run moves 2 to 5, each exchanging the corner with its line neighbour.
			int pressedButtonPosition = getCurrentButtonPosition(button);

			if(pressedButtonPosition == 2 || pressedButtonPosition == 4)
			{
				minigame3MoveType(0);
			}
			if(pressedButtonPosition == 3 || pressedButtonPosition == 5)
			{
				minigame3MoveType(1);
			}
			if(pressedButtonPosition == 0)
			{
				minigame3MoveType(2);
			}
			if(pressedButtonPosition == 1)
			{
				minigame3MoveType(3);
			}
			if(pressedButtonPosition == 6)
			{
				minigame3MoveType(4);
			}
			if(pressedButtonPosition == 7)
			{
				minigame3MoveType(5);
			}
		}
	}

	/// <summary>
	/// Returns the slot whose recorded home equals the tile's local position exactly, or -1 when it
	/// matches none. checkButton blocks clicks while any tile is moving.
	/// </summary>
	int getCurrentButtonPosition(GameObject button)
	{
		for(int i = 0; i < initPositions.Length; i++)
		{
			if(button.transform.localPosition == initPositions[i])
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Gives each affected tile the current world position of the tile whose place it takes, then
	/// updates slotButtons through minigame1RndMove; the targets are read while the map still
	/// describes the current layout, which is why the map update comes last.
	/// </summary>
	void minigame1MoveType(int moveType)
	{
		if(moveType == 0)
		{
			isMoving[slotButtons[0]] = true;
			isMoving[slotButtons[2]] = true;
			isMoving[slotButtons[4]] = true;
			isMoving[slotButtons[6]] = true;
			// Slot 2's tile goes to slot 0's place, 4's to 2's, 6's to 4's and 0's to 6's,
			// matching minigame1RndMove(0).
			targetPositions[slotButtons[0]] = bartonButtons[slotButtons[6]].transform.position;
			targetPositions[slotButtons[6]] = bartonButtons[slotButtons[4]].transform.position;
			targetPositions[slotButtons[4]] = bartonButtons[slotButtons[2]].transform.position;
			targetPositions[slotButtons[2]] = bartonButtons[slotButtons[0]].transform.position;
			minigame1RndMove(0);
		}
		else
		{
			// Only the odd slots 1, 3, 5 and 7 reach here; the tile swaps with slot moveType-1 and
			// the map is updated by move (moveType+1)/2. Example: moveType 3 swaps slots 3 and 2
			// and applies move 2.
			isMoving[slotButtons[moveType]] = true;
			isMoving[slotButtons[moveType-1]] = true;
			targetPositions[slotButtons[moveType]] = bartonButtons[slotButtons[moveType-1]].transform.position;
			targetPositions[slotButtons[moveType-1]] = bartonButtons[slotButtons[moveType]].transform.position;

			if(moveType == 1)
			{
				minigame1RndMove(1);
			}

			if(moveType == 3)
			{
				minigame1RndMove(2);
			}


			if(moveType == 5)
			{
				minigame1RndMove(3);
			}

			if(moveType == 7)
			{
				minigame1RndMove(4);
			}
		}
	}

	/// <summary>
	/// Works on tile indices, not slots, because variant 2 leaves slotButtons untouched and each
	/// pair stays within its own two slots. The early returns make the moves cumulative: 0 swaps
	/// pair 0-1, 1 adds pair 4-5, 3 adds pair 6-7, and 2 falls through to swap pair 2-3 as well.
	/// </summary>
	void minigame2MoveType(int moveType)
	{
		targetPositions[0] = bartonButtons[1].transform.position;
		targetPositions[1] = bartonButtons[0].transform.position;
		isMoving[0] = true;
		isMoving[1] = true;

		if(moveType == 0)
		{
			return;
		}

		targetPositions[4] = bartonButtons[5].transform.position;
		targetPositions[5] = bartonButtons[4].transform.position;
		isMoving[4] = true;
		isMoving[5] = true;

		if(moveType == 1)
		{
			return;
		}

		targetPositions[6] = bartonButtons[7].transform.position;
		targetPositions[7] = bartonButtons[6].transform.position;
		isMoving[6] = true;
		isMoving[7] = true;

		if(moveType == 3)
		{
			return;
		}

		targetPositions[2] = bartonButtons[3].transform.position;
		targetPositions[3] = bartonButtons[2].transform.position;
		isMoving[2] = true;
		isMoving[3] = true;
	}

	/// <summary>
	/// Same pattern as minigame1MoveType: targets come from the current slot map, and
	/// minigame3RndMove then applies the identical exchanges to the map, so move numbers here and
	/// there must stay aligned.
	/// </summary>
	void minigame3MoveType(int moveType)
	{
		if(moveType == 0)
		{
			targetPositions[slotButtons[2]] = bartonButtons[slotButtons[4]].transform.position;
			targetPositions[slotButtons[4]] = bartonButtons[slotButtons[2]].transform.position;
			targetPositions[slotButtons[3]] = bartonButtons[slotButtons[5]].transform.position;
			targetPositions[slotButtons[5]] = bartonButtons[slotButtons[3]].transform.position;
			isMoving[slotButtons[2]] = true;
			isMoving[slotButtons[3]] = true;
			isMoving[slotButtons[4]] = true;
			isMoving[slotButtons[5]] = true;
		}

		if(moveType == 1)
		{
			targetPositions[slotButtons[2]] = bartonButtons[slotButtons[3]].transform.position;
			targetPositions[slotButtons[3]] = bartonButtons[slotButtons[2]].transform.position;
			targetPositions[slotButtons[4]] = bartonButtons[slotButtons[5]].transform.position;
			targetPositions[slotButtons[5]] = bartonButtons[slotButtons[4]].transform.position;
			isMoving[slotButtons[2]] = true;
			isMoving[slotButtons[3]] = true;
			isMoving[slotButtons[4]] = true;
			isMoving[slotButtons[5]] = true;
		}

		if(moveType == 2)
		{
			targetPositions[slotButtons[0]] = bartonButtons[slotButtons[2]].transform.position;
			targetPositions[slotButtons[2]] = bartonButtons[slotButtons[0]].transform.position;
			isMoving[slotButtons[0]] = true;
			isMoving[slotButtons[2]] = true;
		}

		if(moveType == 3)
		{
			targetPositions[slotButtons[1]] = bartonButtons[slotButtons[3]].transform.position;
			targetPositions[slotButtons[3]] = bartonButtons[slotButtons[1]].transform.position;
			isMoving[slotButtons[1]] = true;
			isMoving[slotButtons[3]] = true;
		}

		if(moveType == 4)
		{
			targetPositions[slotButtons[4]] = bartonButtons[slotButtons[6]].transform.position;
			targetPositions[slotButtons[6]] = bartonButtons[slotButtons[4]].transform.position;
			isMoving[slotButtons[4]] = true;
			isMoving[slotButtons[6]] = true;
		}

		if(moveType == 5)
		{
			targetPositions[slotButtons[5]] = bartonButtons[slotButtons[7]].transform.position;
			targetPositions[slotButtons[7]] = bartonButtons[slotButtons[5]].transform.position;
			isMoving[slotButtons[5]] = true;
			isMoving[slotButtons[7]] = true;
		}

		minigame3RndMove(moveType);
	}

	void releasePressed()
	{
		pressed = false;
	}

	/// <summary>
	/// Default scale for every tile's sprite child, applied before any variant-specific scaling.
	/// </summary>
	void setNormalSizes()
	{
		bartonButtons[0].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[1].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[2].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[3].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[4].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[5].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[6].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
		bartonButtons[7].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 1, 1);
	}

	/// <summary>
	/// Gives each pair its own height, 0.5, 1, 1.5 and 2, which is why pair members are
	/// interchangeable in the victory rule.
	/// </summary>
	void setMinigame1Buttons()
	{
		bartonButtons[0].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 0.5f, 1);
		bartonButtons[1].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 0.5f, 1);
		bartonButtons[2].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 1, 1);
		bartonButtons[3].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 1, 1);
		bartonButtons[4].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 1.5f, 1);
		bartonButtons[5].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 1.5f, 1);
		bartonButtons[6].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 2, 1);
		bartonButtons[7].transform.GetChild(0).transform.localScale = new Vector3(1.5f, 2, 1);
	}

	/// <summary>
	/// Odd tiles are flipped vertically, so each pair shows the sprite both ways up and only the
	/// exact order counts.
	/// </summary>
	void setMinigame2Buttons()
	{
		for (int i = 0; i < bartonButtons.Length; i++)
		{
			bartonButtons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = electroSprite;
			bartonButtons[i].transform.GetChild(0).transform.localScale = new Vector3(2, 2, 1);
		}

		bartonButtons[1].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[5].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
	}

	/// <summary>
	/// Corners get distinct flip combinations; tiles 2 and 4 are unflipped lines and 3 and 5
	/// flipped ones, which the line pairings in checkVictory rely on.
	/// </summary>
	void setMinigame3Buttons()
	{
		for (int i = 0; i < bartonButtons.Length; i++)
		{
			bartonButtons[i].transform.GetChild(0).transform.localScale = new Vector3(2, 2, 1);
		}

		bartonButtons[0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = cornerSprite;
		bartonButtons[1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = cornerSprite;
		bartonButtons[6].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = cornerSprite;
		bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = cornerSprite;

		bartonButtons[2].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = lineSprite;
		bartonButtons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = lineSprite;
		bartonButtons[4].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = lineSprite;
		bartonButtons[5].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = lineSprite;

		bartonButtons[1].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[6].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
		bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
		bartonButtons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
		bartonButtons[5].transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
	}

	/// <summary>
	/// Maps a clicked object back to its tile index by reference, or -1 if it is not one of the
	/// eight tiles.
	/// </summary>
	int getNumByObject(GameObject button)
	{
		for(int i = 0; i < bartonButtons.Length; i++)
		{
			if(bartonButtons[i] == button)
			{
				return i;
			}
		}

		return -1;
	}


	/// <summary>
	/// First task index shown on the objectives screen; switchTasks pages from it.
	/// </summary>
	private int currentTaskStep;

	/// <summary>
	/// Variant 0 selection state: whether a first tile has been chosen, with selectedNum holding
	/// its index.
	/// </summary>
	private bool selected;
	/// <summary>
	/// Debounce flag, set for 0.1 seconds after each tile click.
	/// </summary>
	private bool pressed;

	/// <summary>
	/// Set by checkVictory; while true, checkButton ignores input.
	/// </summary>
	private bool isVictory;

	private bool closing;
	/// <summary>
	/// True while any tile is animating; recomputed from isMoving by checkOnPlace.
	/// </summary>
	private bool movingNow;

	public GameObject objectivesScreen;
	public GameObject connectionScreen;

	/// <summary>
	/// Tile index i is the object named S1E3_hand_icon followed by i+1, filled by
	/// initCurrentMiniGame.
	/// </summary>
	private GameObject[] bartonButtons = new GameObject[8];

	/// <summary>
	/// For variants 1 and 3, slotButtons[s] is the index of the tile in slot s.
	/// </summary>
	private int[] slotButtons = new int[8];

	private int selectedNum;
	/// <summary>
	/// Quest variable 108 with 4 folded into 2: 0 to 3 are puzzle variants and 50 the objectives
	/// list.
	/// </summary>
	private int minigameType;
	private int taskCount;

	/// <summary>
	/// Home local position of each slot, captured on the first initialisation from tile s's
	/// starting place; a zero entry is treated as not yet recorded.
	/// </summary>
	private Vector3[] initPositions = new Vector3[8];
	/// <summary>
	/// World-space destination per tile, used while its isMoving flag is set.
	/// </summary>
	private Vector3[] targetPositions = new Vector3[8];

	public Sprite normSprite;
	public Sprite electroSprite;
	public Sprite cornerSprite;
	public Sprite lineSprite;

	private bool[] isMoving = new bool[8];

	/// <summary>
	/// World units per second for tile animation.
	/// </summary>
	private float realSpeed = 4f;

	/// <summary>
	/// Compacted non-empty task names, refilled by showCurrentTasks.
	/// </summary>
	private string[] bartonTasks = new string[10];
}
