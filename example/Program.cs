using System;

public static class Program
{
	/// <summary>
	/// Starts the splash scene (or the scene named on the command line, such as readprefs), then takes one
	/// command a line from standard input and prints the screen after each.
	/// </summary>
	public static void Main(string[] args)
	{
		var session = new Session(args.Length > 0 ? args[0] : "splash");
		Console.Write(session.Run(args.Length > 0 ? "" : "wait 4"));
		string line;
		while (args.Length == 0 && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(session.Run(line));
		}
	}
}
