using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's singleton on its first object: quest variables, the quest rules, stored options and
/// the services it wires onto its own object.
/// </summary>
public class engine : MonoBehaviour
{
	public static engine Instance;

	public int[] globalQuestVariables=new int[300];
	public int[] epsD=new int[5];

	public GameObject soundObject;
	public GameObject musicObject;
	public GameObject soundContainer;

	public bool isMusicOn=true;
	public string currentMusic=string.Empty;
	public bool specialMode;
	public bool changingScene;

	public bool isSocialOn;
	public bool notSocialFirstTime;

	public bool DLCversion;
	public GameObject SteamObj;

	private string[] questRules;

	void Awake()
	{
		Instance=this;

		addService<soundManager>();
		addService<textBase>();
		addService<socialServices>();
		addService<GCHelper>();
		addService<eps>();
		addService<facebookInit>();

		// templates are kept like prefabs: their holder is inactive, so only their copies run
		GameObject templates=new GameObject("sound_templates");
		templates.transform.parent=transform;
		templates.SetActive(false);
		if(soundObject==null)
		{
			soundObject=createSoundTemplate("soundObject",templates);
		}
		if(musicObject==null)
		{
			musicObject=createSoundTemplate("musicObject",templates);
			musicObject.GetComponent<AudioSource>().loop=true;
			// music stays until it is faded out
			musicObject.GetComponent<destroySound>().enabled=false;
		}
		if(soundContainer==null)
		{
			soundContainer=new GameObject("soundContainer");
			soundContainer.transform.parent=transform;
		}

		questRules=(Resources.Load("quest_rules") as TextAsset).text.Split('\n');

		dataForOptions options=saveLoad.LoadOptions();
		if(options!=null)
		{
			isMusicOn=options.isMusicOn;
			isSocialOn=options.isSocialOn;
			notSocialFirstTime=options.notSocialFirstTime;
		}
	}

	void Start()
	{
		GetComponent<socialServices>().init();
		GetComponent<eps>().getEps();
	}

	void addService<T>() where T : Component, new()
	{
		if(GetComponent<T>()==null)
		{
			gameObject.AddComponent<T>();
		}
	}

	GameObject createSoundTemplate(string templateName, GameObject holder)
	{
		GameObject template=new GameObject(templateName);
		template.transform.parent=holder.transform;
		template.AddComponent<AudioSource>();
		template.AddComponent<destroySound>();
		return template;
	}

	/// <summary>
	/// The quest system: runs, in file order, every rule whose verb and object match. A rule is a
	/// line "VERB object: command", the command one of "var N V", "achievement N" or "scene NAME".
	/// </summary>
	public void checkAction(string verb, string objectName)
	{
		bool found=false;

		foreach(string line in questRules)
		{
			string[] rule=line.Split(':');
			if(rule.Length<2 || rule[0].Trim()!=verb+" "+objectName)
			{
				continue;
			}
			found=true;

			string[] command=rule[1].Trim().Split(' ');
			if(command[0]=="var")
			{
				globalQuestVariables[int.Parse(command[1])]=int.Parse(command[2]);
			}
			if(command[0]=="achievement")
			{
				GetComponent<socialServices>().giveSocialAchivement(int.Parse(command[1]));
			}
			if(command[0]=="scene")
			{
				changingScene=false;
				SceneManager.LoadScene(command[1]);
			}
		}

		if(!found)
		{
			Debug.Log("no quest rule for "+verb+" "+objectName);
		}
	}

	public void playSoundByID(string sound_id)
	{
		GetComponent<soundManager>().playSoundByID(sound_id);
	}

	public void stopSoundByID(string sound_id)
	{
		GetComponent<soundManager>().stopSoundByID(sound_id);
	}

	public void saveOptionsToDisc()
	{
		dataForOptions options=new dataForOptions();
		options.isMusicOn=isMusicOn;
		options.isSocialOn=isSocialOn;
		options.notSocialFirstTime=notSocialFirstTime;
		saveLoad.SaveOptions(options);
	}
}
