/*
 * Connects the game to a platform social service and routes achievement unlocks to it. On Android,
 * init activates Google Play Games and then calls auth. auth runs the first sign-in, and after
 * that only signs in again while engine.Instance.isSocialOn is true. The authentication callback
 * stores the result in isSocialOn, saves options to disc and refreshes the main menu options if
 * that scene is loaded. giveSocialAchivement does nothing while social is off; otherwise Android
 * reports the ID through a fixed index-to-string table, and iPhone hands the ID to GCHelper.
 */
using UnityEngine;
 
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

using System;

public class socialServices : MonoBehaviour
{
	/// <summary>
	/// On Android, call this before the other social methods, because Activate installs Play Games
	/// as the Social platform that Authenticate, ReportProgress and ShowAchievementsUI use.
	/// </summary>
	public void init()
	{
		//all system initializations goes here
		
		if (Application.platform==RuntimePlatform.Android) 
		{
			//google play games (android)
			PlayGamesPlatform.Activate();
			
			auth();
		}
	}

	//auth user with google, apple etc.
	public void auth()
	{
		// The first call always goes on; later calls go on only if social is on, so a player who
		// cancelled or signed out is not prompted again here.
		if(engine.Instance.notSocialFirstTime && !engine.Instance.isSocialOn)
		{
			return;
		}

		// Set before authenticating, so a failed or cancelled attempt still counts as the first
		// time.
		engine.Instance.notSocialFirstTime=true;
		
		if (Application.platform==RuntimePlatform.Android) 
		{
			authGPGS();
		}
	}


    //--------------------GPGS----------------------//


	//connect GPGS
	void authGPGS ()
	{
		// Catches exceptions thrown while starting authentication and shows their message on the
		// debug text as well as the log.
		try
		{
			showMsg("GPGS auth started");
			// Both branches save the flag and refresh the menu, so the stored option and the
			// options screen match the real sign-in result.
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					engine.Instance.isSocialOn=true;
					
					engine.Instance.saveOptionsToDisc();
					
					// The main menu object exists only in that scene; elsewhere the refresh is
					// skipped.
					if(GameObject.Find("scene_mainmenu")!=null)
					{
						GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
					}
					
					showMsg("GPGS auth ok");
				}
				if (!success)
				{
					engine.Instance.isSocialOn=false;
					
					engine.Instance.saveOptionsToDisc();
					
					if(GameObject.Find("scene_mainmenu")!=null)
					{
						GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
					}
					
					showMsg("GPGS auth cancelled");
				}
			});
		}
		catch (System.Exception e)
		{
			Debug.Log("GPGS: "+e.Message);
			showMsg("GPGS: "+e.Message);
		}
	}
	
	//debug
	void showMsg(string msg="")
	{
		// Messages are dropped when no debug_text object exists; otherwise each one is appended on
		// its own line.
		GameObject obj=GameObject.Find("debug_text");
		if(obj!=null)
		{
			obj.GetComponent<TextMesh>().text+="\n"+msg;
		}
	}
	
	
	

	//--------------------COMMON----------------------//
	
	
	//give achivement
	public void giveSocialAchivement(int ID)
	{
        // While social is off, unlocks are ignored and not queued for later.
        if(!engine.Instance.isSocialOn)
        {
            return;
        }
		// Two separate platform checks; on any other platform nothing is reported.
		if ( Application.platform==RuntimePlatform.Android) 
		{
			gpgsUnlockAchiement(ID);
		}
		if( Application.platform==RuntimePlatform.IPhonePlayer)
		{
			// Requires a GCHelper component on the same GameObject.
			GetComponent<GCHelper>().activateGameCenterAchivement(ID);
		}
	}
	
	//connect to socials
	public void signIn()
	{
		// Calls authGPGS directly, so an explicit sign-in skips the first-time gate in auth.
		if (Application.platform==RuntimePlatform.Android) 
		{
			authGPGS();
		}
	}
	
	//disconnect from socials
	public void signOut()
	{
		// Cleared first so giveSocialAchivement stops reporting at once, on every platform.
		engine.Instance.isSocialOn=false;
        
		if (Application.platform==RuntimePlatform.Android) 
		{
			gpgsSignOut();
		}
	}
	
	void gpgsSignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
        
		if(GameObject.Find("scene_mainmenu")!=null)
		{
			GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
		}
	}
	
	//show global achievements
	public void showAchievements()
	{
		Social.ShowAchievementsUI();
	}
	
	
	//give gpg achivement
	void gpgsUnlockAchiement(int ID)
	{
		// Rebuilt on each call; the game's achievement ID is the array index. For example, ID 4
		// selects the fifth entry. Slots 72 to 119 stay null, and an ID outside 0..119 throws
		// IndexOutOfRangeException.
		string[] achievementIds=new string[120];
		
		int count=0;
		
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_1";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_2";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_3";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_4";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_5";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_6";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_7";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_8";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_9";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_10";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_11";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_12";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_13";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_14";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_15";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_16";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_17";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_18";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_19";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_20";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_21";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_22";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_23";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_24";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_25";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_26";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_27";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_28";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_29";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_30";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_31";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_32";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_33";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_34";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_35";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_36";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_37";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_38";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_39";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_40";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_41";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_42";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_43";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_44";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_45";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_46";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_47";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_48";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_49";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_50";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_51";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_52";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_53";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_54";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_55";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_56";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_57";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_58";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_59";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_60";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_61";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_62";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_63";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_64";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_65";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_66";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_67";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_68";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_69";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_70";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_71";
		achievementIds[count++]="YOUR_ACHIEVEMENT_ID_72";

		
		string achievementId=achievementIds[ID];
		
		// Null means the index has no entry, so nothing is reported.
		if(achievementId!=null)
		{
			// 100 is the progress percentage, which fully unlocks the achievement; the result of
			// the callback is ignored.
			Social.ReportProgress(achievementId, 100, (bool success) => {
			});
		}
		
	}

}
