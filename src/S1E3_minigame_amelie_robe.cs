/*
 * Polls the character's distance every 0.2 seconds and plays open or close clips on the cap as it
 * enters or leaves a 1.5 unit radius. Each approach raises a counter that selects later clips, and
 * the eighth approach triggers a game action.
 */
using UnityEngine;

public class S1E3_minigame_amelie_robe : MonoBehaviour {
	private int cnt;
	private bool opened;
	public GameObject cap;
	float distance = 1.5f;
	void Start () {
		checkDistance ();
	}
	
	void Update () {
	}

	/// <summary>
	/// Stops rescheduling itself once quest variable 120 equals 1, which ends the polling loop.
	/// </summary>
	void checkDistance() {
		if (engine.Instance.globalQuestVariables [120] == 1) {
			return;
		}
		// The opened flag makes each approach count once.
		if (Vector2.Distance (transform.position, character.Instance.gameObject.transform.position) > distance && opened) {
			opened = false;
			playCloseAnimation ();
			Invoke ("checkDistance", 0.2f);
			return;
		}
		if (Vector2.Distance (transform.position, character.Instance.gameObject.transform.position) <= distance && !opened) {
			opened = true;
			cnt++;
			playOpenAnimation();
		}
		Invoke ("checkDistance", 0.2f);
	}

	void playOpenAnimation() {
		// Approaches 1–3 play clip 01, 4–5 play clip 02 and 6–7 play clip 03.
		if (cnt < 4) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_01");
		}
		if (cnt > 3 && cnt < 6) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_02");
		}
		if (cnt > 5 && cnt < 8) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_03");
		}
		if (cnt == 8) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_04");
			engine.Instance.checkAction ("USE", "S1E3_amelie_show_robe");
		}
	}

	void playCloseAnimation() {
		if (cnt < 4) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_01_closing");
		}
		if (cnt > 3 && cnt < 6) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_02_closing");
		}
		// The upper bound of 9 covers leaving after the eighth approach.
		if (cnt > 5 && cnt < 9) {
			cap.GetComponent <Animator>().Play ("S1E3_amelie_cap_robe_03_closing");
		}
	}
}
