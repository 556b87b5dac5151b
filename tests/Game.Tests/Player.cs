/*
 * Runs game scenes for the tests and puts the game's statics back between them. Player wraps a
 * Host whose printed lines go into Log, feeds it command lines, and clicks on-screen text at its
 * centre. FreshProgramAttribute records the game assembly's non-constant static fields on its
 * first call, then writes copies of them back before each later test. Tests run one at a time
 * because they share these statics in one process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start host on an empty PlayerPrefs store in memory, with its printed lines kept.</summary>
public class Player
{
	public readonly List<string> Log = new List<string>();
	public readonly Host Host;

	public Player(string scene)
	{
		// Switched to memory before the Host is built, so the host's start already reads this
		// store.
		PlayerPrefs.InMemory();
		Host = new Host(Log.Add);
		if (scene != null) Host.Start(scene);
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) Host.Run(line);
	}

	public string Screen() { return string.Join("\n", Host.Screen()); }

	/// <summary>The rect of the first printed screen line that contains the text.</summary>
	public Rect Find(string text)
	{
		// Only the most recently drawn frame is searched, and the text must match exactly.
		foreach (GUIRecord r in GUI.LastFrame)
			if (r.text == text) return r.rect;
		throw new KeyNotFoundException(text + " is not on the screen:\n" + Screen());
	}

	public void Click(string text)
	{
		Rect r = Find(text);
		// Invariant culture keeps '.' as the decimal point; a rect at 364,436 of 232x53 clicks at
		// 480 462.5.
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width / 2, r.y + r.height / 2));
	}
}

/// <summary>Each test starts as a new run of the program: the game's static fields get back the
/// values they had before the first test ran (tests share one process).</summary>
[AttributeUsage(AttributeTargets.Class)]
public class FreshProgramAttribute : Xunit.Sdk.BeforeAfterTestAttribute
{
	static List<KeyValuePair<FieldInfo, object>> s_statics;

	public override void Before(MethodInfo methodUnderTest)
	{
		// The first call only takes the snapshot, since nothing has run yet.
		if (s_statics == null)
		{
			s_statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes())
				if (!t.IsGenericTypeDefinition)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) s_statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> e in s_statics)
		{
			// Each restore gets a fresh copy, so the game never changes the snapshot itself;
			// readonly lists and dictionaries are refilled in place instead.
			if (!e.Key.IsInitOnly) e.Key.SetValue(null, Copy(e.Value));
			else if (e.Value is IList && !(e.Value is Array))
			{
				IList now = (IList)e.Key.GetValue(null);
				now.Clear();
				foreach (object o in (IList)e.Value) now.Add(o);
			}
			else if (e.Value is IDictionary)
			{
				IDictionary now = (IDictionary)e.Key.GetValue(null);
				now.Clear();
				foreach (DictionaryEntry d in (IDictionary)e.Value) now.Add(d.Key, d.Value);
			}
		}
	}

	static object Copy(object v)
	{
		if (v is Array)
		{
			Array copy = (Array)((Array)v).Clone();
			// Clone is shallow, so the inner arrays of a jagged array are copied too.
			if (copy.Rank == 1 && copy.GetType().GetElementType().IsArray)
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i)), i);
			return copy;
		}
		if (v is IList || v is IDictionary)
		{
			// Needs a one-argument constructor that takes the collection itself, not an int
			// capacity; without one the same object is kept.
			ConstructorInfo copy = v.GetType().GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType != typeof(int) && c.GetParameters()[0].ParameterType.IsInstanceOfType(v));
			if (copy != null) return copy.Invoke(new[] { v });
		}
		return v;
	}
}
