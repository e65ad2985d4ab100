using UnityEngine;

/// <summary>
/// Marks a music object: fades it out and removes it, or pauses and resumes it with the menu.
/// </summary>
public class isMusic : MonoBehaviour
{
	public bool isMainMenu;
	private bool fadingOut;

	public void enableFadeOut()
	{
		fadingOut=true;
	}

	void Update()
	{
		if(!fadingOut)
		{
			return;
		}

		// from full volume to silence in about a second
		AudioSource music=GetComponent<AudioSource>();
		music.volume-=Time.deltaTime;
		if(music.volume<=0)
		{
			fadingOut=false;
			music.Stop();
			Destroy(gameObject);
		}
	}

	public void fromGameToMenu()
	{
		GetComponent<AudioSource>().Pause();
	}

	public void fromMenuToGame()
	{
		GetComponent<AudioSource>().UnPause();
	}
}
