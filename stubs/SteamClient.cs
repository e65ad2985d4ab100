// Stand-in for the Steam client (not rebuilt): it owns no DLC; only a test's own call marks one
// owned.
using System.Collections.Generic;

public static class SteamClient
{
	static readonly HashSet<int> owned = new HashSet<int>();

	public static void markOwned(int appId)
	{
		owned.Add(appId);
	}

	public static bool ownsDLC(int appId)
	{
		return owned.Contains(appId);
	}

	public static void reset()
	{
		owned.Clear();
	}
}
