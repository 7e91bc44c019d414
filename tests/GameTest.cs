using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from fresh levels and a fresh PlayerPrefs folder, at the loader level.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Printed = new List<string>();
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.DataFolder = folder;
		Engine.Output = Printed.Add;
		GooglePlayDownloader.resetPath();
		Host.Start(0);
	}

	/// <summary>Runs host commands, one a line, as a player types them; returns what they printed.</summary>
	protected string Run(params string[] lines)
	{
		var outText = new List<string>();
		foreach (var line in lines) outText.Add(Host.Run(line));
		return string.Join("\n", outText);
	}

	protected static T Get<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }

	protected static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

	protected static bool Active(string path) { return Host.Find(path).activeInHierarchy; }

	/// <summary>Starts (or restarts, on the same data folder) at the loader with the main expansion file in place, as a finished download leaves it.</summary>
	protected static void StartWithMainObb()
	{
		string dir = GooglePlayDownloader.GetExpansionFilePath();
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(GooglePlayDownloader.GetMainOBBPath_ifNoExist(dir), new byte[] { 1 });
		GooglePlayDownloader.resetPath();
		Host.Start(0);
	}

	public void Dispose()
	{
		Engine.Output = Console.WriteLine;
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}
}
