/*
 * Drives a medbay terminal with several screens. Button presses arrive through checkButton, which
 * switches screens via init_screen, toggles quest flags, fires engine actions or runs a
 * multiple-choice test. The current screen lives in the scene objects found in Start. Lasting
 * progress is read from and written to engine.Instance.globalQuestVariables. The test is a small
 * state machine over testStage, advanced by nextStage, which also blocks input for one second
 * through pauseYet and a delayed resetPause. Terminal text comes from textBase and is word-wrapped
 * by addLines before terminal_cursor displays it.
 */
using UnityEngine;

public class S1E5_medbay_terminal : MonoBehaviour
{
	GameObject textPrintString;
	GameObject enableHum;
	GameObject disableHum;
	GameObject enableMed;
	GameObject disableMed;
	GameObject disableLights;
	GameObject crioStatus;
	GameObject secretStatus;
	
	GameObject getResultPrint;

	GameObject testInfo;
	
	GameObject orderCrio;
	GameObject orderCatFood;
	
	/// <summary>
	/// Ten slots, but Start fills only seven; the empty ones stay null, which is why both loops
	/// over this array check for null.
	/// </summary>
	GameObject[] screens = new GameObject[10];
	
	/// <summary>
	/// Current test stage, 0 to 7; reset to 0 whenever the testing screen opens.
	/// </summary>
	int testStage;
	
	/// <summary>
	/// Counts the stages from 2 to 6 answered with the option that adds to it; 5 means all of them.
	/// </summary>
	int testResult;
	/// <summary>
	/// Points summed over stages 2 to 6, 1 or 3 per scoring answer; appended to the stage 7 text
	/// and compared against 14.
	/// </summary>
	int fakeScores;
	
	/// <summary>
	/// True for one second after each nextStage; checkButton ignores every press meanwhile.
	/// </summary>
	bool pauseYet;
	
	int recaliberType;//1 - weight, 2 - height, 3 - pressure

	void Start ()
	{
		textPrintString = GameObject.Find ("init_terminal_string_info");
		crioStatus = GameObject.Find ("crio_info");
		testInfo = GameObject.Find ("test_info");
		getResultPrint = GameObject.Find ("S1E5_medbay_get_med_ready");
		secretStatus = GameObject.Find ("S1E5_medbay_secret_status");
		disableHum = GameObject.Find ("S1E5_medbay_disable_hum");
		
		enableHum = GameObject.Find ("S1E5_medbay_enable_hum");
		disableMed = GameObject.Find ("S1E5_medbay_disable_med");
		enableMed = GameObject.Find ("S1E5_medbay_enable_med");
		disableLights = GameObject.Find ("S1E5_medbay_disable_lights");
		orderCrio = GameObject.Find ("S1E5_medbay_order_antifreeze");
		orderCatFood = GameObject.Find ("S1E5_medbay_order_cat_food");
		
		screens [0] = GameObject.Find ("generator_screen");
		screens [1] = GameObject.Find ("order_screen");
		screens [2] = GameObject.Find ("crio_screen");
		screens [3] = GameObject.Find ("system_screen");
		screens [4] = GameObject.Find ("normal_screen");
		screens [5] = GameObject.Find ("settings_screen");
		screens [6] = GameObject.Find ("testing_screen");
	
		// Flag 225 picks the starting screen; any value other than 0 or 1 calls no init_screen, so
		// the screens stay as placed in the scene.
		if (engine.Instance.globalQuestVariables [225] == 0) {
			init_screen ("system_screen");
		}
		if (engine.Instance.globalQuestVariables [225] == 1) {
			init_screen ("normal_screen");
			GameObject.Find ("S1E5_medbay_terminal_second_line").GetComponent<TextMesh> ().text = textBase.Instance.getTextByID ("S1E5_medbay_terminal_today_second_line", 30);
		}	
	}

	void Update ()
	{

	}

	public void checkButton (string buttonType)
	{
		// Returns before the click sound, so presses during the pause after a test answer are
		// silent as well as ignored.
		if (pauseYet) {
			return;
		}
		engine.Instance.playSoundByID ("touch_sound_button");
		// These checks are separate ifs rather than else-ifs, so each one is evaluated; only the
		// hum and med toggles return early.
		if (buttonType == "S1E5_medbay_crio_cam_status") {
			init_screen ("crio_screen");
		}

		if (buttonType == "S1E5_medbay_generator_status") {
			init_screen ("generator_screen");
		}
       
		if (buttonType == "S1E5_medbay_order_status") {
			init_screen ("order_screen");
		}

		if (buttonType == "S1E5_medbay_generator_return") {
			init_screen ("system_screen");
		}

		if (buttonType == "S1E5_medbay_settings") {
			init_screen ("settings_screen");
		}

		if (buttonType == "S1E5_medbay_start_test") {
			init_screen ("testing_screen");
		}

		if (buttonType == "S1E5_medbay_normal_return") {
			init_screen ("normal_screen");
		}

		if (buttonType == "S1E5_medbay_testing_01" || buttonType == "S1E5_medbay_testing_02" || buttonType == "S1E5_medbay_testing_03") {
			testingProcess (buttonType);
		}
		
		if (buttonType == "S1E5_medbay_recaliber_weight") {
			printMessage ("S1E5_medbay_recaliber_process");
			recaliberType = 1;
			// recaliberFinished runs after three seconds and prints the message for recaliberType.
			// A second press within that time overwrites the type, so the first pending call
			// prints the newer message and clears it, and the later call prints nothing.
			Invoke("recaliberFinished", 3);
		}
		
		if (buttonType == "S1E5_medbay_recaliber_height") {
			printMessage ("S1E5_medbay_recaliber_process");
			recaliberType = 2;
			// Flag 201 moves from 1 to 2 only through this button; other values are left
			// unchanged.
			if(engine.Instance.globalQuestVariables [201] == 1){
				engine.Instance.globalQuestVariables [201] = 2;
			}
			Invoke("recaliberFinished", 3);
		}
		
		if (buttonType == "S1E5_medbay_recaliber_pressure") {
			printMessage ("S1E5_medbay_recaliber_process");
			recaliberType = 3;
			Invoke("recaliberFinished", 3);
		}

		if (buttonType == "S1E5_medbay_disable_hum") {
			// Flags 228 and 229 hold 0 or 1; refreshGenerator then shows only the button that sets
			// the other value.
			engine.Instance.globalQuestVariables [228] = 1;
			refreshGenerator ();

			return;
		}

		if (buttonType == "S1E5_medbay_enable_hum") {
			engine.Instance.globalQuestVariables [228] = 0;
			refreshGenerator ();
			return;
		}

		if (buttonType == "S1E5_medbay_disable_med") {
			engine.Instance.globalQuestVariables [229] = 1;
			refreshGenerator ();
			return;
		}

		if (buttonType == "S1E5_medbay_enable_med") {
			engine.Instance.globalQuestVariables [229] = 0;
			refreshGenerator ();
			return;
		}

		
		if (buttonType == "S1E5_medbay_disable_lights") {
			engine.Instance.checkAction ("USE", "S1E5_switch_off_the_light");
								
		}
		
		
		if (buttonType == "S1E5_medbay_order_glass") {
			engine.Instance.checkAction ("USE", "S1E5_medbay_terminal_order_glass");									
		}
		if (buttonType == "S1E5_medbay_order_antifreeze") {
			engine.Instance.checkAction ("USE", "S1E5_medbay_terminal_order_antifreeze");									
		}
		if (buttonType == "S1E5_medbay_order_cat_food") {
			engine.Instance.checkAction ("USE", "S1E5_medbay_terminal_order_catfood");									
		}
		

		if (buttonType == "S1E5_medbay_pers_status") {
			showFullStatus ();						
		}
		if (buttonType == "S1E5_medbay_get_med_ready") {
			printGoodResult ();						
		}
	}
	
	void printGoodResult ()
	{
		engine.Instance.checkAction ("USE", "S1E5_medbay_print_good_result");			
	}
	
	/// <summary>
	/// Builds one report from four fixed text parts, each followed by an okay or not-okay part for
	/// flags 206, 202, 204 and 232 in turn; a flag holding neither 0 nor 1 adds no status text.
	/// </summary>
	void showFullStatus ()
	{
		string toPrint = textBase.Instance.getTextByID ("S1E5_medbay_status_part_01", 100);
		if(engine.Instance.globalQuestVariables [206] == 0){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_not_okay", 30);
			
		}
		if(engine.Instance.globalQuestVariables [206] == 1){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_okay", 30);
			
		}
		toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_02", 100);
		
		if(engine.Instance.globalQuestVariables [202] == 0){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_not_okay", 30);
			
		}
		if(engine.Instance.globalQuestVariables [202] == 1){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_okay", 30);
			
		}
			
		toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_03", 100);
		
		if(engine.Instance.globalQuestVariables [204] == 0){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_not_okay", 30);
			
		}
		if(engine.Instance.globalQuestVariables [204] == 1){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_okay", 30);
			
		}
		
		toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_04", 100);
		
		if(engine.Instance.globalQuestVariables [232] == 0){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_not_okay", 30);
			
		}
		if(engine.Instance.globalQuestVariables [232] == 1){
			toPrint += textBase.Instance.getTextByID ("S1E5_medbay_status_part_okay", 30);
			
		}
		
		// The print button appears only when all four flags are 1, and init_screen hides it again
		// on the next screen change. Flag 232 is set by a result of 5 in the test.
		if(engine.Instance.globalQuestVariables [206] == 1 && engine.Instance.globalQuestVariables [202] == 1 && engine.Instance.globalQuestVariables [204] == 1 && engine.Instance.globalQuestVariables [232] == 1){
			getResultPrint.SetActive (true);
			engine.Instance.playSoundByID ("found_target");
		}
		
		// Wrapped to about 50 characters per line, then closed with a prompt line.
		toPrint = addLines (toPrint) + "\n>";
		textPrintString.GetComponent<terminal_cursor> ().setNewText (toPrint);
		
	}
	
	/// <summary>
	/// Called through Invoke from checkButton; recaliberType 0 prints nothing.
	/// </summary>
	void recaliberFinished(){
		if(recaliberType == 1){
			printMessage ("S1E5_medbay_recaliber_w_ok");
		}
		if(recaliberType == 2){
			printMessage ("S1E5_medbay_recaliber_h_ok");
		}
		if(recaliberType == 3){
			printMessage ("S1E5_medbay_recaliber_p_ok");
		}
		
		recaliberType = 0;
	}

	void hideAllScreens ()
	{
		for (int i=0; i<screens.Length; i++) {
			if (screens [i] != null) {
				screens [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Hides every screen and the print button, then shows the screen whose GameObject name equals
	/// screenName, so the names must match the scene objects exactly. It then fills in the chosen
	/// screen's contents from quest flags.
	/// </summary>
	void init_screen (string screenName)
	{
		hideAllScreens ();
		getResultPrint.SetActive (false);
		for (int i=0; i<screens.Length; i++) {
			if (screens [i] != null) {
				if (screens [i].name == screenName) {
					screens [i].SetActive (true);
				}
			}
		}
		
		if(screenName == "system_screen"){
			printMessage ("S1E5_medbay_term_activated");
		}
		
		if(screenName == "generator_screen"){
			refreshGenerator ();
		}

		if (screenName == "order_screen") {
			orderCrio.SetActive (false);
			orderCatFood.SetActive (false);
			// Both order buttons start hidden; flag 230 above 2 shows orderCrio, and flag 231
			// equal to 2 shows orderCatFood.
			if (engine.Instance.globalQuestVariables [230] > 2) {
				orderCrio.SetActive (true);
			}
		
			
			if (engine.Instance.globalQuestVariables [231] == 2) {
				orderCatFood.SetActive (true);
			}
		}
		
		if (screenName == "crio_screen") {
			// Flag 230 values 0 to 4 pick one of five status texts; other values keep the previous
			// text.
			if (engine.Instance.globalQuestVariables [230] == 0) {
				setCrioStatus ("S1E5_medbay_crio_status_01");
			}
			if (engine.Instance.globalQuestVariables [230] == 1) {
				setCrioStatus ("S1E5_medbay_crio_status_02");
			}
			if (engine.Instance.globalQuestVariables [230] == 2) {
				setCrioStatus ("S1E5_medbay_crio_status_03");
			}
			if (engine.Instance.globalQuestVariables [230] == 3) {
				setCrioStatus ("S1E5_medbay_crio_status_04");
			}
			if (engine.Instance.globalQuestVariables [230] == 4) {
				setCrioStatus ("S1E5_medbay_crio_status_05");
			}
		}
		
		// The main text line is shown on every screen except the testing one, which writes to
		// testInfo instead.
		textPrintString.SetActive (true);

		if (screenName == "testing_screen") {
			textPrintString.SetActive (false);
			// Opening the testing screen starts the test over from stage 0 with zero scores.
			testStage = 0;
			testResult = 0;
			fakeScores = 0;
			setTestingText ("S1E5_medbay_testing_stage_00");
			secretStatus.SetActive (false);
		}
	}

	/// <summary>
	/// Maps the three answer buttons to 1, 2 or 3 and acts on testStage: stages 0 and 7 are menus,
	/// stage 1 accepts any answer, and stages 2 to 6 score it. Example: answering 1, 1, 1, 3, 2 on
	/// stages 2 to 6 gives 3+3+3+3+3 = 15 fakeScores but testResult 1, while 2, 3, 3, 3, 3 gives
	/// testResult 5 and 1+1+1+3+1 = 7.
	/// </summary>
	void testingProcess (string selectedButton)
	{
		
		// The grade from an earlier run is hidden on every answer.
		secretStatus.SetActive (false);
		int answer = 0;
			
		if (selectedButton == "S1E5_medbay_testing_01") {
			answer = 1;	
		}

		if (selectedButton == "S1E5_medbay_testing_02") {
			answer = 2;	
		}
		if (selectedButton == "S1E5_medbay_testing_03") {
			answer = 3;	
		}

		// Stage 0 answers 3 and 2 leave testStage at 0, so no later block runs for them.
		if (testStage == 0 && answer == 3) {
			engine.Instance.checkAction ("USE", "S1E5_medbay_terminal_exit");				
		}
		
		if (testStage == 0 && answer == 2) {
			init_screen ("normal_screen");				
		}
		if (testStage == 0 && answer == 1) {
			nextStage ();
			return;
		}
		if (testStage == 1) {
			nextStage ();
			return;
		}
		if (testStage == 2) {
			if (answer == 1) {
				fakeScores += 3;
			}
			if (answer == 2) {
				fakeScores++;
				testResult++;	
			}
			
			nextStage ();
			return;
		}
		if (testStage == 3) {
			if (answer == 1) {
				fakeScores += 3;
			}
			if (answer == 3) {
				fakeScores++;
				testResult++;	
			}
			nextStage ();
			return;			
		}
		if (testStage == 4) {
			if (answer == 1) {
				fakeScores += 3;
			}
			if (answer == 3) {
				fakeScores++;
				testResult++;	
			}
		
			nextStage ();
			return;			
		}
		// The weights swap here: answer 3 adds 3 points and counts toward testResult, while answer
		// 1 adds only 1 point.
		if (testStage == 5) {
			if (answer == 1) {
				fakeScores++;
			}
			if (answer == 3) {
				fakeScores += 3;
				testResult++;	
			}
		
			nextStage ();
			return;	
			
		}
		if (testStage == 6) {
			if (answer == 2) {
				fakeScores += 3;
			}
			if (answer == 3) {
				fakeScores++;
				testResult++;	
			}
		
			// nextStage moves to stage 7 and shows its text with fakeScores before the grade is
			// computed.
			nextStage ();
			secretStatus.SetActive (true);
			
			// Above 14 means the maximum of 15, so every scored stage must have taken its 3-point
			// answer.
			if(fakeScores > 14){
				engine.Instance.checkAction ("USE", "S1E5_complete_psy_test_once");
			}

			string result = "H";

			// testResult values 0 to 5 map to the letters F up to A.
			if (testResult == 0) {
				result = "F";
			}
			if (testResult == 1) {
				result = "E";
			}
			if (testResult == 2) {
				result = "D";
			}
			if (testResult == 3) {
				result = "C";
			}
			if (testResult == 4) {
				result = "B";
			}
			if (testResult == 5) {
				result = "A";
			}
			
			// A result of 5 fires the action and sets flag 232, one of the four flags
			// showFullStatus checks.
			if(testResult == 5){
				engine.Instance.checkAction ("USE", "S1E5_psy_victory");
			}
			
			if(testResult == 5){
				engine.Instance.globalQuestVariables [232] = 1;
			}

			secretStatus.GetComponent<TextMesh> ().text = "ST:" + result;
			
			return;						
		}
		if (testStage == 7) {
			if(answer == 2){
				engine.Instance.checkAction ("USE", "S1E5_medbay_terminal_exit");
			}
			if(answer == 1){
				init_screen ("normal_screen");	
			}
			if(answer == 3){
				// Restart skips the intro: stage 1 plus nextStage lands on stage 2 with cleared
				// scores.
				testStage = 1;
				fakeScores = 0;
				testResult = 0;
				nextStage ();
				return;				
			}
		}
	}
	
	void resetPause(){
		pauseYet = false;
	}

	/// <summary>
	/// Text IDs are built by appending the stage number, so stage 3 reads
	/// S1E5_medbay_testing_stage_03. From stage 7 on, that text is replaced by the result version,
	/// which appends fakeScores.
	/// </summary>
	void nextStage ()
	{
		testStage++;
		setTestingText ("S1E5_medbay_testing_stage_0" + testStage);
	
		if (testStage > 6) {
			setTestingText ("S1E5_medbay_testing_stage_07", true);
		}
		
		pauseYet = true;
		// resetPause clears the flag after one second.
		Invoke("resetPause", 1);
	}

	/// <summary>
	/// All four buttons are hidden, then one button per flag is shown; a flag value other than 0 or
	/// 1 leaves both of its buttons hidden.
	/// </summary>
	void refreshGenerator ()
	{
		enableHum.SetActive (false);
		disableHum.SetActive (false);
		enableMed.SetActive (false);
		disableMed.SetActive (false);
			
		if (engine.Instance.globalQuestVariables [228] == 0) {
			disableHum.SetActive (true);
		}
		if (engine.Instance.globalQuestVariables [228] == 1) {
			enableHum.SetActive (true);
		}

		if (engine.Instance.globalQuestVariables [229] == 0) {
			disableMed.SetActive (true);
		}
		if (engine.Instance.globalQuestVariables [229] == 1) {
			enableMed.SetActive (true);
		}
	}
	
	

	void printMessage (string messageText)
	{
		textPrintString.GetComponent<terminal_cursor> ().setNewText (textBase.Instance.getTextByID (messageText, 30));
	}

	void setCrioStatus (string messageText)
	{
		crioStatus.GetComponent<terminal_cursor> ().setNewText (textBase.Instance.getTextByID (messageText, 30));
	}
	
	/// <summary>
	/// Counts characters since the last newline; once the count passes 50, it resets, skips one
	/// character and turns the next space into a newline. Swapping a space for one newline keeps
	/// the length, so the loop index stays valid. The loop stops at Length-1, so the last character
	/// is never examined.
	/// </summary>
	string addLines (string txt)
	{
		int symbolLine = 0;
		bool wrap = false;

		for (int i=0; i<txt.Length-1; i++) {
			if (txt.Substring (i, 1) == "\n") {
				symbolLine = 0;	
				wrap = false;
			}
			symbolLine++;	
			if (symbolLine > 50) {
				symbolLine = 0;
				i++;
				wrap = true;
			}
			if (wrap) {
				if (txt.Substring (i, 1) == " ") {
					txt = txt.Substring (0, i) + "\n" + txt.Substring (i + 1, txt.Length - i - 1);
					wrap = false;
				}
			}
		}	
		
		return txt;
	}

	void setTestingText (string messageText, bool result = false)
	{
		// Literal backslash-n sequences in the stored text become real line breaks before
		// wrapping.
		messageText = textBase.Instance.getTextByID (messageText, 1000).Replace("\\n", "\n");
		messageText = addLines (messageText);
		
		if (result) {
			// fakeScores is appended after wrapping, so it is never moved to a new line.
			messageText += fakeScores;
		}
		
		messageText = messageText + "\n" + ">";
		testInfo.GetComponent<terminal_cursor> ().setNewText (messageText);
	}
}
