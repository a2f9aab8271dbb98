// Stand-in for the Unity engine (UnityEngine): the objects, components and messages the game's
// scripts use, run by EngineHost. Plain: no physics, no rendering, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a)) return IsNull(b);
			return !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			// Casts to GameObject, so passing a component throws here, while Unity's Instantiate
			// also accepts a component and returns the clone's copy of it.
			return EngineHost.Clone((GameObject)original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation is ignored and the clone's world angles are set to zero, while Unity
			// gives the clone the rotation passed in.
			return EngineHost.Clone((GameObject)original, position);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineHost.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.timeSinceLevelLoad + t));
		}

		/// <summary>
		/// Does nothing, and EngineHost.LoadScene destroys every object, while Unity keeps such an
		/// object through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && c) return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			EngineHost.objects.Add(this);
			components.Add(new Transform { gameObject = this });
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelf || isPrefab) return false;
				Transform parent = transform.parent;
				return parent == null ? EngineHost.sceneActive : parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Sends only Awake, and only when the object first becomes active; unlike Unity there is
		/// no OnEnable or OnDisable here, and setting Behaviour.enabled sends neither.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy) EngineHost.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) EngineHost.AwakeComponent(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T && c) return (T)c;
			}
			return null;
		}

		/// <summary>Calls the named method on every script of this object, private ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && EngineHost.Invoke(c, methodName, value == null ? new object[0] : new[] { value })) received = true;
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The first active scene object with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal bool awoken;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>Called on the copy that Instantiate makes, to unshare what a copy must own.</summary>
		internal virtual void Cloned()
		{
			awoken = false;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeAt;
		internal int wakeFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine at once up to its first yield, then on later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this };
			coroutine.stack.Push(routine);
			if (EngineHost.Step(coroutine)) EngineHost.coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			EngineHost.coroutines.RemoveAll(c => c.owner == this);
		}

		internal override void Cloned()
		{
			base.Cloned();
			started = false;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// The world position is the parent's position plus the local one, and ignores the parent's
		/// rotation and scale, which Unity applies: a child at local (1,0,0) under a parent turned
		/// 90 degrees about y stays one unit along x here.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Angles are added axis by axis and wrapped into 0 to 360, so a parent at 350 plus a local
		/// 20 gives 10; Unity composes the rotations, which gives other results once more than one
		/// axis is turned.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 e = parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles;
				return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
			}
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}

		/// <summary>Setting the parent keeps the world position and angles.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Vector3 worldAngles = eulerAngles;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				eulerAngles = worldAngles;
			}
		}

		public Vector3 right { get { return Rotate(Vector3.right); } }
		public Vector3 up { get { return Rotate(Vector3.up); } }
		public Vector3 forward { get { return Rotate(Vector3.forward); } }

		// Unity's order: z, then x, then y.
		Vector3 Rotate(Vector3 v)
		{
			Vector3 e = eulerAngles * (float)(Math.PI / 180);
			float cz = (float)Math.Cos(e.z), sz = (float)Math.Sin(e.z);
			v = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
			float cx = (float)Math.Cos(e.x), sx = (float)Math.Sin(e.x);
			v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
			float cy = (float)Math.Cos(e.y), sy = (float)Math.Sin(e.y);
			return new Vector3(v.x * cy + v.z * sy, v.y, -v.x * sy + v.z * cy);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}
	}

	/// <summary>
	/// Camera.main returns the first camera on an active object, without checking the MainCamera
	/// tag or whether it is enabled, unlike Unity.
	/// </summary>
	public class Camera : Behaviour
	{
		/// <summary>The first camera in the scene.</summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		/// <summary>Colliders on the masked layers count as horizontal planes at their height.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 unit = direction / direction.magnitude;
			foreach (GameObject go in EngineHost.objects)
			{
				Collider c = go.collider;
				if (!go.activeInHierarchy || !c || !c.enabled || (layerMask & (1 << go.layer)) == 0 || unit.y == 0) continue;
				float distance = (go.transform.position.y - origin.y) / unit.y;
				if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance) hitInfo.distance = distance;
			}
			return hitInfo.distance != float.MaxValue;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Only Floor has a layer here (8), and every other name gives -1, while Unity looks
			// the names up in the project's layer settings.
			return layerName == "Floor" ? 8 : -1;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>Holds values; forces change the velocities at once, nothing moves the body.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity = velocity + Scaled(force, mode);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Transform t = transform;
			Vector3 worldTorque = t.right * torque.x + t.up * torque.y + t.forward * torque.z;
			angularVelocity = angularVelocity + Scaled(worldTorque, mode);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
		}

		static Vector3 Scaled(Vector3 v, ForceMode mode)
		{
			// Mass is ignored: Force acts like Acceleration and Impulse like VelocityChange, while
			// Unity divides Force and Impulse by the body's mass.
			return mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? v : v * Time.fixedDeltaTime;
		}
	}

	public class SpringJoint : Component
	{
		public float spring;
		public float maxDistance;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
		public Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		/// <summary>This renderer's own copy of the shared material, made at first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null) instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set { instance = value; }
		}

		internal override void Cloned()
		{
			base.Cloned();
			if (instance != null) instance = new Material(instance);
		}
	}

	public class ParticleSystem : Component
	{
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

	public class AudioClip : Object
	{
	}

	/// <summary>Records what it was asked to play.</summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public int oneShotCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			oneShotCount++;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

		internal override void Cloned()
		{
			base.Cloned();
			parameters = new Dictionary<string, object>(parameters);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
