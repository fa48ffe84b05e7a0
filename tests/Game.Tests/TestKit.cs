/*
 * xUnit helpers that give each test an isolated engine. Start deletes the previous test's prefs
 * file, makes a unique path, and resets static state (Random seed, GBNHZinit.isLoaded, input
 * axes). It then registers scenes and optionally loads one.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Fresh engine per test: new PlayerPrefs file, seeded Random, the host's scenes, one scene loaded.
	public static class TestKit
	{
		public static string PrefsPath { get; private set; }

		public static void Start(string scene = "Menu")
		{
			if (PrefsPath != null)
				File.Delete(PrefsPath);
			PrefsPath = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N") + ".prefs");
			EngineHost.Reset(PrefsPath);
			UnityEngine.Random.InitState(1);
			GBNHZinit.isLoaded = false;
			CrossPlatformInputManager.SetAxis("Horizontal", 0);
			CrossPlatformInputManager.SetAxis("Vertical", 0);
			Host.Scenes.Register();
			if (scene != null)
				Load(scene);
		}

		public static void Load(string scene)
		{
			EngineHost.LoadScene(scene);
			// One Step runs the new scene's startup code before the test inspects it.
			EngineHost.Step();
		}

		public static string Do(string command)
		{
			return Host.Commands.Execute(command);
		}

		public static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			// This fails with the missing name instead of a later null reference.
			Assert.True(go != null, name + " not found");
			return go.GetComponent<T>();
		}
	}
}
