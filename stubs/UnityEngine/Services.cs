// Stand-in for the Unity engine (the host, not rebuilt): time, input, resources, the platform, the
// log, scene loading and the Social sign-in and achievements service. Social is a plain stand-in:
// it answers "not signed in" unless a test's own call sets signInAccepted, and records what is
// reported.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool mouseHeld;

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}
	}

	/// <summary>Reads the Resources folder shipped beside the build: texts as TextAsset, sounds as AudioClip.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
			{
				string extension = Path.GetExtension(file);
				if (extension == ".txt" || extension == ".xml")
				{
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				}
				if (extension == ".wav" || extension == ".ogg" || extension == ".mp3")
				{
					return new AudioClip { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string lastOpenedURL;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game");

		/// <summary>A writable folder; a test may point it at a temporary one.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
		}
	}

	public static class SystemInfo
	{
		/// <summary>Stable for this machine.</summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Social
	{
		public static bool signInAccepted;
		public static readonly List<string> reported = new List<string>();
		public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reported.Add(achievementID);
			callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = Social.signInAccepted;
			callback(authenticated);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>No scene content exists: loading records the scene's name.</summary>
	public static class SceneManager
	{
		public static string loadedScene;

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
		}
	}
}

// Namespaces the scripts import; nothing in them is called.
namespace UnityEngine.UI
{
	static class imported
	{
	}
}

namespace UnityEngine.Events
{
	static class imported
	{
	}
}
