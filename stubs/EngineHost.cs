// Stand-in for the Unity engine (UnityEngine): the host's part. It loads a fresh scene, activates
// it as a whole, runs frames (Start, Update, tweens, coroutines, OnGUI, delayed destroys) and
// sends the application events, as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static bool sceneActive;
		static int frameCount;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Destroys every object and resets time; objects made after this wait for ActivateScene.</summary>
		public static void LoadScene()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			GoKitTweens.tweens.Clear();
			sceneActive = false;
			Time.timeSinceLevelLoad = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1f;
			PlayerPrefs.Reload();
		}

		/// <summary>Activates the scene built since LoadScene and calls Awake on its active objects.</summary>
		public static void ActivateScene()
		{
			// Sends only Awake, with none of the OnEnable calls that Unity makes right after each
			// Awake.
			sceneActive = true;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy) AwakeObject(go);
			}
		}

		/// <summary>The first object with that name, active or not; prefabs are not in the scene.</summary>
		public static GameObject FindObject(string name)
		{
			foreach (GameObject go in objects)
			{
				if (go.name == name && InScene(go)) return go;
			}
			return null;
		}

		static bool InScene(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.gameObject.isPrefab) return false;
			}
			return true;
		}

		/// <summary>Every component of the object and, with children, of the objects below it.</summary>
		public static List<Component> Components(GameObject go, bool children)
		{
			List<Component> found = new List<Component>(go.components);
			if (children)
			{
				foreach (Transform child in go.transform) found.AddRange(Components(child.gameObject, true));
			}
			return found;
		}

		/// <summary>Keeps the object out of the scene until it is instantiated.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
		}

		public static void RunFrame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			// No FixedUpdate or LateUpdate is sent here, unlike Unity, which calls both every
			// frame; every ready script gets Start before any Update, and a script started in this
			// frame also gets Update in this frame.
			foreach (MonoBehaviour script in RunningScripts())
			{
				if (!script.started && script.enabled && script)
				{
					script.started = true;
					Invoke(script, "Start", new object[0]);
				}
			}
			foreach (MonoBehaviour script in RunningScripts())
			{
				if (script.started && script.enabled && script) Invoke(script, "Update", new object[0]);
			}
			GoKitTweens.Advance(Time.deltaTime);
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
				else if (coroutine.wakeFrame <= frameCount && coroutine.wakeAt <= Time.timeSinceLevelLoad && !Step(coroutine)) coroutines.Remove(coroutine);
			}
			foreach (MonoBehaviour script in RunningScripts())
			{
				if (script.enabled && script) Invoke(script, "OnGUI", new object[0]);
			}
			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
			{
				if (pending.Value > Time.timeSinceLevelLoad) continue;
				pendingDestroys.Remove(pending);
				DestroyNow(pending.Key);
			}
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour script in RunningScripts()) Invoke(script, "OnApplicationPause", new object[] { paused });
		}

		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour script in RunningScripts()) Invoke(script, "OnApplicationQuit", new object[0]);
		}

		static List<MonoBehaviour> RunningScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour && c.awoken) scripts.Add((MonoBehaviour)c);
				}
			}
			return scripts;
		}

		/// <summary>Runs a coroutine to its next wait; false when it has ended.</summary>
		internal static bool Step(Coroutine coroutine)
		{
			while (coroutine.stack.Count > 0)
			{
				IEnumerator top = coroutine.stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator)
				{
					coroutine.stack.Push((IEnumerator)top.Current);
					continue;
				}
				// Any yield other than an IEnumerator or a WaitForSeconds waits one frame, so
				// yielding the Coroutine that StartCoroutine returns does not wait for that
				// coroutine to end, as Unity would.
				WaitForSeconds wait = top.Current as WaitForSeconds;
				coroutine.wakeAt = Time.timeSinceLevelLoad + (wait == null ? 0 : wait.seconds);
				coroutine.wakeFrame = frameCount + 1;
				return true;
			}
			return false;
		}

		internal static void AwakeTree(GameObject go)
		{
			AwakeObject(go);
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeInHierarchy) AwakeTree(child.gameObject);
			}
		}

		static void AwakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) AwakeComponent(c);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c.awoken || !c) return;
			c.awoken = true;
			Invoke(c, "Awake", new object[0]);
		}

		/// <summary>Calls the named method, private ones too; false when the object has none.</summary>
		public static bool Invoke(Component target, string methodName, object[] args)
		{
			string key = target.GetType().FullName + "." + methodName + "/" + args.Length;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type type = target.GetType(); type != null && method == null; type = type.BaseType)
				{
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length == args.Length) method = m;
					}
				}
				methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				object result = method.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + methodName + ")");
			}
			return true;
		}

		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, map);
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
				clone.transform.eulerAngles = Vector3.zero;
			}
			foreach (Object copy in map.Values)
			{
				if (copy is Component && !(copy is Transform)) Remap(copy, map);
			}
			if (clone.activeInHierarchy) AwakeTree(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localEulerAngles = original.transform.localEulerAngles;
			clone.transform.localScale = original.transform.localScale;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				// The copy shares every reference-type field with the original, lists included,
				// and copies private non-serialized fields too, whereas Unity's Instantiate gives
				// the clone its own serialized lists and does not copy non-serialized fields.
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = clone;
				copy.Cloned();
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.parent = clone.transform;
				childClone.transform.localPosition = child.localPosition;
				childClone.transform.localEulerAngles = child.localEulerAngles;
			}
			clone.activeSelf = original.activeSelf;
			return clone;
		}

		// References into the original's hierarchy point at the copies, as Unity's Instantiate does.
		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					Object mapped;
					// Only fields that hold an Object or an Object array are redirected to the
					// copies; references inside a List still point into the original's hierarchy,
					// where Unity would remap them.
					if (value is Object && map.TryGetValue((Object)value, out mapped)) field.SetValue(copy, mapped);
					else if (value is Object[])
					{
						Object[] array = (Object[])((Object[])value).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							if (!ReferenceEquals(array[i], null) && map.TryGetValue(array[i], out mapped)) array[i] = mapped;
						}
						field.SetValue(copy, array);
					}
				}
			}
		}

		static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform)) DestroyNow(c);
				}
				go.transform.Detach();
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (component != null)
			{
				if (component is MonoBehaviour && component.awoken) Invoke(component, "OnDestroy", new object[0]);
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}
	}
}
