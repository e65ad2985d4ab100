// Stand-in for the Unity engine (the host, not rebuilt): the built-in components the game's scripts
// call. Nothing is drawn or heard: each keeps what it was told, so a run can be read back.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int pixelWidth = 1920;
		public int pixelHeight = 1080;
		public float orthographicSize = 1.6f;

		/// <summary>The first active camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in PlayerLoop.objects)
				{
					Camera c = o.GetComponent<Camera>();
					if (c != null && o.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (screen.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
			                   centre.y + (screen.y / pixelHeight * 2 - 1) * orthographicSize,
			                   centre.z + screen.z);
		}
	}

	/// <summary>Remembers the state last played and the time it was played at.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		string state = string.Empty;
		float normalizedTime;

		public void Play(string stateName)
		{
			if (stateName != state)
			{
				Play(stateName, -1, 0);
			}
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			this.normalizedTime = normalizedTime;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (stateNameHash != state.GetHashCode())
			{
				state = "#" + stateNameHash;
			}
			this.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, normalizedTime);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		public readonly float normalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public int shortNameHash { get { return name.GetHashCode(); } }

		public bool IsName(string stateName)
		{
			return name == stateName;
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
		public bool flipX;
		public bool flipY;
		public Sprite sprite;
		public Bounds bounds = new Bounds { size = new Vector3(1, 1, 0) };
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Plays nothing: it keeps whether it is playing and what it was set to.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool bypassReverbZones;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
	}
}
