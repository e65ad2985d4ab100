// Stand-in for the Unity engine (the host, not rebuilt): the host's part of a running game, as small
// as it can be. Awake when a behaviour's object is active, Start once before its first Update,
// Update every frame for active enabled behaviours, Invoke timers on game time, removal of destroyed
// objects at the end of the frame, and the mouse and trigger messages Unity delivers. The start
// program and the tests drive it.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class timer
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<timer> timers = new List<timer>();
		static readonly List<Object> destroyed = new List<Object>();

		/// <summary>An empty world at time 0, as at a new start.</summary>
		public static void reset()
		{
			objects.Clear();
			timers.Clear();
			destroyed.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.mouseHeld = false;
			Input.mousePosition = Vector3.zero;
		}

		/// <summary>One frame: game time advances by deltaTime times timeScale.</summary>
		public static void frame(float deltaTime = 1 / 60f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			bool starting = true;
			while (starting)
			{
				starting = false;
				foreach (MonoBehaviour b in running())
				{
					if (!b.started)
					{
						b.started = true;
						starting = true;
						send(b, "Start");
					}
				}
			}
			foreach (MonoBehaviour b in running())
			{
				if (b.started)
				{
					send(b, "Update");
				}
			}

			timer next = dueTimer();
			while (next != null)
			{
				timers.Remove(next);
				send(next.target, next.method);
				next = dueTimer();
			}

			foreach (Object o in destroyed.ToArray())
			{
				remove(o);
			}
			destroyed.Clear();
		}

		public static void run(float seconds, float deltaTime = 1 / 60f)
		{
			for (int i = 0; i < (int)System.Math.Round(seconds / deltaTime); i++)
			{
				frame(deltaTime);
			}
		}

		/// <summary>The mouse button goes down on the object; it stays down until release.</summary>
		public static void press(GameObject target)
		{
			Input.mouseHeld = true;
			message(target, "OnMouseDown");
		}

		public static void release()
		{
			Input.mouseHeld = false;
		}

		public static void click(GameObject target)
		{
			press(target);
			release();
		}

		public static void enter(GameObject target)
		{
			message(target, "OnMouseEnter");
		}

		public static void exit(GameObject target)
		{
			message(target, "OnMouseExit");
		}

		public static void trigger(GameObject target, Collider2D other)
		{
			message(target, "OnTriggerEnter2D", other);
		}

		internal static void awaken(GameObject o)
		{
			if (!o.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					send(b, "Awake");
				}
			}
			foreach (Transform child in o.transform.children.ToArray())
			{
				awaken(child.gameObject);
			}
		}

		internal static void invoke(MonoBehaviour target, string method, float seconds)
		{
			timers.Add(new timer { target = target, method = method, due = Time.time + seconds });
		}

		internal static void destroyAtEndOfFrame(Object o)
		{
			destroyed.Add(o);
		}

		static List<MonoBehaviour> running()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
			{
				if (o.activeInHierarchy)
				{
					foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
					{
						if (b.enabled && b.awoken)
						{
							found.Add(b);
						}
					}
				}
			}
			return found;
		}

		static timer dueTimer()
		{
			timer next = null;
			foreach (timer t in timers)
			{
				if (t.due <= Time.time && (next == null || t.due < next.due))
				{
					next = t;
				}
			}
			return next;
		}

		static void remove(Object o)
		{
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				timers.RemoveAll(t => t.target == c);
				return;
			}
			GameObject go = (GameObject)o;
			if (go.destroyed)
			{
				return;
			}
			go.transform.parent = null;
			forget(go);
		}

		static void forget(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			timers.RemoveAll(t => t.target.gameObject == go);
			foreach (Transform child in go.transform.children)
			{
				forget(child.gameObject);
			}
		}

		static void message(GameObject target, string method, params object[] args)
		{
			if (!target.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
			{
				send(b, method, args);
			}
		}

		static void send(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
