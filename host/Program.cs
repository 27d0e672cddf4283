// The start: scene 0 (the logo), then scene 1 when the game loads it. Frames run continuously;
// commands typed on standard input, one a line, take effect between frames. End of input quits.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Session session = new Session(0);
		Console.WriteLine("[host] " + Session.Help);
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		while (!Application.isQuitting)
		{
			if (lines.TryTake(out string command))
			{
				Console.WriteLine("> " + command);
				string output = session.Execute(command);
				if (output == null) break;
				if (output != "") Console.WriteLine(output);
				continue;
			}
			if (lines.IsCompleted) break;
			session.Frame();
		}
		return 0;
	}
}
