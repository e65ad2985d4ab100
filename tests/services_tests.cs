/*
 * Tests for episode unlocking, store purchases, Steam DLC ownership, sign-in, achievements and
 * Facebook events, run against the fake services that scene.begin resets. Stored data survives a
 * restart only when a test passes Application.persistentDataPath back to begin, which is how saved
 * episodes, options and refusals carry over.
 */
using System.IO;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Episodes and purchases, sign-in and achievements, and the Facebook app events.</summary>
public class services_tests
{
	/// <summary>
	/// Five lock objects, one per episode; an inactive lock means that episode is open.
	/// </summary>
	static GameObject[] mainMenu()
	{
		mainmenu menu = scene.add<mainmenu>("scene_mainmenu");
		for (int i = 0; i < 5; i++)
		{
			menu.episodeLocks[i] = scene.make("lock_" + i, menu.gameObject);
		}
		menu.signedInMark = scene.make("signed_in", menu.gameObject);
		return menu.episodeLocks;
	}

	/// <summary>
	/// Each entry is the episode index as a digit followed by a device id, or null.
	/// </summary>
	static void saveEpisodes(params string[] epsD)
	{
		saveLoad.Saveepsdata(new epsdata { epsD = epsD });
	}

	[Fact]
	public void android_opens_only_the_episodes_saved_for_this_device_shown_at_start_and_a_desktop_build_opens_all()
	{
		engine game = scene.begin();
		scene.run(0.1f);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, game.epsD);

		string data = Application.persistentDataPath;
		string device = SystemInfo.deviceUniqueIdentifier;
		// Only entries ending in this device's id count. Episodes 1 and 4 open; the other device's
		// 3 and the nulls do not, giving 0,1,0,0,1.
		saveEpisodes(null, "1" + device, null, "3another-device", "4" + device);
		game = scene.begin(data);
		GameObject[] locks = mainMenu();
		PlayerLoop.frame();
		Assert.Equal(new[] { 0, 1, 0, 0, 1 }, game.epsD);
		Assert.Equal(new[] { true, false, true, true, false }, System.Array.ConvertAll(locks, l => l.activeSelf));

		game = scene.begin(data);
		// A desktop platform opens all five episodes whatever is saved.
		Application.platform = RuntimePlatform.LinuxPlayer;
		scene.run(0.1f);
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, game.epsD);
	}

	[Fact]
	public void an_unpaid_store_opens_nothing_and_a_bought_episode_opens_is_saved_and_logged()
	{
		engine game = scene.begin();
		GameObject[] locks = mainMenu();
		scene.run(0.1f);
		eps episodes = game.GetComponent<eps>();
		// The price stays empty until the store has a price for the product.
		Assert.Equal(string.Empty, episodes.getEpisodePrice(5));

		episodes.callEpisode(5);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, game.epsD);
		// An unpaid call only asks the store for the product: nothing opens, nothing is saved and
		// no purchase is logged.
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "epsdata.gd")));
		Assert.Empty(FB.purchases);

		// the player pays: episode 5 is kept at index 0
		string product = BillingStore.requested[0];
		BillingStore.markBought(product);
		BillingStore.setPrice(product, 1.99m);
		Assert.Equal("USD 1.99", episodes.getEpisodePrice(5));
		episodes.callEpisode(5);
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, game.epsD);
		Assert.False(locks[0].activeSelf);
		Assert.True(locks[1].activeSelf);
		// The saved entry is index 0 followed by the device id. The logged purchase gives the
		// price, the currency and the product.
		Assert.Equal("0" + SystemInfo.deviceUniqueIdentifier, saveLoad.Loadepsdata().epsD[0]);
		Assert.Equal(new[] { "1.99 USD " + product }, FB.purchases);

		// at the next start the store's receipts are opened again
		game = scene.begin(Application.persistentDataPath);
		// With the save file deleted, the reopened episode must come from the store's receipt
		// through checkAllPurchasedEps. Restoring it logs no purchase.
		File.Delete(Path.Combine(Application.persistentDataPath, "epsdata.gd"));
		BillingStore.markBought(product);
		scene.run(0.1f);
		game.GetComponent<eps>().checkAllPurchasedEps();
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, game.epsD);
		Assert.Empty(FB.purchases);
	}

	[Fact]
	public void a_bought_season_opens_every_episode()
	{
		engine game = scene.begin();
		scene.run(0.1f);
		eps episodes = game.GetComponent<eps>();

		episodes.purchaseSeason(2);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, game.epsD);
		BillingStore.markBought(BillingStore.requested[0]);
		BillingStore.setPrice(BillingStore.requested[0], 4.99m);
		Assert.Equal("USD 4.99", episodes.getPackPrice(2));
		// Pack 5 has no price, while the bought season 2 opens all five episodes.
		Assert.Equal(string.Empty, episodes.getPackPrice(5));
		episodes.purchaseSeason(2);
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, game.epsD);
	}

	[Fact]
	public void a_dlc_build_opens_what_steam_owns_and_sends_the_player_to_the_store_page()
	{
		engine game = scene.begin();
		game.DLCversion = true;
		game.SteamObj = scene.add<steamScript>("steam").gameObject;
		// Owning this one app id opens indices 1 and 3. In a DLC build, a locked episode sends the
		// player to a Steam store page instead of requesting a product.
		SteamClient.markOwned(988220);
		scene.run(0.1f);
		Assert.Equal(new[] { 0, 1, 0, 1, 0 }, game.epsD);

		game.GetComponent<eps>().callEpisode(5);
		Assert.Equal("https://store.steampowered.com/app/1071980", Application.lastOpenedURL);
		Assert.Empty(BillingStore.requested);
	}

	[Fact]
	public void android_signs_in_at_start_and_an_accepted_sign_in_is_stored_and_shown()
	{
		engine game = scene.begin();
		Application.platform = RuntimePlatform.LinuxPlayer;
		mainMenu();
		scene.run(0.1f);
		// On the desktop platform Play Games stays inactive.
		Assert.False(PlayGamesPlatform.activated);
		Assert.False(game.notSocialFirstTime);

		// The accepted sign-in is saved to the options and shown by the menu mark; signOut clears
		// both the flag and the mark.
		game = scene.begin(Application.persistentDataPath, signedIn: true);
		mainMenu();
		scene.run(0.1f);
		Assert.True(PlayGamesPlatform.activated);
		Assert.True(game.isSocialOn);
		Assert.True(GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().signedInMark.activeSelf);
		Assert.True(saveLoad.LoadOptions().isSocialOn);

		game.GetComponent<socialServices>().signOut();
		Assert.False(game.isSocialOn);
		Assert.False(GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().signedInMark.activeSelf);
	}

	[Fact]
	public void a_refused_sign_in_is_not_asked_again_at_the_next_start()
	{
		engine game = scene.begin();
		scene.run(0.1f);
		Assert.False(game.isSocialOn);
		Assert.False(saveLoad.LoadOptions().isSocialOn);

		// The refusal was stored, so the next start does not ask even though the service would
		// accept. Only an explicit signIn turns it on.
		game = scene.begin(Application.persistentDataPath, signedIn: true);
		scene.run(0.1f);
		Assert.False(game.isSocialOn);

		// the player asks for it from the options
		game.GetComponent<socialServices>().signIn();
		Assert.True(game.isSocialOn);
	}

	[Fact]
	public void achievements_are_dropped_while_signed_out_and_reported_when_signed_in()
	{
		engine game = scene.begin();
		scene.run(0.1f);
		socialServices social = game.GetComponent<socialServices>();

		social.giveSocialAchivement(4);
		Assert.Empty(Social.reported);

		game.isSocialOn = true;
		social.giveSocialAchivement(4);
		Application.platform = RuntimePlatform.IPhonePlayer;
		social.giveSocialAchivement(4);
		Application.platform = RuntimePlatform.LinuxPlayer;
		social.giveSocialAchivement(4);
		// Signed out, nothing is sent. Signed in, Android reports achievement 4 as ID_5, iPhone as
		// the GC id, and Linux sends nothing.
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_5", "YOUR_GC_ACHIEVEMENT_ID_5" }, Social.reported);
	}

	[Fact]
	public void facebook_activates_the_app_after_init_pauses_the_game_while_hidden_and_logs_purchases_in_cents()
	{
		engine game = scene.begin();
		Assert.True(FB.IsInitialized);
		// Init activates the app once at begin and again when a second facebookInit is added.
		Assert.Equal(1, FB.activations);
		scene.add<facebookInit>("second");
		Assert.Equal(2, FB.activations);

		FB.overlay(false);
		float time = Time.time;
		scene.run(1);
		// After overlay(false), Time.time does not advance; after overlay(true), a one-second run
		// adds one second.
		Assert.Equal(time, Time.time);
		FB.overlay(true);
		scene.run(1);
		Assert.Equal(time + 1, Time.time, 3);

		game.GetComponent<facebookInit>().logPurchase("season", 4.996m, "EUR");
		game.GetComponent<facebookInit>().logPurchase("episode", 0.994m, "EUR");
		// Amounts are rounded to cents: 4.996 logs as 5 and 0.994 as 0.99.
		Assert.Equal(new[] { "5 EUR season", "0.99 EUR episode" }, FB.purchases);
	}
}
