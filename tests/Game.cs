using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the host, as a new process would be: the engine, the game's statics and the save folder.
public static class Game
{
	public static List<string> Log = new List<string>();

	public static void Start(string saveFolder = null)
	{
		GameCenter_RTM.Instance.Disconnect();
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveFolder ?? Directory.CreateTempSubdirectory("save").FullName);
		Environment.SetEnvironmentVariable("GAME_SEED", "1");
		ResetStatics(typeof(EngineHost).Assembly);
		ResetStatics(typeof(SceneControl).Assembly);
		Log = new List<string>();
		EngineHost.Output = Log.Add;
		Scenes.RegisterAll();
		EngineHost.Boot();
	}

	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			// Invoking a type initializer that has run already does nothing; a call from a dynamic method runs it again.
			if (type.TypeInitializer != null)
			{
				DynamicMethod rerun = new DynamicMethod("cctor", null, System.Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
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

	// The scenes loaded now, in load order, as the log tells them: a plain load replaces them all, an additive one joins them.
	public static string[] LoadedScenes()
	{
		List<string> scenes = new List<string>();
		foreach (string line in Log)
		{
			if (line.StartsWith("[scene] unload "))
				scenes.Remove(line.Substring("[scene] unload ".Length));
			else if (line.StartsWith("[scene] load ") && line.EndsWith(" (additive)"))
				scenes.Add(line["[scene] load ".Length..^" (additive)".Length]);
			else if (line.StartsWith("[scene] load "))
			{
				scenes.Clear();
				scenes.Add(line.Substring("[scene] load ".Length));
			}
		}
		return scenes.ToArray();
	}

	public static GameObject Find(string name)
	{
		return EngineHost.AllObjects().FirstOrDefault(o => o.name == name);
	}
}
