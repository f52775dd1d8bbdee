using System;
using System.IO;
using HospitalStart;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hospital.Tests
{
	// Plays the start from typed commands, as a player would, with its own save folder.
	public abstract class Play : IDisposable
	{
		protected readonly string m_SaveFolder = Path.Combine(Path.GetTempPath(), "hospital-tests-" + Guid.NewGuid().ToString("N"));
		StringWriter m_Output;

		// Starts the game (again, on the same save folder) and returns what the commands print.
		protected string Boot(string commands = "")
		{
			m_Output = new StringWriter();
			Game.Boot(m_Output, m_SaveFolder);
			Run(commands);
			return m_Output.ToString();
		}

		protected string Run(string commands)
		{
			int start = m_Output.GetStringBuilder().Length;
			foreach (string line in commands.Split('\n'))
				Game.Do(line);
			return m_Output.ToString().Substring(start);
		}

		// Splash, intro flight, main menu, play: the HUD with the movement tutorial, which OK closes.
		protected string Start()
		{
			return Boot("wait 1\ntap 512 384\nwait 8\nclick Btn_Start\nwait 3");
		}

		public void Dispose()
		{
			if (Directory.Exists(m_SaveFolder))
				Directory.Delete(m_SaveFolder, true);
		}
	}
}
