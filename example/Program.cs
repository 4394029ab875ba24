// The example host: it plays the engine's part for the scripts in src/. It builds the scene
// (SceneBuilder), then reads commands, one a line, from standard input or from a file named on the
// command line, and prints what came of each. Options: --data DIR (persistentDataPath), --offline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Run dispatches each command on its first word. Find, Component, Member, Get and Parse turn the
/// other words into objects, components, members and typed values, and Text formats whatever comes
/// back. purchaseSent is the only state kept from one command to the next.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Both settings make numbers print with a dot as decimal point whatever the machine's
		// locale, including the Vector2 values that drag prints.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			// "--data" consumes the next argument as its value. Any other argument is opened as
			// the command file, and the last such argument wins.
			if (args[i] == "--data") EngineHost.persistentDataPath = args[++i];
			else if (args[i] == "--offline") EngineHost.offline = true;
			else input = new StreamReader(args[i]);
		}
		EngineHost.LoadScene(SceneBuilder.Build);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			// Reflection in Call wraps a script's exception in TargetInvocationException, so the
			// inner exception is the one reported. Any other failure, such as a bad number or an
			// unknown object, prints one "error:" line, and the loop goes on with the next
			// command.
			try { Run(line); }
			catch (TargetInvocationException e) { EngineHost.Report(e.InnerException); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		EngineHost.Quit();
		return 0;
	}

	public static void Run(string line)
	{
		// Empty entries are dropped, so extra spaces between words are harmless. Main never passes
		// an empty line, so w[0] always exists.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames":
				// "frames 30" makes thirty steps of 1/60 (about 0.0167) each, while "frames 2 0.5"
				// makes two steps of 0.5.
				float seconds = w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 1f / 60f;
				for (int i = 0; i < int.Parse(w[1]); i++) EngineHost.Step(seconds);
				Console.WriteLine("time " + Time.time.ToString("0.###", CultureInfo.InvariantCulture));
				break;
			case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
			// The value rejoins every later word with single spaces, so a string may contain
			// spaces, but runs of spaces collapse to one.
			case "set": Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3))); break;
			case "show": Show(Find(w[1]), w.Length > 2 ? w[2] : null); break;
			case "active":
				Find(w[1]).SetActive(bool.Parse(w[2]));
				// activeInHierarchy is printed, so an object under an inactive parent still
				// reports false after "active X true".
				Console.WriteLine(w[1] + " active " + Find(w[1]).activeInHierarchy);
				break;
			case "action": Action(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
			case "events": Console.WriteLine("events: " + string.Join(", ", Fsm(Find(w[1])).TakeEvents())); break;
			case "clone":
				GameObject copy = (GameObject)UnityEngine.Object.Instantiate(Find(w[1]));
				copy.name = w[2];
				if (w.Length > 3) copy.transform.SetParent(Find(w[3]).transform, false);
				Console.WriteLine("cloned " + Path(copy.transform));
				break;
			case "drag": Drag(Find(w[1]), w.Skip(2).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()); break;
			case "key":
				EngineHost.HoldKey(Enum.Parse<KeyCode>(w[1]));
				Console.WriteLine(w[1] + " held for the next frame");
				break;
			case "exit":
				EngineHost.TriggerExit2D(Find(w[1]), Find(w[2]).GetComponent<Collider2D>());
				Console.WriteLine(w[2] + " left " + w[1]);
				break;
			case "scene":
				foreach (GameObject root in EngineHost.Roots()) Print(root.transform, 0);
				break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
	}

	/// <summary>An object by its name or its path in the scene, active or not.</summary>
	public static GameObject Find(string nameOrPath)
	{
		// A name without '/' matches the first object with exactly that name. A name with '/'
		// matches a full path, or any path ending in "/" plus the text. Objects are searched root
		// by root, each root followed by its descendants. Names such as Check and Price repeat, so
		// "ButtonBuyItem_item003/Check" matches "ReadyScreen/ButtonBuyItem_item003/Check", whereas
		// a bare "Check" stops at the first one found.
		string[] parts = nameOrPath.Split('/');
		// Inactive objects are included, so hidden screens such as ReadyScreen can be found.
		IEnumerable<Transform> all = EngineHost.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>(true));
		Transform found = parts.Length == 1
			? all.FirstOrDefault(t => t.name == nameOrPath)
			: all.FirstOrDefault(t => Path(t) == nameOrPath || Path(t).EndsWith("/" + nameOrPath));
		if (found == null) throw new ArgumentException("no object " + nameOrPath);
		return found.gameObject;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static Component Component(GameObject go, string typeName)
	{
		// Components are matched by simple type name, so "Text" finds UnityEngine.UI.Text. When
		// several share that name, the first in the object's component list wins.
		Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == typeName);
		if (c == null) throw new ArgumentException(go.name + " has no " + typeName);
		return c;
	}

	static Fsm Fsm(GameObject go)
	{
		PlayMakerFSM fsm = go.GetComponent<PlayMakerFSM>();
		if (fsm == null) throw new ArgumentException(go.name + " has no PlayMakerFSM");
		return fsm.Fsm;
	}

	// The item button whose last click sent "purchase item": the only one Purchase may run on.
	static GameObject purchaseSent;

	static void Call(GameObject go, string target, string[] args)
	{
		string[] parts = target.Split('.');
		Component c = Component(go, parts[0]);
		// On a shop item button, RefreshButton runs before the refusal checks read interactable.
		ButtonBuyItem item = go.GetComponent<ButtonBuyItem>();
		if (item != null) item.RefreshButton();
		// The checks run in order. RefreshButton is never refused. A Selectable whose interactable
		// is false refuses, but an object with no Selectable gives null rather than false.
		// Purchase on an item button is refused unless purchaseSent is that same button, so
		// OnClick on ButtonBuyItem_item001 followed by Purchase on ButtonBuyItem_item002 is
		// refused.
		string refused = parts[1] == "RefreshButton" ? null
			: go.GetComponent<UnityEngine.UI.Selectable>()?.interactable == false ? " is not interactable"
			: item != null && parts[1] == "Purchase" && purchaseSent != go ? "'s last click sent no \"purchase item\"" : null;
		if (refused != null) { Console.WriteLine("refused: " + go.name + refused); return; }
		// The event count taken before the call lets the OnClick check below look only at events
		// this call sent.
		int sent = item != null ? item.readyScene.Fsm.Events.Count : 0;
		// The first method of that name, public or not, is taken whose required parameters number
		// at most the given words and whose total parameters number at least that many. Foo(int a,
		// float b = 1) fits one or two words. If nothing matches, First throws.
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == parts[1] && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object result = m.Invoke(c, values);
		// purchaseSent becomes this button only if "purchase item" is among the newly sent events;
		// otherwise it is cleared. A later OnClick on an item button that sends no such event
		// therefore withdraws the permission.
		if (item != null && parts[1] == "OnClick") purchaseSent = item.readyScene.Fsm.Events.Skip(sent).Contains("purchase item") ? go : null;
		// A returned IEnumerator is only a routine object until it is started here as a coroutine
		// on the component, which must be a MonoBehaviour for the cast to succeed.
		if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
		Console.WriteLine("called " + target + (m.ReturnType == typeof(void) || result is IEnumerator ? "" : " -> " + Text(result)));
	}

	static void Set(GameObject go, string target, string text)
	{
		if (target == "DataManager.isGodVersion") { Console.WriteLine("refused: only the store's answer sets isGodVersion"); return; }
		string[] parts = target.Split('.');
		object owner = Component(go, parts[0]);
		// Middle parts are read with Get, so "A.b.c" reads b from component A and then sets c on
		// that value.
		for (int i = 1; i < parts.Length - 1; i++) owner = Get(owner, parts[i]);
		MemberInfo member = Member(owner, parts[parts.Length - 1]);
		if (member is FieldInfo f) f.SetValue(owner, Parse(text, f.FieldType));
		else ((PropertyInfo)member).SetValue(owner, Parse(text, ((PropertyInfo)member).PropertyType));
		// The member is read back after the assignment, so the printed line shows what it actually
		// holds.
		Console.WriteLine(target + " = " + Text(Get(owner, parts[parts.Length - 1])));
	}

	static void Show(GameObject go, string target)
	{
		if (target == null)
		{
			Console.WriteLine(Path(go.transform) + (go.activeInHierarchy ? " (active)" : " (inactive)") + ": " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
			return;
		}
		string[] parts = target.Split('.');
		object value = Component(go, parts[0]);
		// A bare component name lists only public instance fields. Properties and non-public
		// members show only when named in a dotted path, which Get resolves with non-public
		// access.
		if (parts.Length == 1)
		{
			foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				Console.WriteLine("  " + f.Name + " = " + Text(f.GetValue(value)));
			return;
		}
		for (int i = 1; i < parts.Length; i++) value = Get(value, parts[i]);
		Console.WriteLine(target + " = " + Text(value));
	}

	static void Action(GameObject go, string name, string[] assignments)
	{
		// The full type name is looked up in DataManager's assembly. An unknown name yields null,
		// and the next line then throws.
		Type type = typeof(DataManager).Assembly.GetType(name);
		var action = (FsmStateAction)Activator.CreateInstance(type);
		action.Fsm = Fsm(go);
		// Each word has the form "field=value" and is split at the first '=', so a value may
		// contain '=' but not spaces. Naming a field twice makes ToDictionary throw.
		var given = assignments.Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a[1]);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Fields left unnamed that are still null get either an FsmEvent named after the field
			// or a new instance of their type. Value-type fields keep their initial values.
			if (given.TryGetValue(f.Name, out string text)) f.SetValue(action, Parse(text, f.FieldType));
			else if (f.GetValue(action) == null) f.SetValue(action, f.FieldType == typeof(FsmEvent) ? new FsmEvent(f.Name) : Activator.CreateInstance(f.FieldType));
		}
		int sent = action.Fsm.Events.Count;
		action.OnEnter();
		int frames = 0;
		// The action runs frame by frame until it finishes, sends an event, or 600 frames pass,
		// which at 1/60 each comes to 10 seconds.
		while (!action.Finished && action.Fsm.Events.Count == sent && frames++ < 600)
		{
			EngineHost.Step(1f / 60f);
			action.OnUpdate();
		}
		Console.WriteLine(name + (action.Finished ? " finished" : "") + "; events: " + string.Join(", ", action.Fsm.Events.Skip(sent)));
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			Console.WriteLine("  " + f.Name + " = " + Text(f.GetValue(action)));
	}

	static void Drag(GameObject go, float[] p)
	{
		// "drag X 100 200 130 260" gives pressPosition (100, 200), position (130, 260) and delta
		// (30, 60).
		var data = new PointerEventData { pressPosition = new Vector2(p[0], p[1]), position = new Vector2(p[2], p[3]), delta = new Vector2(p[2] - p[0], p[3] - p[1]) };
		// Every begin-drag handler runs before any drag handler, all with the same data object,
		// and no end-drag call follows.
		foreach (IBeginDragHandler h in go.GetComponents<Component>().OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
		foreach (IDragHandler h in go.GetComponents<Component>().OfType<IDragHandler>()) h.OnDrag(data);
		Console.WriteLine("dragged " + go.name + " from " + data.pressPosition + " to " + data.position);
	}

	static MemberInfo Member(object owner, string name)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// A field is tried before a property, so a field hides a property of the same name.
		MemberInfo m = (MemberInfo)owner.GetType().GetField(name, all) ?? owner.GetType().GetProperty(name, all);
		if (m == null) throw new ArgumentException(owner.GetType().Name + " has no " + name);
		return m;
	}

	static object Get(object owner, string name)
	{
		MemberInfo m = Member(owner, name);
		return m is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)m).GetValue(owner);
	}

	static object Parse(string text, Type type)
	{
		// A text of two quote marks gives an empty string, which can't otherwise be typed as a
		// word.
		if (type == typeof(string)) return text == "\"\"" ? "" : text;
		if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return bool.Parse(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		// Vectors are written "x,y" or "x,y,z" without spaces. z defaults to 0 and Vector2 drops
		// it, so "1.5,2" gives (1.5, 2).
		if (type == typeof(Vector2) || type == typeof(Vector3))
		{
			float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			Vector3 vector = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
			return type == typeof(Vector2) ? (object)(Vector2)vector : vector;
		}
		if (type == typeof(GameObject)) return Find(text);
		// For a component type, the first component on the found object that is assignable to it
		// is taken, and First throws if there is none.
		if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponents<Component>().First(type.IsInstanceOfType);
		if (type == typeof(FsmEvent)) return new FsmEvent(text);
		if (type == typeof(FsmFloat)) return new FsmFloat { Value = float.Parse(text, CultureInfo.InvariantCulture) };
		if (type == typeof(FsmBool)) return new FsmBool { Value = bool.Parse(text) };
		if (type == typeof(FsmString)) return new FsmString { Value = text };
		if (type == typeof(FsmGameObject)) return new FsmGameObject { Value = Find(text) };
		if (type == typeof(JSONObject)) return new JSONObject(text);
		throw new ArgumentException("can't read " + text + " as " + type.Name);
	}

	public static string Text(object value)
	{
		switch (value)
		{
			// Order matters here. string and IDictionary are both enumerable, so they are caught
			// before IEnumerable, and a dictionary prints its keys only, e.g. {a, b}.
			case null: return "null";
			case string s: return "\"" + s + "\"";
			case float f: return f.ToString(CultureInfo.InvariantCulture);
			case JSONObject j: return j.ToString();
			case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k.ToString())) + "}";
			// Transform enumerates its children, so it is left to print as a named object instead.
			case IEnumerable e when !(value is Transform): return "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]";
			// A destroyed object is false as a bool and prints "null", while a live one prints
			// like "Price (Text)".
			case UnityEngine.Object o: return o ? o.name + " (" + o.GetType().Name + ")" : "null";
			case FsmFloat x: return x.Value.ToString(CultureInfo.InvariantCulture);
			case FsmBool x: return x.Value.ToString();
			case FsmString x: return Text(x.Value);
			case FsmGameObject x: return Text(x.Value);
		}
		Type t = value.GetType();
		// Classes without a namespace, such as Achievement, print their public fields recursively,
		// e.g. {achieveID: "a1", ...}. Anything else falls back to ToString.
		if (t.IsClass && t.Namespace == null)
			return "{" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + ": " + Text(f.GetValue(value)))) + "}";
		return value.ToString();
	}

	static void Print(Transform t, int depth)
	{
		GameObject go = t.gameObject;
		// The indent is two spaces per level. [inactive] uses the object's own flag, unlike show.
		// Skip(1) drops the Transform that every object lists first.
		Console.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + ": " + string.Join(", ", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)));
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
	}
}
