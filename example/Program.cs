using System;
using UnityEngine;

/// <summary>The start: loads the loader level, then runs the host commands read from standard input, one a line.</summary>
public static class Program
{
	public static void Main()
	{
		Engine.Output = Console.WriteLine;
		Host.Start(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string result = Host.Run(line);
			if (result.Length > 0) Console.WriteLine(result);
			if (line.Trim() == "quit") break;
		}
	}
}
