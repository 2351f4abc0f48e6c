// The example host: it does Unity's part and no more. It makes the scene's objects with their
// inspector values, runs the player loop, and delivers the messages that the game's blox graphs
// and buttons send, from a script of commands, one a line (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using plyBloxKit;

namespace Example
{
	/// <summary>
	/// Every member path it takes is a dotted chain such as Stats.drops[2].name: the first segment
	/// names a component type, GameObject, or, after the word static, any type, and the rest name
	/// public fields or properties.
	/// </summary>
	public class Host
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Types are looked up only in the assembly that holds UnityEngine.Object, so a component
		/// or block type must live there to be named in a command.
		/// </summary>
		static readonly Type[] GameTypes = typeof(UnityEngine.Object).Assembly.GetTypes();
		/// <summary>
		/// Only public members are reachable by path; FlattenHierarchy adds public static members
		/// declared on base types.
		/// </summary>
		const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

		/// <summary>
		/// Frame length in seconds used by frames and web when the command gives none.
		/// </summary>
		public float step = 0.1f;

		public Host()
		{
			EngineLoop.Reset();
		}

		/// <summary>Runs a script of commands; returns false once the game quit.</summary>
		public void Run(TextReader script)
		{
			string line;
			// Reading stops at the end of the script or as soon as a command has requested quit,
			// and any later lines are skipped.
			while ((line = script.ReadLine()) != null && !EngineLoop.quitRequested)
				Execute(line);
			// A script that ends on make, prefab or set lines would otherwise leave the load they
			// opened unfinished.
			if (EngineLoop.loading) EngineLoop.EndLoad();
			if (EngineLoop.quitRequested) Console.WriteLine("Application quit");
		}

		public void Execute(string line)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#")) return;
			Console.WriteLine("> " + line);
			// A token is either a double-quoted run, which may hold spaces, or a run of non-space
			// characters; set Hero Stats.title "Big Bob" gives four tokens, and words holds them
			// with their quotes stripped.
			MatchCollection tokens = Regex.Matches(line, "\"[^\"]*\"|\\S+");
			string[] words = tokens.Select(t => t.Value.Trim('"')).ToArray();
			string command = words[0];
			// Once make or prefab opens a load, the make, prefab and set lines after it keep it
			// open; any other command closes it before running, so for make A, set A ..., frames 1
			// the load ends before the first frame.
			if (command != "make" && command != "prefab" && command != "set" && EngineLoop.loading) EngineLoop.EndLoad();
			// A missing word, as in set Hero, gives IndexOutOfRangeException; it and the other
			// listed kinds are printed and the next line runs, while other exceptions propagate
			// out of Execute.
			try
			{
				switch (command)
				{
					case "make": case "prefab": Make(words, command == "prefab"); break;
					case "set": Set(words[1], words[2], Rest(line, tokens, 3)); break;
					// The when clause must come before the plain send case, or static would be
					// looked up as an object path.
					case "send" when words[1] == "static": CallStatic(words[2], words[3], words.Length > 4 ? Rest(line, tokens, 4) : null); break;
					case "send": Send(Find(words[1]), words[2], words.Length > 3 ? Rest(line, tokens, 3) : null); break;
					case "click": Find(words[1]).GetComponent<Button>().onClick.Invoke(); break;
					case "block": Block(words); break;
					case "frames": Frames(int.Parse(words[1]), words.Length > 2 ? float.Parse(words[2], Inv) : step); break;
					case "web": Web(words.Length > 1 ? float.Parse(words[1], Inv) : step); break;
					// print Hero alone prints the object; each further word is a member path
					// printed on its own line.
					case "print": for (int i = 2; i < words.Length; i++) Print(words[1], words[i]); if (words.Length == 2) Print(words[1], null); break;
					case "labels": foreach (string label in GUI.labels) Console.WriteLine("label " + label); break;
					default: throw new ArgumentException("unknown command " + command);
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is NullReferenceException || e is InvalidOperationException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("host error: " + e.Message);
			}
			catch (TargetInvocationException e)
			{
				// Method invocation, property access and Activator wrap what the called code
				// throws, so the inner exception's type and message are printed.
				Console.WriteLine("host error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		/// <summary>The line from token i on, as written; a lone value in double quotes without them.</summary>
		static string Rest(string line, MatchCollection tokens, int i)
		{
			// With the tokens set, A, C.text and "hi there" and i of 3, the result is hi there;
			// for a; "b c" after C.list it is the raw a; "b c", quotes kept.
			return tokens.Count == i + 1 && tokens[i].Value.StartsWith("\"") ? tokens[i].Value.Trim('"') : line.Substring(tokens[i].Index);
		}

		void Make(string[] words, bool asset)
		{
			if (!EngineLoop.loading) EngineLoop.BeginLoad();
			GameObject go = null;
			string path = "";
			// For Level/Door/Hinge it looks up Level, then Level/Door, then Level/Door/Hinge,
			// making each missing one under the last object found with its local transform kept;
			// under prefab only a newly made root is passed to MakeAsset.
			foreach (string part in words[1].Split('/'))
			{
				path = path.Length == 0 ? part : path + "/" + part;
				GameObject found = GameObject.Find(path);
				if (found == null)
				{
					found = new GameObject(part);
					if (go != null) found.transform.SetParent(go.transform, false);
					else if (asset) EngineLoop.MakeAsset(found);
				}
				go = found;
			}
			// Each further word names a Component type that is added to the last object of the
			// path; naming one twice adds it twice.
			for (int i = 2; i < words.Length; i++)
				go.AddComponent(FindType(words[i], typeof(Component)));
		}

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) throw new ArgumentException("no object at " + path);
			return go;
		}

		static Type FindType(string name, Type baseType)
		{
			Type[] matches = GameTypes.Where(t => (t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t)).ToArray();
			if (matches.Length == 0) throw new ArgumentException("no type " + name);
			// A full-name match wins; otherwise the first short-name match in assembly order is
			// taken, so a short name shared by two namespaces needs the full name.
			return matches.FirstOrDefault(t => t.FullName == name) ?? matches[0];
		}

		/// <summary>The object that a member path starts from: a component, the GameObject itself, or a type's statics.</summary>
		static object Root(string path, string first, out Type type)
		{
			// With static the holder is null, so Assign and Print read and write the type's static
			// members.
			if (path == "static") { type = FindType(first, typeof(object)); return null; }
			GameObject go = Find(path);
			if (first == "GameObject") { type = typeof(GameObject); return go; }
			type = FindType(first, typeof(Component));
			Component c = go.GetComponent(type);
			if (c == null) throw new ArgumentException(path + " has no " + first);
			// The component's own type replaces the named one, so a path naming a base class still
			// reaches members that the attached subclass declares.
			type = c.GetType();
			return c;
		}

		static void Set(string path, string memberPath, string text)
		{
			string[] segs = memberPath.Split('.');
			object root = Root(path, segs[0], out Type type);
			// active goes through SetActive; every other GameObject member goes through
			// reflection.
			if (root is GameObject go && segs.Length == 2 && segs[1] == "active") { go.SetActive(bool.Parse(text)); return; }
			// A member path of one segment leaves segs[1] missing and ends in
			// IndexOutOfRangeException, which Execute prints.
			Assign(root, type, segs, 1, text);
		}

		/// <summary>Sets the member path from segs[i] on, making missing objects and list items; returns the holder (boxed for a struct).</summary>
		static object Assign(object holder, Type holderType, string[] segs, int i, string text)
		{
			// Recurses one segment at a time and writes each level back on the way out. For set
			// Hero Transform.position.x 3 it reads position as a boxed copy, the inner call sets x
			// on that box, and the returned box is then assigned to position; without the
			// write-back the change would stay in the copy.
			MemberInfo member = Member(holderType, Segment(segs[i], out int index));
			Type valueType = TypeOf(member);
			object value = Get(member, holder);
			bool last = i == segs.Length - 1;
			if (index >= 0)
			{
				// An index on a member that is not an array takes the first generic argument as
				// the element type, as for List<T>.
				Type elemType = valueType.IsArray ? valueType.GetElementType() : valueType.GetGenericArguments()[0];
				IList list;
				if (valueType.IsArray)
				{
					// A null array starts empty; writing index 4 into an array of length 2 copies
					// it into a new one of length 5, which reaches the holder only through the
					// write-back below.
					Array array = (Array)value ?? Array.CreateInstance(elemType, 0);
					if (index >= array.Length)
					{
						Array bigger = Array.CreateInstance(elemType, index + 1);
						Array.Copy(array, bigger, array.Length);
						array = bigger;
					}
					list = array;
				}
				else
				{
					// A null list is created and then padded with default values for value types,
					// or null for others, until index is in range; index 2 on an empty List<Drop>
					// adds three nulls.
					list = (IList)(value ?? Activator.CreateInstance(valueType));
					while (list.Count <= index) list.Add(elemType.IsValueType ? Activator.CreateInstance(elemType) : null);
				}
				object elem = list[index];
				// An inner segment on a null element first builds one with New, so
				// Stats.drops[2].name Gem fills the padded slot with a new Drop before setting its
				// name.
				list[index] = last ? Convert(text, elemType) : Assign(elem ?? New(elemType), elemType, segs, i + 1, text);
				value = list;
			}
			else
				value = last ? Convert(text, valueType) : Assign(value ?? New(valueType), valueType, segs, i + 1, text);
			// The member is written even when it already held a reference, so grown arrays, new
			// lists and new objects reach the holder; with a null holder a static member is
			// written.
			if (member is FieldInfo f) f.SetValue(holder, value);
			else ((PropertyInfo)member).SetValue(holder, value);
			return holder;
		}

		/// <summary>A member's name, and its index where the segment is "name[index]" (else -1).</summary>
		static string Segment(string segment, out int index)
		{
			int open = segment.IndexOf('[');
			// For items[3] the name is items and the index 3; anything but a number inside the
			// brackets gives FormatException.
			index = open < 0 ? -1 : int.Parse(segment.Substring(open + 1).TrimEnd(']'));
			return open < 0 ? segment : segment.Substring(0, open);
		}

		/// <summary>
		/// Passing true lets types whose parameterless constructor is not public be made too.
		/// </summary>
		static object New(Type type) { return Activator.CreateInstance(type, true); }

		static MemberInfo Member(Type type, string name)
		{
			// A field wins over a property of the same name.
			MemberInfo m = (MemberInfo)type.GetField(name, Members) ?? type.GetProperty(name, Members);
			if (m == null) throw new ArgumentException(type.Name + " has no member " + name);
			return m;
		}

		static Type TypeOf(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }
		static object Get(MemberInfo m, object holder) { return m is FieldInfo f ? f.GetValue(holder) : ((PropertyInfo)m).GetValue(holder); }

		/// <summary>Reads a value from text: numbers, text, booleans, enums, x,y,z, lists split by ';', and objects by their path.</summary>
		public static object Convert(string text, Type type)
		{
			// The order of checks matters: the text null gives null for any reference type, so a
			// string member cannot be set to the word null.
			if (text == "null" && !type.IsValueType) return null;
			// A backslash followed by n becomes a newline; Format turns newlines back into that
			// pair.
			if (type == typeof(string)) return text.Replace("\\n", "\n");
			if (type.IsEnum) return Enum.Parse(type, text, true);
			if (type == typeof(bool)) return bool.Parse(text);
			if (type == typeof(int)) return int.Parse(text, Inv);
			if (type == typeof(long)) return long.Parse(text, Inv);
			if (type == typeof(float)) return float.Parse(text, Inv);
			if (type == typeof(double)) return double.Parse(text, Inv);
			if (type == typeof(LayerMask)) return (LayerMask)int.Parse(text, Inv);
			if (type == typeof(object)) return text;
			float[] n = null;
			// Parentheses are trimmed and spaces around numbers are allowed, so (1, 0.5, 0) gives
			// 1, 0.5 and 0; a Color with three numbers gets alpha 1, and fewer than three numbers
			// gives IndexOutOfRangeException.
			if (type == typeof(Vector3) || type == typeof(Color))
				n = text.Trim('(', ')').Split(',').Select(s => float.Parse(s, Inv)).ToArray();
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Resolution))
			{
				// 1920x1080@144 gives width 1920, height 1080 and refresh rate 144; without @ the
				// rate is 60.
				string[] r = text.Split('x', '@');
				return new Resolution { width = int.Parse(r[0]), height = int.Parse(r[1]), refreshRate = r.Length > 2 ? int.Parse(r[2]) : 60 };
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				// Empty text gives an empty list; otherwise the parts between semicolons are
				// converted one by one, so A;B/C fills a GameObject list by paths, and a list
				// cannot hold further lists.
				string[] parts = text.Length == 0 ? new string[0] : text.Split(';');
				IList list = type.IsArray ? Array.CreateInstance(elemType, parts.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < parts.Length; i++)
				{
					object v = Convert(parts[i].Trim(), elemType);
					if (type.IsArray) list[i] = v; else list.Add(v);
				}
				return list;
			}
			// Any Texture member gets a new 1x1 texture that carries only the given name; nothing
			// is loaded.
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1, TextureFormat.RGB24, false) { name = text };
			if (type == typeof(GameObject)) return Find(text);
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = Find(text).GetComponent(type);
				if (c == null) throw new ArgumentException(text + " has no " + type.Name);
				return c;
			}
			throw new ArgumentException("can't read a " + type.Name + " from text");
		}

		/// <summary>
		/// Without an argument the message goes out by name alone. With one, the first
		/// one-parameter method of that name found on a MonoBehaviour sets the type the text is
		/// converted to; for send Hero Damage 5 and Damage(int), the int 5 is sent, and when no
		/// such method exists the text goes out as a string.
		/// </summary>
		static void Send(GameObject go, string method, string arg)
		{
			if (arg == null) { go.SendMessage(method); return; }
			foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					// Each class is searched, non-public methods included, before its base class,
					// so an override on the attached class decides the type.
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
					if (m != null) { go.SendMessage(method, Convert(arg, m.GetParameters()[0].ParameterType)); return; }
				}
			go.SendMessage(method, arg);
		}

		static void CallStatic(string typeName, string method, string arg)
		{
			// The parameter count picks between overloads: none without an argument, one with it;
			// among overloads with the same count, the first returned is used.
			MethodInfo m = FindType(typeName, typeof(object)).GetMethods(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) throw new ArgumentException(typeName + " has no static " + method);
			m.Invoke(null, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
		}

		/// <summary>
		/// The form is block, object path, a word passed to AddBlock, block type, then field=value
		/// pairs, each setting a public field before the block is added.
		/// </summary>
		static void Block(string[] words)
		{
			plyBlox blox = Find(words[1]).GetComponent<plyBlox>();
			if (blox == null) throw new ArgumentException(words[1] + " has no plyBlox");
			Type type = FindType(words[3], typeof(plyBlock));
			plyBlock block = (plyBlock)New(type);
			for (int i = 4; i < words.Length; i++)
			{
				// Splitting at the first = only lets values contain =; a pair without = gives
				// IndexOutOfRangeException.
				string[] kv = words[i].Split(new[] { '=' }, 2);
				FieldInfo f = type.GetField(kv[0]);
				if (f == null) throw new ArgumentException(type.Name + " has no field " + kv[0]);
				f.SetValue(block, Convert(kv[1], f.FieldType));
			}
			blox.AddBlock(words[2], block);
		}

		static void Frames(int count, float frameStep)
		{
			// Stops early once a frame has requested quit.
			for (int i = 0; i < count && !EngineLoop.quitRequested; i++)
				EngineLoop.Frame(frameStep);
		}

		/// <summary>Runs frames until no coroutine waits on a web request (30 seconds at most).</summary>
		static void Web(float frameStep)
		{
			// The loop always runs at least one frame; while requests are still pending it sleeps
			// 2 ms between frames, so the 30-second limit counts wall-clock time, not frames.
			Stopwatch clock = Stopwatch.StartNew();
			int frames = 0;
			do
			{
				EngineLoop.Frame(frameStep);
				frames++;
				if (EngineLoop.WebPending) Thread.Sleep(2);
			} while (EngineLoop.WebPending && clock.Elapsed.TotalSeconds < 30 && !EngineLoop.quitRequested);
			Console.WriteLine("web: " + (EngineLoop.WebPending ? "still pending after " : "done after ") + frames + " frames");
		}

		static void Print(string path, string memberPath)
		{
			if (memberPath == null)
			{
				GameObject go = Find(path);
				Console.WriteLine(path + " = " + Format(go));
				return;
			}
			string[] segs = memberPath.Split('.');
			object value = Root(path, segs[0], out Type type);
			if (segs.Length == 1)
			{
				// With one segment, each public instance field and readable non-indexed property
				// is printed, taken from the actual type up to, but not including, MonoBehaviour,
				// Behaviour or Component; for a GameObject root the walk goes on up to
				// System.Object.
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
					foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
						if (m is FieldInfo || (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0))
							Console.WriteLine(path + " " + segs[0] + "." + m.Name + " = " + Format(Get(m, value)));
				return;
			}
			for (int i = 1; i < segs.Length; i++)
			{
				MemberInfo m = Member(type, Segment(segs[i], out int index));
				value = Get(m, value);
				type = TypeOf(m);
				if (index >= 0)
				{
					value = ((IList)value)[index];
					// After an index, the element's runtime type is used, or object for a null
					// element.
					type = value == null ? typeof(object) : value.GetType();
				}
				// Intermediate values are followed by their runtime type, so members that a
				// subclass adds are reachable further along the path.
				if (value != null && i < segs.Length - 1) type = value.GetType();
			}
			Console.WriteLine(path + " " + memberPath + " = " + Format(value));
		}

		/// <summary>A value as text: arrays and lists in full, objects by their path.</summary>
		public static string Format(object value, int depth = 0)
		{
			// Case order matters: strings come before IEnumerable, since a string is enumerable,
			// and the null-comparison case catches objects that UnityEngine.Object's == calls null
			// although the reference is set, before the GameObject and Component cases.
			switch (value)
			{
				case null: return "null";
				case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
				case bool b: return b ? "true" : "false";
				// Up to four decimals with trailing zeros dropped: 2.50 prints 2.5 and 1/3 prints
				// 0.3333; integers fall through to the primitive case below.
				case float f: return f.ToString("0.####", Inv);
				case double d: return d.ToString("0.####", Inv);
				case UnityEngine.Object o when o == null: return "null (destroyed)";
				case GameObject go: return "@" + PathOf(go.transform) + (go.activeSelf ? "" : " (inactive)");
				case Component c: return "@" + PathOf(c.transform) + ":" + c.GetType().Name;
				case Texture tex: return "texture " + tex.name + " " + tex.width + "x" + tex.height;
				case IEnumerable list: return "[" + string.Join(", ", list.Cast<object>().Select(x => Format(x, depth + 1))) + "]";
			}
			Type type = value.GetType();
			// Unity structs such as Vector3 use their own ToString, and past nesting depth 3 every
			// value does, which stops deep or cyclic objects from expanding without end.
			if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" || depth > 3) return System.Convert.ToString(value, Inv);
			// Other objects print as their public instance fields, such as {id=3, name="Gem"}.
			return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(value), depth + 1))) + "}";
		}

		/// <summary>
		/// Gives the slash path that Make and Find take, such as Level/Door/Hinge.
		/// </summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
	}
}
