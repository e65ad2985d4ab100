// Stand-in for the Google Play Games plug-in (a sign-in service, not rebuilt): activating it makes
// it the Social platform; signing out signs the Social user out.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public static bool activated;

		public static void Activate()
		{
			activated = true;
		}

		public void SignOut()
		{
			Social.localUser.authenticated = false;
		}
	}
}

// The scripts import this namespace; nothing in it is called.
namespace GooglePlayGames.BasicApi
{
	static class imported
	{
	}
}
