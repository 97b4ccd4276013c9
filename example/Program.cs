using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the game scene, shows the screen, then runs typed commands until quit or the
/// end of the input. The activity stand-in prints each call it gets through Host.Log (the console).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
		string dataPath = string.IsNullOrEmpty(localData) ? Path.GetFullPath("save") : Path.Combine(localData, "racing-example");
		Directory.CreateDirectory(dataPath);
		Console.WriteLine("saved data: " + dataPath);
		Scenes.start(dataPath);
		Console.WriteLine(Commands.screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Commands.run(line);
			if (output == null) break;
			if (output.Length > 0) Console.WriteLine(output);
			if (Host.QuitRequested) break;
		}
	}
}
