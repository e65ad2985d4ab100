using UnityEngine;
 
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

using System;

/// <summary>
/// Signs the player in and out of the games service on Android and forwards achievement unlocks;
/// engine.Instance holds the stored on/off state.
/// </summary>
public class socialServices : MonoBehaviour
{
	/// <summary>
	/// Activating the platform must come before auth() so that Social calls go to Google Play
	/// Games.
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
		// Once the first sign-in attempt has happened, a later automatic sign-in runs only if the
		// player was signed in before, so declining once stops repeated prompts.
		if(engine.Instance.notSocialFirstTime && !engine.Instance.isSocialOn)
		{
			return;
		}

		// Set before authenticating so that the choice made in this first attempt governs every
		// later call.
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
		try
		{
			showMsg("GPGS auth started");
			// The callback runs later, so the stored flag and the options screen are updated only
			// when the service answers, not when this method returns.
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					engine.Instance.isSocialOn=true;
					
					// The result is saved right away so the next launch's auth() decision reflects
					// this attempt.
					engine.Instance.saveOptionsToDisc();
					
					// The main menu exists only in its own scene; elsewhere there is no options
					// display to refresh.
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
		// Appends to an on-screen debug line only when a "debug_text" object exists; otherwise the
		// message is discarded.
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
        // Achievements are dropped, not queued, while the player is signed out.
        if(!engine.Instance.isSocialOn)
        {
            return;
        }
		if ( Application.platform==RuntimePlatform.Android) 
		{
			gpgsUnlockAchiement(ID);
		}
		if( Application.platform==RuntimePlatform.IPhonePlayer)
		{
			GetComponent<GCHelper>().activateGameCenterAchivement(ID);
		}
	}
	
	//connect to socials
	public void signIn()
	{
		if (Application.platform==RuntimePlatform.Android) 
		{
			authGPGS();
		}
	}
	
	//disconnect from socials
	public void signOut()
	{
		// The flag is cleared before the platform call, so later auth() and achievement calls
		// treat the player as signed out even if the sign-out call fails.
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
		string[] packts=new string[120];
		
		int _d=0;
		
		packts[_d++]="YOUR_ACHIEVEMENT_ID_1";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_2";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_3";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_4";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_5";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_6";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_7";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_8";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_9";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_10";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_11";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_12";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_13";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_14";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_15";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_16";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_17";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_18";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_19";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_20";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_21";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_22";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_23";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_24";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_25";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_26";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_27";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_28";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_29";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_30";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_31";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_32";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_33";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_34";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_35";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_36";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_37";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_38";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_39";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_40";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_41";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_42";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_43";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_44";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_45";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_46";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_47";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_48";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_49";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_50";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_51";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_52";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_53";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_54";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_55";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_56";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_57";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_58";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_59";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_60";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_61";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_62";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_63";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_64";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_65";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_66";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_67";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_68";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_69";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_70";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_71";
		packts[_d++]="YOUR_ACHIEVEMENT_ID_72";

		
		// ID is a zero-based index into the table above, so ID 0 unlocks the first entry; slots
		// filled past the listed entries stay null and are skipped below.
		string achiement=packts[ID];
		
		if(achiement!=null)
		{
			// Reporting 100 progress unlocks the achievement outright; the result callback is
			// ignored.
			Social.ReportProgress(achiement, 100, (bool success) => {
			});
		}
		
	}

}
