/*
 * Tracks which of five episodes are unlocked by setting flags in engine.Instance.epsD. Non-Android
 * builds that are not DLC builds unlock every slot, DLC builds check ownership through the
 * steamScript component, and other builds read saved epsdata whose entries must match this
 * device's identifier. enableEpisode and enableAllEpisodes write those entries, save them, set the
 * flags and refresh the main menu if it exists. Purchases and prices go through the MyIAPManager
 * created in Start, so Start must run before those calls.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class eps : MonoBehaviour {

    public epsdata epsI;
    MyIAPManager myIAp;
    /// <summary>
    /// Local copy of the saved entries, replaced by the loaded array in getEps so later enables add
    /// to what was saved.
    /// </summary>
    private String[] epsD = new String[5];

    void Start () {
        myIAp = new MyIAPManager();
    }

    public void getEps()
    {
        epsI = saveLoad.Loadepsdata();
        
        // There is no return here, so saved data is still read afterwards and can only set further
        // flags.
        if (Application.platform != RuntimePlatform.Android && !engine.Instance.DLCversion)
        {
            for (int i = 0; i < 5; i++)
            {
                engine.Instance.epsD[i] = 1;
            }

            
        }

        if (engine.Instance.DLCversion)
        {
            // In DLC builds slot 1 is always unlocked; with no SteamObj it is the only one, and
            // the return below skips saved data.
            engine.Instance.epsD[1] = 1;
            if(engine.Instance.SteamObj != null)
            {
                if (engine.Instance.SteamObj.GetComponent<steamScript>().getDLCs(988210))
                {
                    engine.Instance.epsD[2] = 1;
                }
                if (engine.Instance.SteamObj.GetComponent<steamScript>().getDLCs(988220))
                {
                    engine.Instance.epsD[3] = 1;
                }
                if (engine.Instance.SteamObj.GetComponent<steamScript>().getDLCs(988230))
                {
                    engine.Instance.epsD[4] = 1;
                }
                if (engine.Instance.SteamObj.GetComponent<steamScript>().getDLCs(1071980))
                {
                    engine.Instance.epsD[0] = 1;
                }

            }

            return;
        }

        if (epsI == null)
        {
            Debug.Log("empty eps");
            return;
        }

        for (int i = 0; i < epsI.epsD.Length; i++)
        {
            if (epsI.epsD[i] != null)
            {
                // The first character is the episode digit written by enableEpisode, so "2"
                // followed by the identifier compares just the identifier.
                if (epsI.epsD[i].Substring(1, epsI.epsD[i].Length - 1) == SystemInfo.deviceUniqueIdentifier)
                {

                    engine.Instance.epsD[i] = 1;

                }
            }
        }

        // Keeping the loaded array means enableEpisode adds to the saved entries instead of
        // replacing them.
        epsD = epsI.epsD;

        
    }

    
    public void callEpisode(int epNum)
    {
        Debug.Log("call purchase" + epNum);

        // The product id is the episode number appended to a fixed prefix, so episode 3 ends in
        // "episode3".
        string product = "com.talrinix.game.free.odysseus1.episode" + epNum.ToString();

        if (engine.Instance.DLCversion)
        {
            string url = "https://www.google.com";
            if (epNum == 2) url = "https://store.steampowered.com/app/988210";
            if (epNum == 3) url = "https://store.steampowered.com/app/988220";
            if (epNum == 4) url = "https://store.steampowered.com/app/988230";
            if (epNum == 5) url = "https://store.steampowered.com/app/1071980";

            Application.OpenURL(url);

            return;
        }

        myIAp.OnPurchaseClicked(product);
    }

    public void purchaseSeason(int epNum)
    {
        string product = "com.talrinix.game.free.odysseus1.season" + epNum.ToString();
        // Season 5 uses the bare prefix with no number.
        if (epNum == 5) product = "com.talrinix.game.free.odysseus1.season";

        myIAp.OnPurchaseClicked(product);
    }

    public void checkAllPurchasedEps()
    {
        myIAp.checkAllCompletedPurchases();
        
    }

    public void enableEpisode(int epNum)
    {
        if (epsI ==  null)
        {
            epsI = new epsdata();
        }

        // Entry format is the index digit plus device identifier, which getEps strips and compares
        // on the next load.
        epsD[epNum] = epNum.ToString() + SystemInfo.deviceUniqueIdentifier;

        epsI.epsD = epsD;
        saveLoad.Saveepsdata(epsI);

        engine.Instance.epsD[epNum] = 1;

        // The menu refresh only happens when the main menu object is present in the scene.
        if (GameObject.Find("scene_mainmenu") != null)
            GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshEps();
    }

    public void enableAllEpisodes()
    {
        if (epsI == null)
        {
            epsI = new epsdata();
        }

        for (int epNum = 0; epNum < 5; epNum++)
        {
            epsD[epNum] = epNum.ToString() + SystemInfo.deviceUniqueIdentifier;

            engine.Instance.epsD[epNum] = 1;

        }


        epsI.epsD = epsD;
        saveLoad.Saveepsdata(epsI);

        if (GameObject.Find("scene_mainmenu") != null)
            GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshEps();
    }

    public string getEpisodePrice(int epNum)//get string localized price
    {
        string price = myIAp.getPrice(epNum);
        return price;
    }

    public string getPackPrice(int epNum)
    {
        string price = myIAp.getPackPrice(epNum);
        return price;
    }
}



/// <summary>
/// Serializable container passed to saveLoad, with one entry per episode slot.
/// </summary>
[Serializable]
public class epsdata
{
    public String[] epsD = new String[5];
}
