using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts a front-end in the host on a fresh engine, prefs file and Messenger tables (GuiRoot never removes its listeners).
static class HostPlay
{
	public static Host Start(string list)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), list + "-tests.prefs"));
		PlayerPrefs.DeleteAll();
		foreach (Type t in new[] { typeof(Messenger<Controller>), typeof(Messenger<Hold>), typeof(Messenger<string>) })
			((System.Collections.IDictionary)t.GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		return new Host(list);
	}
}
