using System;

namespace HospitalStart
{
	// Plays the hospital from the commands read on standard input (typed, or a file piped in).
	public static class Program
	{
		public static void Main()
		{
			Game.Boot(Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Game.Do(line);
				if (line.Trim() == "quit")
					break;
			}
		}
	}
}
