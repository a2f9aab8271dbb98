/*
 * Runs the game without a player: once Scene.Load has built everything, each line on standard
 * input is one command for Run. Time passes only through wait, which calls EngineHost.RunFrame in
 * fixed 1/60 s steps. The send, set, get and show commands find an object with Find, reach its
 * components by reflection, turn typed words into values with Parse and print results with Format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: loads the scene, then plays Unity's part from typed lines (see README.md). No frame
/// runs before the first wait, so set lines typed first act as inspector values at Start.
/// </summary>
public static class Program {
	/// <summary>
	/// One simulated frame at 60 frames per second; wait divides by it, so wait 0.5 runs 30 frames.
	/// </summary>
	const float FrameLength = 1f / 60f;
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static void Main(){
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene.Load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				if (!Run(line)) return;
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) {
				// Bad numbers, enum names and out-of-range values are reported, and reading goes
				// on with the next line; other exception types are not caught here.
				Console.WriteLine("cannot read " + line + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// Carries out one typed line; false after quit.
	/// </summary>
	public static bool Run(string line){
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0]) {
		case "wait":
			// Seconds are rounded to whole frames: wait 1 gives 60 frames, wait 0.01 gives 0.6 and
			// so 1 frame, and wait 0.005 gives 0.3 and so no frame at all.
			int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength);
			for (int i=0; i<frames; i++) EngineHost.RunFrame(FrameLength);
			break;
		case "pause":
			EngineHost.SendApplicationPause(true);
			break;
		case "resume":
			EngineHost.SendApplicationPause(false);
			break;
		case "quit":
			EngineHost.SendApplicationQuit();
			return false;
		case "send":
		case "set":
		case "get":
		case "show":
			if (words.Length < (words[0] == "show" ? 2 : 3)) {
				Console.WriteLine("usage: send OBJECT METHOD [ARG...] | set OBJECT FIELD VALUE | get OBJECT FIELD | show OBJECT");
				break;
			}
			GameObject target = Find(words[1]);
			// For set, the remaining words are joined with single spaces, so a value may contain
			// spaces; get passes null, which SetOrGet takes as a read.
			if (target == null) Console.WriteLine("no object named " + words[1]);
			else if (words[0] == "send") Send(target, words[2], words[3..]);
			else if (words[0] == "show") Show(target, "");
			else SetOrGet(target, words[2], words[0] == "set" ? string.Join(" ", words[3..]) : null);
			break;
		default:
			Console.WriteLine("unknown command " + words[0] + ": send, set, get, wait, pause, resume, quit, show");
			break;
		}
		return true;
	}

	/// <summary>
	/// An object by name, or by a path of names such as AutoPlay/AutoPlayDialog/DiamondButton.
	/// </summary>
	public static GameObject Find(string path){
		string[] names = path.Split('/');
		GameObject found = EngineHost.FindObject(names[0]);
		for (int i=1; i<names.Length && found != null; i++) {
			GameObject parent = found;
			found = null;
			foreach (Transform child in parent.transform) {
				// The loop does not stop at a match, so if two children share a name, the last one
				// enumerated is kept.
				if (child.name == names[i]) found = child.gameObject;
			}
		}
		return found;
	}

	static void Send(GameObject target, string methodName, string[] args){
		bool found = false;
		foreach (Component component in EngineHost.Components(target, false)) {
			foreach (MethodInfo method in component.GetType().GetMethods(Members)) {
				// Matching uses only the name and the argument count, so among overloads with the
				// same count the first one GetMethods yields is called.
				if (method.Name != methodName || method.GetParameters().Length != args.Length) continue;
				found = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = new object[args.Length];
				for (int i=0; i<args.Length; i++) values[i] = Parse(parameters[i].ParameterType, args[i]);
				try {
					object result = method.Invoke(component, values);
					// A returned IEnumerator runs as a coroutine on that component, so a method
					// such as GameManagerClass.Shake advances only through later wait commands.
					if (result is IEnumerator && component is MonoBehaviour) ((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
					else if (method.ReturnType != typeof(void)) Console.WriteLine(methodName + " returned " + Format(result));
				} catch (TargetInvocationException e) {
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				// Leaves only this component's methods; the outer loop still searches the target's
				// other components.
				break;
			}
		}
		if (!found) Console.WriteLine(target.name + " has no method " + methodName + " taking " + args.Length + " arguments");
	}

	/// <summary>
	/// Reads the member when value is null, otherwise parses value to the member's type and stores
	/// it; only the first component with a field or non-indexed property of that name is used, and
	/// a field wins over a property.
	/// </summary>
	static void SetOrGet(GameObject target, string memberName, string value){
		foreach (Component component in EngineHost.Components(target, false)) {
			FieldInfo field = component.GetType().GetField(memberName, Members);
			PropertyInfo property = component.GetType().GetProperty(memberName, Members);
			if (field == null && (property == null || property.GetIndexParameters().Length > 0)) continue;
			Type type = field != null ? field.FieldType : property.PropertyType;
			if (value == null) {
				Console.WriteLine(target.name + "." + memberName + " = " + Format(field != null ? field.GetValue(component) : property.GetValue(component)));
			} else if (field != null) {
				field.SetValue(component, Parse(type, value));
			} else {
				property.SetValue(component, Parse(type, value));
			}
			return;
		}
		Console.WriteLine(target.name + " has no field " + memberName);
	}

	static void Show(GameObject target, string indent){
		UILabel label = target.GetComponent<UILabel>();
		Console.WriteLine(indent + target.name + (target.activeSelf ? " (active)" : " (inactive)") + (label != null ? ": \"" + label.text + "\"" : ""));
		foreach (Transform child in target.transform) Show(child.gameObject, indent + "  ");
	}

	/// <summary>
	/// Numbers, true/false, enum member names, x,y,z vectors, text, or an object's name for a
	/// GameObject, Transform, component or collision parameter.
	/// </summary>
	static object Parse(Type type, string text){
		if (type == typeof(string)) return text;
		if (type == typeof(bool)) return bool.Parse(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(Vector3)) {
			// Components are split on commas without spaces, because Run already split the line on
			// spaces: 1,2.5,0 becomes (1, 2.5, 0).
			string[] parts = text.Split(',');
			return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
		}
		// Every primitive goes through double, so an int parameter given 2.7 receives 3, and 300
		// for a byte throws an OverflowException.
		if (type.IsPrimitive) return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		GameObject named = Find(text);
		if (named == null) {
			Console.WriteLine("no object named " + text);
			return null;
		}
		if (type == typeof(GameObject)) return named;
		if (type == typeof(Collision)) return new Collision(named);
		foreach (Component component in EngineHost.Components(named, false)) {
			if (type.IsInstanceOfType(component)) return component;
		}
		Console.WriteLine(text + " has no " + type.Name);
		return null;
	}

	static string Format(object value){
		if (value == null) return "null";
		if (value is float) return ((float)value).ToString(CultureInfo.InvariantCulture);
		if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
		// Strings are enumerable as characters, so they are excluded here and printed whole.
		if (value is IEnumerable && !(value is string)) {
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)value) items.Add(Format(item));
			return "[" + string.Join(", ", items) + "]";
		}
		return value.ToString();
	}
}
