// Stand-in for the Unity engine, which can't be had here: objects, components and transforms that
// keep what the game sets so that it can be read back. PlayerLoop runs them; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static void Destroy(Object obj, float t = 0f)
		{
			PlayerLoop.destroys.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Clones a GameObject with its children and components at the root of the scene;
		/// references inside the copy point to the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = ((GameObject)original).Clone(null, map);
			foreach (Component c in map.Values.OfType<Component>())
				foreach (FieldInfo f in Fields(c.GetType()))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
						f.SetValue(c, copy);
			PlayerLoop.Wake(clone);
			return clone;
		}

		/// <summary>
		/// The components of that type on active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return PlayerLoop.Active().SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// A Transform type among the types (RectTransform) becomes the object's transform.
		/// </summary>
		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			transform = (Transform)Attach(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			PlayerLoop.objects.Add(this);
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
		}

		public static GameObject Find(string name)
		{
			return PlayerLoop.Active().FirstOrDefault(go => go.name == name);
		}

		Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (c is MonoBehaviour b && PlayerLoop.loaded && activeInHierarchy)
				PlayerLoop.Wake(b);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				PlayerLoop.Wake(this);
			else if (was && !value)
				foreach (MonoBehaviour b in Tree().SelectMany(go => go.components.OfType<MonoBehaviour>()))
					b.routines.Clear();
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on every behaviour of the object.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				PlayerLoop.Call(b, methodName, value);
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
			go.transform.SetParent(parent, false);
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			map[this] = go;
			map[transform] = go.transform;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				Component copy = go.Attach(c.GetType());
				foreach (FieldInfo f in Fields(c.GetType()))
					f.SetValue(copy, f.GetValue(c));
				if (c is Behaviour b)
					((Behaviour)copy).on = b.on;
				map[c] = copy;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(go.transform, map);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				bool was = on;
				on = value;
				if (value && !was && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
					PlayerLoop.Call(b, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Routine> routines = new List<Routine>();

		/// <summary>
		/// Runs the routine to its first yield now; PlayerLoop goes on with it frame by frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { body = routine };
			if (PlayerLoop.Step(r))
				routines.Add(r);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)PlayerLoop.Call(this, methodName));
		}
	}

	class Routine
	{
		public IEnumerator body;
		public int frame;
		public float wake;
	}

	/// <summary>
	/// Positions and scales go through the parents; there is no rotation.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 lossyScale
		{
			get { return parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.position + Vector3.Scale(parentTr.lossyScale, localPosition); }
			set { localPosition = parentTr == null ? value : Vector3.Scale(value - parentTr.position, Inverse(parentTr.lossyScale)); }
		}

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			parentTr?.children.Remove(this);
			parentTr = parent;
			parent?.children.Add(this);
			if (!worldPositionStays)
				return;
			position = p;
			localScale = parent == null ? s : Vector3.Scale(s, Inverse(parent.lossyScale));
		}

		static Vector3 Inverse(Vector3 v)
		{
			return new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}
}
