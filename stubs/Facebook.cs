// Stand-in for the Facebook SDK (outside code, no registry serves it): app events only. It keeps
// what it is given; overlay() is a test's own call, doing what the SDK does when its overlay hides
// or shows the game.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		static Action<bool> onHideUnity;

		public static bool IsInitialized { get; private set; }
		public static int activations;
		public static readonly List<string> purchases = new List<string>();

		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			FB.onHideUnity = onHideUnity;
			IsInitialized = true;
			onInitComplete();
		}

		public static void ActivateApp()
		{
			activations++;
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			purchases.Add(logPurchase.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency + " " + parameters["item"]);
		}

		public static void overlay(bool isGameShown)
		{
			onHideUnity(isGameShown);
		}

		public static void reset()
		{
			IsInitialized = false;
			activations = 0;
			purchases.Clear();
		}
	}
}
