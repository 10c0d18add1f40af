using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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

	// A type initialiser runs once a process, so each static field gets back the value it had after it (an array as a copy).
	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.Namespace != "UnityEngine"))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					object first;
					if (!firstValues.TryGetValue(field, out first))
						firstValues[field] = first = field.GetValue(null);
					Array array = first as Array;
					field.SetValue(null, array != null ? array.Clone() : first);
				}
		}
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
