// Stand-in for the Unity engine's player loop, driven by the host (the start or a test): frames
// of 1/60 s of game time, fixed steps of 0.02 s, engine messages found by name, coroutines,
// trigger contacts and delayed destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static bool loaded;
		static int frames, steps;

		/// <summary>
		/// Empties the scene and sets the clock, input, volume and ad service back, for a new scene.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			destroys.Clear();
			nextFrame.Clear();
			touching.Clear();
			loaded = false;
			frames = steps = 0;
			Time.time = Time.deltaTime = 0;
			Input.Clear();
			AudioListener.volume = 1;
			Together.TGSDK.Reset();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
				Frame();
		}

		/// <summary>
		/// The first frame loads the scene: Awake and OnEnable of every active behaviour, then the
		/// frame's fixed steps, Update, coroutines and destruction.
		/// </summary>
		public static void Frame()
		{
			if (!loaded)
			{
				loaded = true;
				foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
					Wake(go);
			}
			List<Action> due = nextFrame.ToList();
			nextFrame.Clear();
			due.ForEach(a => a());

			for (; steps * 6 <= frames * 5; steps++)
			{
				Time.time = steps * 0.02f;
				Time.deltaTime = 0.02f;
				Each("FixedUpdate");
				Triggers();
			}
			Time.time = frames / 60f;
			Time.deltaTime = 1 / 60f;
			Each("Update");

			foreach (MonoBehaviour b in Behaviours(false))
				foreach (Routine r in b.routines.ToList())
					if (b.routines.Contains(r) && r.frame < frames && Time.time >= r.wake && !Step(r))
						b.routines.Remove(r);

			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				Remove(d.obj);
			}
			Input.Clear();
			frames++;
		}

		internal static void Later(Action action)
		{
			nextFrame.Add(action);
		}

		internal static IEnumerable<GameObject> Active()
		{
			return objects.Where(go => go.activeInHierarchy).ToList();
		}

		static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.on || !enabledOnly).ToList();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours(true))
				if (!b.started && b.on && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours(true))
				if (b.on && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, message);
		}

		internal static void Wake(GameObject go)
		{
			if (!loaded || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				Wake(b);
			foreach (Transform child in go.transform)
				Wake(child.gameObject);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.on)
				Call(b, "OnEnable");
		}

		/// <summary>
		/// Calls a method by name, private ones too; an exception is logged and the loop goes on,
		/// as in the engine.
		/// </summary>
		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
				methods[(b.GetType(), name)] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= args.Length);
			try
			{
				return m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield; false when it has ended.
		/// </summary>
		internal static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
			r.frame = frames;
			r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}

		static void Remove(Object obj)
		{
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				(c as MonoBehaviour)?.routines.Clear();
				return;
			}
			var go = (GameObject)obj;
			go.transform.SetParent(null, false);
			foreach (GameObject g in go.Tree().ToList())
			{
				g.destroyed = true;
				objects.Remove(g);
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
					b.routines.Clear();
			}
		}

		/// <summary>
		/// Sends OnTriggerEnter2D to both objects when two colliders, one a trigger, begin to overlap.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> cols = FindColliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject && cols[i].Overlaps(cols[j]))
						now.Add((cols[i], cols[j]));
			foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
			{
				a.gameObject.SendMessage("OnTriggerEnter2D", b);
				b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
			touching = now;
		}

		internal static List<Collider2D> FindColliders()
		{
			return Active().SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.on).ToList();
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		/// <summary>
		/// The host presses the first button at a screen point for the next frame.
		/// </summary>
		public static void Press(Vector3 at)
		{
			mousePosition = at;
			down = true;
		}

		public static void Release(Vector3 at)
		{
			mousePosition = at;
			up = true;
		}

		internal static void Clear()
		{
			down = up = false;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The collider under the point on the mask's layers; the nearest (lowest z) first.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			return PlayerLoop.FindColliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Contains(point))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
	}
}
