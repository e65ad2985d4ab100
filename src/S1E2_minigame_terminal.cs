/*
 * Drives a terminal with name-selected screens, a video viewer and an info base linked by tags.
 * checkButton receives every click, plays the control sound and dispatches it. Screen buttons call
 * enableScreen, camera labels open a recording that Update scrubs, and tag buttons rebuild the
 * info base from textBase. Clicking the ghost while quest variable 58 is 0 ends the minigame:
 * later clicks are ignored and the victory action fires after 3 s.
 */
using UnityEngine;

public class S1E2_minigame_terminal : MonoBehaviour 
{
	public GameObject standartHeader;
	public GameObject objective;
	/// <summary>
	/// Screens are found by GameObject name; null slots are skipped.
	/// </summary>
	public GameObject[] screens=new GameObject[30];
	public GameObject recordButtons;
	public GameObject cameraList;
	/// <summary>
	/// Child 0 of each record screen holds the Animator of its recording.
	/// </summary>
	public GameObject[] recordScreens=new GameObject[5];
	public GameObject progressBar;
	public GameObject infobasePrintString;
	public GameObject infobaseTagName;
	public GameObject[] tagButtons=new GameObject[4];
	private GameObject scr;
	public GameObject targetAquired;
	private bool onRecordScreen;
	private int currentVideoScreen;
	/// <summary>
	/// Normalized playback position from 0 to 1; currentSpeed is added to it each 0.03 s tick.
	/// </summary>
	private float currentTime;
	private float currentSpeed;
	private float time_rate=0.03f;
	private float time_counter;
	/// <summary>
	/// Indexed by task index, not by display row.
	/// </summary>
	private GameObject[] objectives=new GameObject[10];
	private bool victory;
	
	
	/// <summary>
	/// Index of the next tag button that tagAppear reveals.
	/// </summary>
	private int tagNum;
	
	// Use this for initialization
	void Start () 
	{
		// Objectives are built before the first screen shows. getScreenByName searches the array,
		// so objectivesScreen may be inactive.
		hideAllScreens();
		createObjectives();
		enableScreen ("initialScreen");
	}
		
	public void checkButton (string buttonType)
	{
		if (victory)
		{
			return;
		}
		//Проигрывание звука
		engine.Instance.playSoundByID("terminal_control");
		//Screen enables\disables
		if (buttonType=="S1E1_terminal_menu_main")
		{
			enableScreen ("initialScreen");
		}
		if (buttonType=="S1E1_terminal_menu_tasks")
		{
			enableScreen ("objectivesScreen");
		}
		//video stuff
		if (buttonType=="S1E2_terminal_menu_video")
		{
			enableScreen ("recordScreen");
			hideAllRecordScreens();
			recordButtons.SetActive(false);
			cameraList.SetActive(true);
		}
		if (buttonType=="S1E2_camera_01_label")
		{
			// Camera labels map to record screens out of order: 01→0, 02→3, 03→2, 04→1.
			enableRecordScreen (0);
		}
		if (buttonType=="S1E2_camera_02_label")
		{
			enableRecordScreen (3);
		}
		if (buttonType=="S1E2_camera_03_label")
		{
			enableRecordScreen (2);
		}
		if (buttonType=="S1E2_camera_04_label")
		{
			enableRecordScreen (1);
		}
		if (buttonType=="backToCameras")
		{
			hideAllRecordScreens();
			recordButtons.SetActive(false);
			cameraList.SetActive(true);
			onRecordScreen=false;
			standartHeader.SetActive(true);
		}
		if  (buttonType=="S1E2_terminal_play" || buttonType=="S1E2_terminal_pause" || buttonType=="S1E2_terminal_frame_f" ||
			 buttonType=="S1E2_terminal_frame_b" || buttonType=="S1E2_terminal_ff" || buttonType=="S1E2_terminal_fb")
		{
			controlVideo(buttonType);
		}
		
		if (buttonType=="S1E2_ghost" && engine.Instance.globalQuestVariables[58]==0)
		{
			// While victory is set, checkButton returns at once. The close button's collider is
			// turned off until victoryRecordOn runs.
			victory=true;
			targetAquired.SetActive(true);
			targetAquired.GetComponent<Animator>().Play("blink_planet_target");
			engine.Instance.playSoundByID("found_target");
			Invoke("victoryRecordOn", 3f);
			if (GameObject.Find("action_interface_close")!=null)
			{
				GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled=false;
			}
		}
		
		if (buttonType=="S1E1_minigame_infobase")
		{
			enableInfoBaseScreen ();	
		}
		// Types look like infobase_tagbutton:<tag>, as assigned in infobaseSetTag.
		if (buttonType.Contains ("infobase_tagbutton"))
		{
			infobaseTagClicked(buttonType);	
		}
	}
	
	private void enableInfoBaseScreen ()
	{
		enableScreen ("infoBaseScreen");
		infobaseSetTag ("init");
	}
	
	/// <summary>
	/// The tag list text is split on commas, and button i takes the label and type of entry i.
	/// Extra buttons stay hidden, and the title and printed text show the tag itself. All buttons
	/// start hidden until tagAppear reveals them.
	/// </summary>
	private void infobaseSetTag (string tag)
	{
		string _taglist=	textBase.Instance.getTextByID("S1E2_minigame_infobase_taglist_"+tag, 200);
		string[] _tagListStr=_taglist.Split(new string[]{","}, System.StringSplitOptions.None);
		// Opening the accum tag reports an achievement action.
		if (tag=="accum")
		{
			engine.Instance.checkAction("USE", "S1E2_achivement_battery");
		}
		for (int i=0; i<tagButtons.Length; i++)
		{
			tagButtons[i].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text=string.Empty;
			tagButtons[i].SetActive(false);
			if (i< _tagListStr.Length)
			{
				tagButtons[i].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text=	textBase.Instance.getTextByID("S1E2_minigame_infobase_tag_name_"+_tagListStr[i], 30);
				tagButtons[i].GetComponent<buttonHandler>().buttonType="infobase_tagbutton:"+_tagListStr[i];
			}
			
			infobaseTagName.GetComponent<TextMesh>().text=	textBase.Instance.getTextByID("S1E2_minigame_infobase_tag_name_"+tag, 65);
			infobasePrintString.GetComponent<terminal_cursor>().setNewText(textBase.Instance.getTextByID("S1E2_minigame_infobase_tag_"+tag, 65)+"\n\n>");
		}
		
		tagNum=0;
		tagAppear();
	}
	
	/// <summary>
	/// Reveals one button per 0.1 s by re-invoking itself, each at 0.01 scale. It stops at the
	/// array end or the first empty label, so three tags appear over 0.2 s.
	/// </summary>
	private void tagAppear ()
	{
		if (tagNum<tagButtons.Length && tagButtons[tagNum].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text!=string.Empty)
		{
			tagButtons[tagNum].transform.localScale=new Vector3(0.01f, 0.01f, tagButtons[tagNum].transform.localScale.z);
			tagButtons[tagNum].SetActive(true);
			tagNum++;
			Invoke("tagAppear", 0.1f);
		}
	}
	
	private void infobaseTagClicked (string tag)
	{
		// Takes the part after the colon: infobase_tagbutton:accum gives accum.
		string[] _tagStr=tag.Split(new string[]{":"}, System.StringSplitOptions.None);

		infobaseSetTag (_tagStr[1]);
	}
	
	private void victoryRecordOn ()
	{
		engine.Instance.checkAction("USE", "S1E2_minigame_record_victory");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time>time_counter)
		{	
			time_counter=	Time.time+time_rate;
			// The Animator is held at speed 0 and replayed at currentTime, so only currentSpeed
			// moves playback. The bar shows the value from before this step. At 0.005 a full
			// recording takes 200 ticks, about 6 s; ff and fb take about 3 s.
			if (onRecordScreen)
			{
				Animator _anim= recordScreens[currentVideoScreen].transform.GetChild(0).GetComponent<Animator>();
				progressBar.transform.GetChild(0).localScale=new Vector3(currentTime/1f, progressBar.transform.GetChild(0).localScale.y, progressBar.transform.GetChild(0).localScale.z);
				_anim.speed=0;
				currentTime+=currentSpeed;
				// The clamp also catches frame steps from controlVideo that pass either end.
				if (currentTime>1)
				{
					currentTime=1;
				}
				if (currentTime<0)
				{
					currentTime=0;
				}
				_anim.Play(_anim.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, currentTime);
			}
		}
	}
	
	/// <summary>
	/// Shows only the screens with that name, restores the header and leaves video mode, so Update
	/// stops scrubbing.
	/// </summary>
	private void enableScreen(string screen)
	{
		hideAllScreens ();
		for (int i=0; i<screens.Length; i++)
		{
			if (screens[i]!=null && screens[i].name==screen)
			{
				screens[i].SetActive(true);
			}
		}
		standartHeader.SetActive(true);
		onRecordScreen=false;
	}
	
	/// <summary>
	/// Opens the recording paused at its start, with the header and camera list hidden and the
	/// controls shown.
	/// </summary>
	private void enableRecordScreen (int screenNum)
	{
		standartHeader.SetActive(false);
		cameraList.SetActive(false);
		recordScreens[screenNum].SetActive(true);
		recordButtons.SetActive(true);
		recordScreens[screenNum].transform.GetChild(0).GetComponent<Animator>().speed=0;
		
		currentVideoScreen=screenNum;
		onRecordScreen=true;
		currentTime=0;
		currentSpeed=0;
	}
	
	/// <summary>
	/// Play, ff and fb set a per-tick speed. Pause and the frame steps stop it, and a frame step
	/// moves 0.005 at once.
	/// </summary>
	private void controlVideo (string buttonType)
	{
		if (buttonType=="S1E2_terminal_play")
		{
			currentSpeed=0.005f;
		}
		if (buttonType=="S1E2_terminal_pause")
		{
			currentSpeed=0;
		}
		if (buttonType=="S1E2_terminal_frame_f")
		{
			currentSpeed=0;
			currentTime+=0.005f;
		}
		if (buttonType=="S1E2_terminal_frame_b")
		{
			currentSpeed=0;
			currentTime-=0.005f;
		}
		if (buttonType=="S1E2_terminal_ff")
		{
			currentSpeed=0.01f;
		}
		if (buttonType=="S1E2_terminal_fb")
		{
			currentSpeed=-0.01f;
		}
	}
	
	private void hideAllScreens()
	{
		for (int i=0; i<screens.Length; i++)
		{
			if (screens[i]!=null)
			{
				screens[i].SetActive(false);
			}
		}
	}
	
	private void hideAllRecordScreens()
	{
		for (int i=0; i<recordScreens.Length; i++)
		{
			if (recordScreens[i]!=null)
			{
				recordScreens[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Adds one line per non-empty task. Only filled tasks are counted, so gaps leave no empty
	/// rows: the first line sits at y 0.8, the next at 0.6.
	/// </summary>
	private void createObjectives()
	{
		int currentTask=0; // текущее задание в списке
        for (int i = 0; i < game_interface.Instance.tasks.Length; i++)        // цикл по списку заданий  
        {
            if (game_interface.Instance.tasks[i] != string.Empty && game_interface.Instance.tasks[i] != null)
            {
                currentTask++;
				objectives[i]=Instantiate(objective, new Vector2(objective.transform.position.x, 1f-currentTask*0.2f), objective.transform.rotation) as GameObject;
			    objectives[i].GetComponent<TextMesh>().text="- "+textBase.Instance.getTextByID("S1E1_tasks_"+game_interface.Instance.tasks[i], 60);
				objectives[i].transform.parent=getScreenByName("objectivesScreen").transform;
			}
		}
	}
	
	/// <summary>
	/// Returns the last screen with that name.
	/// </summary>
	private GameObject getScreenByName (string scrName)
	{
		for (int i=0; i<screens.Length; i++)
		{
			if (screens[i]!=null && screens[i].name==scrName)
			{
				scr=screens[i];
			}
		}
		return scr;
	}
}
