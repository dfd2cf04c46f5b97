using System;

/// <summary>
/// The start: reads console commands, one a line, and runs them on the scene (see README).
/// `dotnet run --project Example -- menu` loads the menu at once.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		if (args.Length > 0)
			Host.Run ("load " + args [0]);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Host.Run (line);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}
	}
}
