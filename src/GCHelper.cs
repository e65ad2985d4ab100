using UnityEngine;

/// <summary>
/// Game Center achievements (iOS), beside socialServices.
/// </summary>
public class GCHelper : MonoBehaviour
{
	public void activateGameCenterAchivement(int ID)
	{
		// the same zero-based table as socialServices' Play Games one; null slots are skipped
		string[] packts=new string[120];
		for(int i=0; i<72; i++)
		{
			packts[i]="YOUR_GC_ACHIEVEMENT_ID_"+(i+1);
		}

		string achiement=packts[ID];
		if(achiement!=null)
		{
			Social.ReportProgress(achiement, 100, (bool success) => {
			});
		}
	}
}
