using UnityEngine;

/// <summary>
/// On engine.SteamObj in the DLC build: asks the Steam client which DLCs the player owns.
/// </summary>
public class steamScript : MonoBehaviour
{
	public bool getDLCs(int appId)
	{
		return SteamClient.ownsDLC(appId);
	}
}
