using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the host, as a new process would be: the engine, the game's statics and the save folder.
public static class Game
{
	public static List<string> Log = new List<string>();

	public static void Start(string saveFolder = null)
	{
		EngineHost.Reset();
		ResetStatics(typeof(SceneControl).Assembly);
		EngineHost.SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("save").FullName;
		EngineHost.RandomSeed = 1;
		Log = new List<string>();
		EngineHost.Output = Log.Add;
		Scenes.RegisterAll();
		EngineHost.Boot();
	}

	// The statics as the type initializers left them, taken before the first start (invoking a type initializer
	// again does not run it, so its values are put back from here); arrays are copied.
	static Dictionary<FieldInfo, object> initial;

	static void ResetStatics(Assembly assembly)
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.Namespace != "UnityEngine"))
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!field.IsLiteral && !field.IsInitOnly)
						initial[field] = Copy(field.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue(null, Copy(field.Value));
	}

	static object Copy(object value)
	{
		Array array = value as Array;
		return array != null ? array.Clone() : value;
	}

	// Types commands as a user of the host would, and returns what they printed.
	public static List<string> Type(params string[] lines)
	{
		int from = Log.Count;
		foreach (string line in lines)
			Commands.Run(line);
		return Log.Skip(from).ToList();
	}

	public static GameObject Find(string name)
	{
		return EngineHost.AllObjects().FirstOrDefault(o => o.name == name);
	}
}
