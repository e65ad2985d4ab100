/*
 * Plays and stops sound effects and music. When a scene object named by the sound ID has
 * AudioSources, it is played in place: with several sources a randomizeSound component remembers
 * the last index, which drives a random or in-order choice. Otherwise a copy of engine's sound
 * template is created under soundContainer, named "sound_" plus the ID, with its clip loaded from
 * Resources. Music is created the same way, tagged with isMusic, and recorded in
 * engine.Instance.currentMusic so pauseMusic can restart it. The stop methods find objects by
 * their "sound_" name; sounds are destroyed, while music is handed to isMusic to fade out.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {



	public void playSoundByID(string sound_id)
	{
		GameObject sound_template=engine.Instance.soundObject;
		
		// An existing object named exactly sound_id takes precedence over loading a clip.
		if(GameObject.Find (sound_id)!=null)
		{
			GameObject tmp_obj=GameObject.Find(sound_id);
			
			if(tmp_obj.GetComponent<AudioSource>()!=null)
			{
				AudioSource[] tmp_audios=tmp_obj.GetComponents<AudioSource>();
				
				if(tmp_audios.Length==1)
				{
					tmp_obj.GetComponent<AudioSource>().Play ();
				}
				else
				{
					//for multiple audio sources
					if(tmp_obj.GetComponent<randomizeSound>()==null)
					{
						//first time playing
						int tmp_rand=Random.Range(0, tmp_audios.Length);					
						
						tmp_audios[tmp_rand].Play();
						
						
						// Added on the first play, so later plays can avoid or follow the previous
						// index.
						tmp_obj.AddComponent<randomizeSound>();
						tmp_obj.GetComponent<randomizeSound>().lastAudio=tmp_rand;
					}
					else
					{
						//usual playing
						int tmp_audioID=tmp_obj.GetComponent<randomizeSound>().lastAudio;
						
						// Stops the previous variant so that two variants of the same sound do not
						// overlap.
						if(tmp_audios[tmp_audioID].isPlaying)
						{
							tmp_audios[tmp_audioID].Stop();
						}
						
						bool goodAudio=false;
						int tmp_rand=0;
						
						int tries=0;
						// Draws until the index differs from the last one, up to 100 tries. With
						// two sources each try succeeds half the time.
						while(!goodAudio && tries<100)
						{
							tries++;
							
							tmp_rand=Random.Range(0, tmp_audios.Length);
							
							if(tmp_rand!=tmp_audioID)
							{
								goodAudio=true;
							}
						}
						
						// In-order mode replaces the random pick. For example, with 3 sources and
						// last index 2, 3 is past the end, so it wraps to 0.
						if(tmp_obj.GetComponent<randomizeSound>().playInOrder)
						{
							tmp_rand=tmp_obj.GetComponent<randomizeSound>().lastAudio+1;
							
							if(tmp_rand > tmp_audios.Length-1)
							{
								tmp_rand=0;
							}
						}
						
						tmp_obj.GetComponent<randomizeSound>().lastAudio=tmp_rand;
						
						tmp_audios[tmp_rand].Play();
					}
					
					
				}
				
				// Returning here skips creating a new sound object.
				return;
			}
		}
		
		GameObject sound_obj =(GameObject)Instantiate (sound_template, Camera.main.transform.position, sound_template.transform.rotation);
		sound_obj.transform.parent=engine.Instance.soundContainer.transform;
		// The "sound_" prefix is how stopSoundByID and stopMusicById find the spawned copy.
		sound_obj.name="sound_"+sound_id;
		
		
		sound_obj.GetComponent<AudioSource>().clip = Resources.Load("sounds/"+sound_id) as AudioClip;

		// Any ID containing "loop" repeats, and its destroySound lifetime is raised to 300.
		if(sound_id.Contains ("loop"))
		{
			sound_obj.GetComponent<AudioSource>().loop=true;
			
			//get bigger value for loop sounds
			sound_obj.GetComponent<destroySound>().destroyTime=300.0f;
		}
		sound_obj.GetComponent<AudioSource>().bypassReverbZones=true;
		sound_obj.GetComponent<AudioSource>().Play();
	}
	
	
	
	
	public void stopSoundByID(string sound_id)
	{
		// Destroys a spawned copy and stops, but keeps, an in-scene object of the same ID.
		if(GameObject.Find ("sound_"+sound_id)!=null)
		{
			DestroyObject(GameObject.Find ("sound_"+sound_id));
		}
		
		if(GameObject.Find (sound_id)!=null)
		{
			AudioSource[] tmp_audios=GameObject.Find (sound_id).GetComponents<AudioSource>();
			for(int i=0;i<tmp_audios.Length;i++)
			{
				tmp_audios[i].Stop();
			}
		}
	}
	
	
	//playing music
	public void playMusicByID(string music_id)
	{
		
		// An empty ID is how currentMusic means that there is nothing to resume.
		if(!engine.Instance.isMusicOn || music_id==string.Empty)
		{
			return;
		}
		
		GameObject sound_obj =(GameObject)Instantiate (engine.Instance.musicObject, Camera.main.gameObject.transform.position, engine.Instance.soundObject.transform.rotation);
		sound_obj.transform.parent=engine.Instance.soundContainer.transform;
		sound_obj.name="sound_"+music_id;
		
		// isMusic lets the stop and pause loops tell music apart from sound effects among
		// soundContainer's children.
		sound_obj.AddComponent<isMusic>();
		
		sound_obj.GetComponent<AudioSource>().clip = Resources.Load("music/"+music_id) as AudioClip;
		sound_obj.GetComponent<AudioSource>().volume=1.0f;
		sound_obj.GetComponent<AudioSource>().bypassReverbZones=true;
		
		// Slot 119 holds the music volume on a 0..10 scale, so 7 gives 0.7; a value of 0 keeps the
		// volume at 1.0.
		if(engine.Instance.globalQuestVariables.Length>100 && engine.Instance.globalQuestVariables[119]!=0 )
		{
			float tmp_vol=engine.Instance.globalQuestVariables[119] ;//get music volume
			
			sound_obj.GetComponent<AudioSource>().volume=tmp_vol/10.0f;
		}
		
		//save playing music in engine
		engine.Instance.currentMusic=music_id;
		
		
		
		//if single played
		if(music_id.Contains("_single"))
		{
			sound_obj.GetComponent<AudioSource>().loop=false;
			// One-shot tracks are not recorded, so pauseMusic never restarts them.
			engine.Instance.currentMusic=string.Empty;
		}
		
		//for silent non-background
		if(music_id.Contains("silent"))
		{
			sound_obj.GetComponent<AudioSource>().volume=0.3f;
		}
		
		
		sound_obj.GetComponent<AudioSource>().Play();
		
		
		// Applied after Play and after the volume settings above, so special mode overrides them
		// all.
		if(engine.Instance.specialMode)
		{
			sound_obj.GetComponent<AudioSource>().volume=0.2f;
		}
	}
	
	
	//stop music (single music)
	public void stopMusicById(string music_id)
	{	
		//stop all music
		if(music_id=="ALL")
		{
			stopAllMusic();
			return;
		}
		
		
		GameObject tmp_obj=GameObject.Find ("sound_"+music_id);
		if(tmp_obj==null)
		{
			return;
		}
		
		//if not music
		if(tmp_obj.GetComponent<isMusic>()==null)
		{
			// An object with no isMusic component is destroyed at once through stopSoundByID
			// instead of fading.
			stopSoundByID(music_id);
			return;
		}
		
		
		// Music is not destroyed here; isMusic handles the fade-out.
		tmp_obj.GetComponent<isMusic>().enableFadeOut();
	}
	
	
	//stop all music
	public void stopAllMusic()
	{
		//update current music status
		engine.Instance.currentMusic=string.Empty;
		
		
		// Stripping the prefix turns "sound_x" back into "x", which stopMusicById looks up again
		// as "sound_x".
		for(int i=0;i<engine.Instance.soundContainer.transform.childCount;i++)
		{
			if(engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>()!=null)
			{
				stopMusicById(engine.Instance.soundContainer.transform.GetChild(i).name.Replace("sound_",string.Empty));
			}
		}
	}
	
	//stop all music (service mode)
	public void serviceStopAllMusic()
	{		
		// Same as stopAllMusic, but keeps currentMusic so it can be restarted later.
		for(int i=0;i<engine.Instance.soundContainer.transform.childCount;i++)
		{
			if(engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>()!=null)
			{
				stopMusicById(engine.Instance.soundContainer.transform.GetChild(i).name.Replace("sound_",string.Empty));
			}
		}
	}
	
	
	//pause music (desable music for back button from exit menu)
	public void pauseMusic(bool resume)
	{
		if(!resume)
		{
			for(int i=0;i<engine.Instance.soundContainer.transform.childCount;i++)
			{
				if(engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>()!=null)
				{
					engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().fromGameToMenu();
				}
			}
		}
		else
		{
			// Resuming does nothing while music is switched off.
			if(!engine.Instance.isMusicOn)
			{
				return;
			}
			
			bool musicIsAlreadyPlaying=false;
			for(int i=0;i<engine.Instance.soundContainer.transform.childCount;i++)
			{
				if(engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>()!=null)
				{
					engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().fromMenuToGame();
					
					// Any music that is not main-menu music means game music is still present, so
					// the recorded track is not started a second time.
					if(!engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().isMainMenu)
					{
						musicIsAlreadyPlaying=true;
					}
				}
			}
			Debug.Log(musicIsAlreadyPlaying);
			if(!musicIsAlreadyPlaying)
			{
				// If currentMusic is empty, playMusicByID returns without playing anything.
				playMusicByID(engine.Instance.currentMusic);
			}
		}
	}
}
