/*
 * Turns one line of text into an action on the running game and returns a one-line report. Run
 * trims and splits the line, Exec dispatches on the first word, and failures come back as text: a
 * missing word prints the help, and a game exception raised through reflection shows its type,
 * message and first stack frame. Objects are found by slash paths, and members by "Comp.member"
 * through Target. Parse turns text into typed values for calls and assignments, and Fmt turns
 * values back into short text. Start builds a fresh engine with the game's levels registered and
 * one level loaded.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's commands, one a line: what a player, the editor's inspector or the device does to the
/// running game. Run returns what the command prints; the game's own lines go to Engine.Output.
/// </summary>
public static class Host
{
	/// <summary>
	/// Returned for an unknown first word, and also when a command is missing a word it indexes,
	/// because Run maps IndexOutOfRangeException to this text.
	/// </summary>
	public const string Help = "commands: frames N | click PATH Comp.Method [ARG] | set PATH Comp.member VALUE | show PATH | screen"
		+ " | touch [X Y [X Y]] | tilt X Y | key K | axis NAME V | mouse X Y [down|up] | add PATH Comp | load N | resolution W H | quit";
	/// <summary>
	/// Instance members of any visibility; Show adds DeclaredOnly so that each class level in the
	/// inheritance chain is listed once.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Numbers are read and printed with the invariant culture, so "1.5" means the same on any
	/// machine locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>A fresh engine with the game's levels, level `level` loaded.</summary>
	public static void Start(int level = 0)
	{
		Engine.Reset();
		Levels.Register();
		Engine.LoadLevelNow(level);
	}

	public static string Run(string line)
	{
		line = line.Trim();
		// Empty entries are dropped, so "frames   3" gives ["frames", "3"]; the whole line is also
		// passed on so that Rest can keep inner spaces of a final argument.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		try { return Exec(a, line); }
		catch (TargetInvocationException e)
		{
			// The game's exception, with the game method it came from.
			var e2 = e.InnerException;
			// Only the first frame of the inner trace is kept, cut before " in ", so "at Car.Go ()
			// in Car.cs:12" becomes "at Car.Go ()"; a null trace gives "".
			string at = e2.StackTrace?.Split('\n')[0].Trim() ?? "";
			return "error: " + e2.GetType().Name + ": " + e2.Message + " " + (at.Contains(" in ") ? at.Substring(0, at.IndexOf(" in ")) : at);
		}
		catch (IndexOutOfRangeException) { return Help; }
		catch (Exception e) { return "error: " + e.Message; }
	}

	static string Exec(string[] a, string line)
	{
		switch (a[0])
		{
			case "frames":
				// Without a count, one frame is advanced.
				Engine.Frames(a.Length > 1 ? int.Parse(a[1]) : 1);
				return "frame " + Time.frameCount + ", " + Fmt(Time.time) + " s, level " + Application.loadedLevel + " " + Application.loadedLevelName;
			// Rest(line, 3) is everything after "click PATH Comp.Method", or null when nothing
			// follows.
			case "click": return Click(Find(a[1]), a[2], Rest(line, 3));
			case "set": return SetMember(Find(a[1]), a[2], Rest(line, 3));
			case "show": return Show(Find(a[1]));
			case "screen": return ScreenText();
			case "touch":
				// Words are read in X Y pairs, and an odd last word is dropped: "touch 1 2 3"
				// gives one point (1, 2), while a bare "touch" gives no points and lifts the
				// touch.
				var pts = new Vector2[(a.Length - 1) / 2];
				for (int i = 0; i < pts.Length; i++) pts[i] = new Vector2(F(a[1 + 2 * i]), F(a[2 + 2 * i]));
				HostInput.Touch(pts);
				return pts.Length == 0 ? "touch: lifted" : "touch: " + string.Join(" ", pts.Select(p => Fmt(p)));
			case "tilt":
				// Z is optional and defaults to 0.
				HostInput.Tilt(new Vector3(F(a[1]), F(a[2]), a.Length > 3 ? F(a[3]) : 0));
				return "tilt: " + Fmt(Input.acceleration);
			case "key":
				// The key name is parsed ignoring case, so "space" and "Space" give the same
				// KeyCode.
				HostInput.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
				return "key: " + a[1];
			case "axis":
				HostInput.Axis(a[1], F(a[2]));
				return "axis " + a[1] + ": " + a[2];
			case "mouse":
				// A fourth word of "down" passes true and any other fourth word passes false;
				// without a fourth word the button state is null.
				HostInput.Mouse(new Vector2(F(a[1]), F(a[2])), a.Length > 3 ? a[3] == "down" : (bool?)null);
				return "mouse: " + string.Join(" ", a.Skip(1));
			case "add": return AddComponent(a[1], a[2]);
			case "load":
				Engine.LoadLevelNow(int.Parse(a[1]));
				return "level " + Application.loadedLevel + " " + Application.loadedLevelName;
			case "resolution":
				// The new size is reported from Screen.width and Screen.height after the call.
				Screen.SetResolution(int.Parse(a[1]), int.Parse(a[2]), true);
				return "resolution: " + Screen.width + "x" + Screen.height;
			case "quit":
				Engine.Quit();
				return "quit";
		}
		return Help;
	}

	/// <summary>The line after its first n words, or null.</summary>
	static string Rest(string line, int n)
	{
		// Each pass drops one word and the spaces after it. Tracing Rest("set A  B.c  1 2", 3)
		// gives "A  B.c  1 2", then "B.c  1 2", then "1 2". A line with n words or fewer gives
		// null.
		for (int i = 0; i < n; i++)
		{
			int sp = line.IndexOf(' ');
			if (sp < 0) return null;
			line = line.Substring(sp + 1).TrimStart();
		}
		return line.Length == 0 ? null : line;
	}

	/// <summary>
	/// A malformed number throws FormatException, which Run reports as "error: ...".
	/// </summary>
	static float F(string s) { return float.Parse(s, Inv); }

	public static GameObject Find(string path)
	{
		// Throwing here, rather than returning null, gives every command that takes a PATH an
		// error that names the path.
		return Engine.Find(path) ?? throw new ArgumentException("no object " + path);
	}

	public static string PathOf(GameObject go)
	{
		string p = go.name;
		// Parent names are prepended up to the root, so "Wheel" under "Player" gives
		// "Player/Wheel", the form Find accepts.
		for (var t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>"Comp.member" on an object: the component whose type (or a base type) has that name; "GameObject" is the object.</summary>
	static object Target(GameObject go, string spec, out string member)
	{
		// The split is at the first dot, so "Comp.a.b" gives the member "a.b".
		int dot = spec.IndexOf('.');
		if (dot < 0) throw new ArgumentException("expected Component.member, got " + spec);
		string comp = spec.Substring(0, dot);
		member = spec.Substring(dot + 1);
		if (comp == "GameObject") return go;
		// Each component's own type is checked first, then its base types, and the first match in
		// GetComponents order wins; "Behaviour.enabled" therefore picks the first behaviour on the
		// object. Namespaces are ignored.
		foreach (var c in go.GetComponents<Component>())
			for (var t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == comp) return c;
		throw new ArgumentException("no " + comp + " on " + PathOf(go));
	}

	static string Click(GameObject go, string spec, string arg)
	{
		object target = Target(go, spec, out string name);
		// One parameter takes the whole text; a method of k parameters takes k words, the last one the rest.
		foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length))
		{
			var ps = m.GetParameters();
			var words = arg == null ? new string[0] : arg.Split(' ', Math.Max(ps.Length, 1), StringSplitOptions.RemoveEmptyEntries);
			if (words.Length != ps.Length) continue;
			object r = m.Invoke(target, ps.Select((p, i) => Parse(words[i], p.ParameterType)).ToArray());
			// The report echoes the call, and appends the result unless the method returns void.
			return spec + "(" + arg + ")" + (m.ReturnType == typeof(void) ? "" : " -> " + Fmt(r));
		}
		throw new ArgumentException("no method " + name + " taking " + (arg ?? "no arguments"));
	}

	static string SetMember(GameObject go, string spec, string value)
	{
		// Handled before Target, so "active" is set through SetActive and the report shows
		// activeSelf.
		if (spec == "GameObject.active")
		{
			go.SetActive(bool.Parse(value));
			return PathOf(go) + " active: " + go.activeSelf;
		}
		object target = Target(go, spec, out string name);
		// Levels.Member finds a field or a writable property on the type or a base type, or throws
		// MissingMemberException; the text is then parsed to that member's type.
		var m = Levels.Member(target.GetType(), name);
		var f = m as FieldInfo;
		var p = m as PropertyInfo;
		Levels.Set(target, name, Parse(value, f != null ? f.FieldType : p.PropertyType));
		// The member is read back after the assignment; for a write-only property the input text
		// is echoed instead.
		return spec + " = " + (f != null ? Fmt(f.GetValue(target)) : p.CanRead ? Fmt(p.GetValue(target)) : value);
	}

	/// <summary>Text to a value of type t: numbers, bool, enums by name, "x,y,z" for vectors and colours, @PATH for objects.</summary>
	public static object Parse(string s, Type t)
	{
		// A missing value or the word "null" gives null for any type.
		if (s == null || s == "null") return null;
		if (s.StartsWith("@"))
		{
			var go = Find(s.Substring(1));
			// When t accepts a GameObject (GameObject or object) the object itself is returned;
			// otherwise its component of type t is returned, or an error.
			if (t.IsAssignableFrom(typeof(GameObject))) return go;
			return go.GetComponent(t) ?? throw new ArgumentException("no " + t.Name + " on " + s);
		}
		if (t == typeof(string) || t == typeof(object)) return s;
		if (t == typeof(bool)) return bool.Parse(s);
		if (t.IsEnum) return Enum.Parse(t, s, true);
		// Primitives go through Convert with the invariant culture, so "3" becomes an int 3 and
		// "0.5" a float 0.5.
		if (t.IsPrimitive) return Convert.ChangeType(s, t, Inv);
		// Everything left is read as a comma list of floats, so "1,2,3" gives [1, 2, 3]; a
		// non-number throws.
		var n = s.Split(',').Select(F).ToArray();
		// Four numbers are x, y, z, w; otherwise the first three are Euler degrees. Fewer than
		// three throws IndexOutOfRangeException, and Run then prints the help.
		if (t == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
		if (!t.IsValueType) throw new ArgumentException("cannot read a " + t.Name);
		object v = Activator.CreateInstance(t);
		var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
		// Other structs get their public fields filled in the order GetFields returns them. Extra
		// numbers are ignored and missing ones keep their default, so "1,2" for a three-field
		// struct leaves the third field 0.
		for (int i = 0; i < n.Length && i < fs.Length; i++) fs[i].SetValue(v, Convert.ChangeType(n[i], fs[i].FieldType, Inv));
		return v;
	}

	/// <summary>A value in one short line.</summary>
	public static string Fmt(object v, int depth = 0)
	{
		// The order of the cases matters: Material comes before Object so that its colour is
		// shown, and Object uses Unity's bool test, so a destroyed object prints "null".
		switch (v)
		{
			case null: return "null";
			case Material m: return m ? m.name + " " + Fmt(m.color) : "null";
			case Object o: return o ? o.name + " (" + o.GetType().Name + ")" : "null";
			case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
			// -0 is turned into 0 so that it prints "0"; at most three decimals are kept, so
			// 1.23456 gives "1.235".
			case float f: return (f == 0 ? 0 : f).ToString("0.###", Inv);
			case double d: return d.ToString("0.###", Inv);
			case Vector2 v2: return "(" + Fmt(v2.x) + ", " + Fmt(v2.y) + ")";
			case Vector3 v3: return "(" + Fmt(v3.x) + ", " + Fmt(v3.y) + ", " + Fmt(v3.z) + ")";
			case Vector4 v4: return "(" + Fmt(v4.x) + ", " + Fmt(v4.y) + ", " + Fmt(v4.z) + ", " + Fmt(v4.w) + ")";
			case Quaternion q: return "euler" + Fmt(q.eulerAngles);
			case Color c: return "rgba(" + Fmt(c.r) + ", " + Fmt(c.g) + ", " + Fmt(c.b) + ", " + Fmt(c.a) + ")";
			case Delegate dl: return dl.Method.Name;
			case IDictionary dict:
				// Dictionaries have no depth limit themselves, but their values are formatted one
				// level deeper; keys use their own ToString.
				return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => k + ": " + Fmt(dict[k], depth + 1))) + "}";
			case IEnumerable e when depth < 2:
				var items = e.Cast<object>().ToList();
				// A list with 20 items shows the first 12 and then ", ... 20 items"; at depth 2
				// and deeper, collections fall through to the plain text below.
				return "[" + string.Join(", ", items.Take(12).Select(x => Fmt(x, depth + 1))) + (items.Count > 12 ? ", ... " + items.Count + " items" : "") + "]";
		}
		// Bounds is matched here because it would otherwise reach the plain Convert.ToString at
		// the end.
		if (v is Bounds bo) return "center " + Fmt(bo.center) + " size " + Fmt(bo.size);
		var t = v.GetType();
		// Types with no namespace, other than primitives and enums, are listed as their public
		// fields and non-indexed properties, each property read guarded by Member. Depth 2 stops
		// this nesting.
		if (!t.IsPrimitive && !t.IsEnum && t.Namespace == null && depth < 2)
			return "{" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Fmt(f.GetValue(v), depth + 1))
				.Concat(t.GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Member(() => p.GetValue(v))))) + "}";
		return Convert.ToString(v, Inv);
	}

	static string Show(GameObject go)
	{
		var t = go.transform;
		// "(parent inactive)" marks an object that is active itself but hidden because an ancestor
		// is inactive.
		var sb = new StringBuilder(PathOf(go) + (go.activeSelf ? " active" : " inactive") + (go.activeSelf && !go.activeInHierarchy ? " (parent inactive)" : "") + ", tag " + go.tag);
		sb.Append("\n  position " + Fmt(t.position) + ", rotation " + Fmt(t.rotation.eulerAngles) + ", scale " + Fmt(t.localScale));
		if (t is RectTransform r) sb.Append(", anchored " + Fmt(r.anchoredPosition) + ", size " + Fmt(r.sizeDelta));
		if (t.childCount > 0) sb.Append("\n  children: " + string.Join(", ", t.Cast<Transform>().Select(c => c.name)));
		foreach (var c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			sb.Append("\n  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
			// The component's class chain is walked down to the Unity base classes, so only
			// members the game's classes declare are listed; DeclaredOnly keeps an inherited
			// member from showing at every level.
			for (var k = c.GetType(); k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
			{
				foreach (var f in k.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.Name.Contains("k__BackingField")) sb.Append("\n    " + f.Name + " = " + Member(() => f.GetValue(c)));
				foreach (var p in k.GetProperties(All | BindingFlags.DeclaredOnly))
					if (p.CanRead && p.GetIndexParameters().Length == 0) sb.Append("\n    " + p.Name + " = " + Member(() => p.GetValue(c)));
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// A getter that throws shows as "&lt;ExceptionType&gt;", unwrapping reflection's wrapper, so
	/// one failing member does not stop the rest of the listing.
	/// </summary>
	static string Member(Func<object> get)
	{
		try { return Fmt(get()); }
		catch (Exception e) { return "<" + (e.InnerException ?? e).GetType().Name + ">"; }
	}

	/// <summary>What the screen shows: the enabled Texts of active objects (not under a CanvasGroup faded to 0) and the GUI labels.</summary>
	static string ScreenText()
	{
		var sb = new StringBuilder("screen " + Screen.width + "x" + Screen.height + ", level " + Application.loadedLevel + " " + Application.loadedLevelName);
		foreach (var go in Engine.AllGameObjects())
		{
			if (!go.activeInHierarchy) continue;
			bool faded = false;
			// The object and every ancestor are checked; any CanvasGroup with alpha 0 or less
			// hides all of the object's texts.
			for (var t = go.transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.alpha <= 0) faded = true;
			}
			foreach (var text in go.GetComponents<Text>())
				if (text.enabled && !faded)
					sb.Append("\n  " + PathOf(go) + ": " + text.text.Replace("\n", " | ") + (text.color == Color.white ? "" : "  " + Fmt(text.color)));
		}
		foreach (var l in Engine.GuiLabels) sb.Append("\n  GUI: " + l);
		return sb.ToString();
	}

	static string AddComponent(string path, string typeName)
	{
		// The game's assembly (the one holding LoadManager) is searched first, then the one
		// holding GameObject; the first Component type with that short name wins.
		var type = new[] { typeof(LoadManager).Assembly, typeof(GameObject).Assembly }.SelectMany(x => x.GetTypes())
			.FirstOrDefault(x => x.Name == typeName && typeof(Component).IsAssignableFrom(x)) ?? throw new ArgumentException("no component type " + typeName);
		// A path that does not exist yet is created, along with any missing parents.
		var go = Engine.Find(path) ?? Make(path);
		go.AddComponent(type);
		return "added " + typeName + " to " + PathOf(go);
	}

	static GameObject Make(string path)
	{
		// The last segment is the new object's name. Its parent path is found or made recursively,
		// so "A/B/C" with none existing creates A, then B under A, then C under B. A path with no
		// slash, or one that starts with "/", gets no parent.
		int i = path.LastIndexOf('/');
		var go = new GameObject(path.Substring(i + 1));
		if (i > 0) go.transform.SetParent((Engine.Find(path.Substring(0, i)) ?? Make(path.Substring(0, i))).transform, false);
		return go;
	}
}
