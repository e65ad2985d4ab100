using UnityEngine;

/// <summary>
/// The main menu ("scene_mainmenu"): shows which episodes are open and whether the player is signed
/// in.
/// </summary>
public class mainmenu : MonoBehaviour
{
	/// <summary>
	/// A lock for each entry of engine.epsD (episode 5 at index 0).
	/// </summary>
	public GameObject[] episodeLocks=new GameObject[5];
	public GameObject signedInMark;

	void Start()
	{
		refreshEps();
		refreshOptions();
	}

	public void refreshEps()
	{
		for(int i=0; i<episodeLocks.Length; i++)
		{
			episodeLocks[i].SetActive(engine.Instance.epsD[i]==0);
		}
	}

	public void refreshOptions()
	{
		signedInMark.SetActive(engine.Instance.isSocialOn);
	}
}
