using UnityEngine;

/// <summary>
/// Game Center achievements (iOS), beside socialServices.
/// </summary>
public class GCHelper : MonoBehaviour
{
	public void activateGameCenterAchivement(int ID)
	{
		// the same zero-based table as socialServices' Play Games one; null slots are skipped
		string[] achievementIds=new string[120];
		for(int i=0; i<72; i++)
		{
			achievementIds[i]="YOUR_GC_ACHIEVEMENT_ID_"+(i+1);
		}

		string achievementId=achievementIds[ID];
		if(achievementId!=null)
		{
			Social.ReportProgress(achievementId, 100, (bool success) => {
			});
		}
	}
}
