// Stand-in for the Unity engine: the transform and the plain components the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		Quaternion _localRotation = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>An all-zero rotation is taken as no rotation.</summary>
		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value; }
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (value != null) value._children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// Parents' localScale is ignored in this stub, unlike Unity, where a parent's scale
			// also stretches a child's offset into its world position.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return _children.Count; } }

		/// <summary>Moves along the object's own axes, as Unity's default Space.Self does.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
		public Transform GetChild(int index) { return _children[index]; }
		/// <summary>
		/// Matches direct children by exact name only, unlike Unity's FindChild, which also takes a
		/// slash-separated path.
		/// </summary>
		public Transform FindChild(string name) { return _children.FirstOrDefault(c => c.name == name); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		/// <summary>
		/// The screen size is fixed in this stub, unlike Unity, where these values follow the real
		/// screen or render target.
		/// </summary>
		public int pixelWidth = 640, pixelHeight = 1136;

		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		/// <summary>For an orthographic camera looking down z.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float height = orthographicSize * 2, width = height * pixelWidth / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * width, c.y + (p.y / pixelHeight - 0.5f) * height, c.z + p.z);
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object { }
	public class AudioClip : Object { }

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class Renderer : Behaviour
	{
		Material _material;
		public Bounds bounds;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		internal override Component Copy() { Renderer r = (Renderer)base.Copy(); r._material = null; return r; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Behaviour
	{
		public Bounds bounds;
	}

	public class BoxCollider : Collider { }

	public class BoxCollider2D : Behaviour
	{
		public Bounds bounds;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collision2D(GameObject other) { gameObject = other; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// Only records the clip and plays nothing, unlike Unity, where the clip is heard.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		internal override Component Copy() { AudioSource a = (AudioSource)base.Copy(); a.played = new List<AudioClip>(); return a; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
