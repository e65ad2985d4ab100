using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// one world at a time, as in the game
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for a test: a new start with the game's first object (the engine), the interface
/// and a camera, and helpers that build a scene's objects by name, click and read what it shows.
/// </summary>
static class scene
{
	static StringWriter log;

	/// <summary>
	/// A new start on an Android phone, where the sign-in service answers as the test says; the
	/// stored data is kept only when its folder is given again.
	/// </summary>
	public static engine begin(string dataPath = null, bool signedIn = false)
	{
		PlayerLoop.reset();
		FB.reset();
		BillingStore.reset();
		SteamClient.reset();
		PlayGamesPlatform.activated = false;
		Social.signInAccepted = signedIn;
		Social.reported.Clear();
		Social.localUser.authenticated = false;
		SceneManager.loadedScene = null;
		Application.lastOpenedURL = null;
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory().FullName;
		character.Instance = null;
		log = new StringWriter();
		Console.SetOut(log);

		make("Main Camera").AddComponent<Camera>();
		engine game = make("engine").AddComponent<engine>();
		make("interface").AddComponent<game_interface>();
		return game;
	}

	public static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
		{
			o.transform.parent = parent.transform;
		}
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	public static T add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new()
	{
		return make(name, parent, x, y).AddComponent<T>();
	}

	/// <summary>A button whose buttonType is its name unless given.</summary>
	public static GameObject button(string name, GameObject parent, string type = null, float x = 0, float y = 0)
	{
		GameObject b = make(name, parent, x, y);
		b.AddComponent<buttonHandler>().buttonType = type ?? name;
		return b;
	}

	/// <summary>An object with a TextMesh typed by a terminal_cursor.</summary>
	public static GameObject terminal(string name, GameObject parent)
	{
		GameObject o = add<TextMesh>(name, parent).gameObject;
		o.AddComponent<terminal_cursor>();
		return o;
	}

	public static void click(string name)
	{
		PlayerLoop.click(GameObject.Find(name));
	}

	public static void run(float seconds, float deltaTime = 1 / 60f)
	{
		PlayerLoop.run(seconds, deltaTime);
	}

	public static string text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	public static bool playing(GameObject o, string state)
	{
		return o.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	/// <summary>The quest actions asked for that have no rule, in order.</summary>
	public static List<string> actions()
	{
		List<string> found = new List<string>();
		foreach (Match m in Regex.Matches(log.ToString(), "no quest rule for USE (\\S+)"))
		{
			found.Add(m.Groups[1].Value);
		}
		return found;
	}

	/// <summary>How many live objects have this name.</summary>
	public static int count(string name)
	{
		return PlayerLoop.objects.FindAll(o => o.name == name).Count;
	}
}
