// Stand-in for the Unity engine (the host, not rebuilt): objects, components and transforms, only
// the members the game's scripts call, with Unity's semantics where the scripts rely on them.
// Rotations are about the z axis only, as in the game's 2D scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A copy of a GameObject with its children and components, field values copied.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).copy(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			PlayerLoop.awaken(copy);
			return copy;
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			PlayerLoop.destroyAtEndOfFrame(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			attach(transform);
			PlayerLoop.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
			{
				PlayerLoop.awaken(this);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T one)
				{
					found.Add(one);
				}
			}
			return found.ToArray();
		}

		/// <summary>Awake runs at once when the object is active, else when it first becomes active.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			attach(c);
			PlayerLoop.awaken(this);
			return c;
		}

		/// <summary>Finds active objects only, as Unity does.</summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		void attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal GameObject copy(string copyName)
		{
			GameObject result = new GameObject(copyName);
			result.activeSelf = activeSelf;
			result.transform.localPosition = transform.localPosition;
			result.transform.localAngle = transform.localAngle;
			result.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c != transform)
				{
					result.attach(c.copy());
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.copy(child.name).transform.setParent(result.transform, false);
			}
			return result;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the named method, private ones too, after the given seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invoke(this, methodName, time);
		}

		internal override Component copy()
		{
			MonoBehaviour c = (MonoBehaviour)base.copy();
			c.awoken = false;
			c.started = false;
			return c;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal float localAngle;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set { setParent(value, true); }
		}

		/// <summary>With keepWorld the world position, rotation and scale stay as they were.</summary>
		internal void setParent(Transform value, bool keepWorld)
		{
			Vector3 worldPosition = position;
			float worldAngle = angle;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
			if (keepWorld)
			{
				position = worldPosition;
				angle = worldAngle;
				Vector3 parentScale = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.toWorld(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.toLocal(value); }
		}

		public Quaternion rotation
		{
			get { return new Quaternion(angle); }
			set { angle = value.angle; }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, ((angle % 360) + 360) % 360); }
			set { angle = value.z; }
		}

		/// <summary>The x axis in world space; setting it turns the object so that x points along the vector.</summary>
		public Vector3 right
		{
			get
			{
				double a = angle * Math.PI / 180;
				return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
			}
			set { angle = (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI); }
		}

		float angle
		{
			get { return localAngle + (parentTransform == null ? 0 : parentTransform.angle); }
			set { localAngle = value - (parentTransform == null ? 0 : parentTransform.angle); }
		}

		Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		// A point in this transform's space to world space, and back.
		Vector3 toWorld(Vector3 p)
		{
			Vector3 inParent = localPosition + turn(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), localAngle);
			return parentTransform == null ? inParent : parentTransform.toWorld(inParent);
		}

		Vector3 toLocal(Vector3 world)
		{
			Vector3 inParent = parentTransform == null ? world : parentTransform.toLocal(world);
			Vector3 p = turn(inParent - localPosition, -localAngle);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		static Vector3 turn(Vector3 v, float degrees)
		{
			if (degrees == 0)
			{
				return v;
			}
			double a = degrees * Math.PI / 180;
			double c = Math.Cos(a);
			double s = Math.Sin(a);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}
}
