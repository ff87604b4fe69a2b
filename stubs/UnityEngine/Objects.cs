// Stand-in for the Unity engine (UnityEngine), written from the game scripts' calls: objects and components.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
		public HideFlags hideFlags;
		internal bool destroyed;

		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.keep = true;
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object l, Object r)
		{
			if (IsNull(l) || IsNull(r)) return IsNull(l) && IsNull(r);
			return ReferenceEquals(l, r);
		}
		public static bool operator !=(Object l, Object r) { return !(l == r); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }
		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable is sent when this changes.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name)
		{
			// A name with a slash is matched whole here, while Unity reads it as a path in the
			// hierarchy.
			foreach (GameObject go in Engine.objects)
				if (go.active && !go.destroyed && go.name == name) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour && !Engine.loading && active) Engine.Send((MonoBehaviour)(object)c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.name = texture.name;
			s.rect = rect;
			s.pivot = pivot;
			s.pixelsPerUnit = pixelsPerUnit;
			return s;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, depth, fieldOfView = 60f, farClipPlane = 1000f, nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public DepthTextureMode depthTextureMode;
		public Color backgroundColor;
		public RenderingPath renderingPath;
		public CameraClearFlags clearFlags;
		public bool useOcclusionCulling = true;
		public Rect rect = new Rect(0, 0, 1, 1);
		float fixedAspect = -1f;

		// The camera on the active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.active && !go.destroyed && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		// Follows the camera's rect on the screen until it is set.
		public float aspect
		{
			get { return fixedAspect > 0 ? fixedAspect : (Screen.width * rect.width) / (Screen.height * rect.height); }
			set { fixedAspect = value; }
		}

		public void ResetAspect() { fixedAspect = -1f; }
	}
}
