// The start's typed commands, one a line: what a player (and Unity) would do to the running game.
// Run returns what the command prints; Debug.Log lines and the stand-ins' reports go to standard
// output by themselves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns one typed line into an action on the running game and returns the text to print. Run
/// splits the line on spaces and dispatches on the first word, either to Host or to Click and Show.
/// Any exception becomes an "error:" line. Click resolves a component type by name, calls the named
/// method with zero or one parsed argument, then advances one frame. Show builds a text picture of
/// the screen: scene, active UI panels, labels, score, and, while a BubbleManager is active, the
/// bubble grids.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Covers non-public members too, so Click can call private handlers and Show can read the
	/// private _next field.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line or one starting with "#" prints nothing.
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		try {
			// A missing argument, such as "wait" with no seconds, throws inside the try and comes
			// back as an error line.
			switch (w[0]) {
			case "wait": Host.Wait(Num(w[1])); return "";
			case "tap": Host.Tap(Num(w[1]), Num(w[2])); return "";
			case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); return "";
			case "collide": Host.Collide(Named(w[1]), Named(w[2])); return "";
			case "click": return Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
			case "show": return Show();
			}
			return "unknown command " + w[0] + " (wait S, tap X Y, click Type.Method [arg], key Escape, collide A B, show)\n";
		} catch (Exception e) {
			// Invoke wraps what the called method threw, so the inner exception is shown to name
			// the game's own error.
			if (e is TargetInvocationException) e = e.InnerException;
			return "error: " + e.GetType().Name + ": " + e.Message + "\n";
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any machine locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Named(string name)
	{
		// GameObject.Find sees only active objects, so the Host.Objects fallback also finds
		// inactive ones by name.
		GameObject go = GameObject.Find(name) ?? Host.Objects.FirstOrDefault(g => g.name == name);
		if (go == null) throw new ArgumentException("no object " + name);
		return go;
	}

	// What a UI button does: the method on that component of the scene (an active one first), then
	// one frame.
	static string Click(string what, string arg)
	{
		// Splitting at the last dot lets a namespaced type name keep its own dots.
		int dot = what.LastIndexOf('.');
		Type t = Scenes.FindType(what.Substring(0, dot));
		// OrderBy puts active objects (key false) first; the sort is stable, so the rest keep
		// their order.
		Component c = Host.Objects.OrderBy(g => !g.activeInHierarchy).Select(g => g.GetComponent(t)).FirstOrDefault(x => x != null);
		if (c == null) return "no " + t.Name + " in the scene\n";
		// Any words after the method name make one argument, so only a method with that many
		// parameters is picked.
		int n = arg == null ? 0 : 1;
		MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == what.Substring(dot + 1) && x.GetParameters().Length == n);
		if (m == null) return "no method " + what + " with " + n + " argument(s)\n";
		m.Invoke(c, n == 0 ? new object[0] : new[] { Arg(arg, m.GetParameters()[0].ParameterType) });
		Host.Frame();
		return "";
	}

	static object Arg(string s, Type t)
	{
		// Object names become the object or its component, enums parse by name, and anything else
		// goes through Convert, so "3" becomes an int.
		if (t == typeof(GameObject)) return Named(s);
		if (typeof(Component).IsAssignableFrom(t)) return Named(s).GetComponent(t);
		if (t.IsEnum) return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static bool On(GameObject g) { return g != null && g.activeInHierarchy; }

	/// <summary>The screen as text.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("scene " + Host.CurrentScene + "  level " + Commondata.level_number);
		GameObject root = GameObject.Find("UI Root");
		if (root != null) {
			// Lists only active direct children of "UI Root" and the active children one level
			// inside each.
			var panels = Children(root).Where(On).Select(p => {
				var inner = Children(p).Where(On).Select(g => g.name).ToList();
				return inner.Count == 0 ? p.name : p.name + " [" + string.Join(", ", inner) + "]";
			});
			sb.AppendLine("panels: " + string.Join("; ", panels));
		}
		var labels = new List<string>();
		foreach (GameObject g in Host.Objects.Where(On)) {
			UILabel l = g.GetComponent<UILabel>();
			UnityEngine.UI.Text x = g.GetComponent<UnityEngine.UI.Text>();
			// A UILabel wins over a UI.Text on the same object.
			if (l != null && l.enabled) labels.Add(g.name + ": " + l.text);
			else if (x != null && x.enabled) labels.Add(g.name + ": " + x.text);
		}
		if (labels.Count > 0) sb.AppendLine("labels: " + string.Join("; ", labels));
		BubbleManager bm = Host.Objects.Where(On).Select(g => g.GetComponent<BubbleManager>()).FirstOrDefault(x => x != null);
		// Ordinary games show time left, clamped at zero (target 60, time 75 gives 0); other types
		// show shots.
		sb.AppendLine("score " + Commondata.current_Fraction + (bm == null ? ""
			: Commondata.current_game_type == GameType.Ordinary ? "  time left " + Math.Max(0, Commondata.current_target_quantity - Commondata.current_game_time) : "  shots " + Commondata.current_bull_number)
			+ "  hearts " + Commondata.current_heart_num + "  coins " + Commondata.current_coin_number);
		if (bm != null) {
			// _next is private, so it is read through reflection.
			var next = (Bubble)typeof(BubbleManager).GetField("_next", All).GetValue(bm);
			sb.AppendLine("game type " + Commondata.current_game_type + "  target " + bm.Target_current_number + "/" + bm.Target_quantity
				+ "  shooter " + Type(bm._shooter) + "  next " + Type(next) + (bm.iswinorlose ? "  over" : ""));
			BubbleGrid grid = bm.GetComponent<BubbleGrid>();
			// Only RoundedFlags games add the rotation of "-Meshes" to the grid title.
			string title = "grid" + (Commondata.current_game_type == GameType.RoundedFlags ? " (rotating board, turned " + Angle("-Meshes") + ")" : "");
			Grid(sb, title, G.rows, G.cols, (r, c) => grid.Get(r, c));
			CreateMesh cm = Host.Objects.Where(On).Select(g => g.GetComponent<CreateMesh>()).FirstOrDefault(x => x != null);
			// The moving board is printed only when an add type is set and its grid exists.
			if (Commondata.current_game_addType > 0 && cm != null && cm.boxGrid != null)
				Grid(sb, "moving board" + (Commondata.current_game_addType == 1 ? " (turned " + Angle("CreateMesh") + ")" : ""), G.moverows, G.movecols, (r, c) => cm.boxGrid.Get(r, c));
		}
		return sb.ToString();
	}

	static IEnumerable<GameObject> Children(GameObject p)
	{
		foreach (Transform t in p.transform) yield return t.gameObject;
	}

	static string Type(Bubble b) { return b == null ? "-" : ((int)b.type).ToString(); }

	static string Angle(string name)
	{
		GameObject go = GameObject.Find(name);
		// Gives "?" when the object is not found, otherwise the z angle rounded to one decimal.
		return go == null ? "?" : Math.Round(go.transform.rotation.eulerAngles.z, 1).ToString(CultureInfo.InvariantCulture);
	}

	// Rows holding a bubble, as type numbers ("." empty); odd rows sit half a cell to the right.
	static void Grid(StringBuilder sb, string title, int rows, int cols, Func<int, int, Bubble> get)
	{
		sb.AppendLine(title + ":");
		for (int r = 0; r < rows; r++) {
			// A cell outside the grid's storage counts as empty.
			var cells = Enumerable.Range(0, cols).Select(c => { Bubble b; try { b = get(r, c); } catch (IndexOutOfRangeException) { b = null; } return b == null ? "." : ((int)b.type).ToString(); }).ToList();
			// Only rows holding a bubble are printed, and odd rows get one extra space. For row 3
			// holding type 1 then an empty cell, this gives "   3:   1  .".
			if (cells.Any(x => x != ".")) sb.AppendLine(r.ToString().PadLeft(4) + (r % 2 == 1 ? ":  " : ": ") + string.Join(" ", cells.Select(x => x.PadLeft(2))));
		}
	}
}
