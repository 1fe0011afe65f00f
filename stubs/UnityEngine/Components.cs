// Stand-in for the Unity engine's components: they keep what the game sets and render, play and
// animate nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetColor(string name, Color value)
		{
			if (name == "_Color")
				color = value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.TryGetValue(name, out float value) ? value : 0;
		}
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the view's height in world units.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				return PlayerLoop.Active().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.on);
			}
		}

		float UnitsPerPixel
		{
			get { return orthographicSize * 2 / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>
	/// A box of size times the object's scale, centred on the object.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		Vector3 Half
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, 0); }
		}

		internal bool Contains(Vector2 p)
		{
			Vector3 c = transform.position, h = Half;
			return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Vector3 d = transform.position - other.transform.position, h = Half, o = other.Half;
			return Math.Abs(d.x) < h.x + o.x && Math.Abs(d.y) < h.y + o.y;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }

		public AnimationState this[string name]
		{
			get { return states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState(); }
		}

		public bool Play(string animation = "")
		{
			return isPlaying = true;
		}
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
		public float length;
	}

	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public float planeDistance;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class SerializeField : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}
