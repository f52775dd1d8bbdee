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
		/// <summary>
		/// Each test instance gets its own folder, so no save reaches another test. Dispose deletes
		/// the folder.
		/// </summary>
		protected readonly string m_SaveFolder = Path.Combine(Path.GetTempPath(), "hospital-tests-" + Guid.NewGuid().ToString("N"));
		StringWriter m_Output;

		// Starts the game (again, on the same save folder) and returns what the commands print.
		protected string Boot(string commands = "")
		{
			m_Output = new StringWriter();
			// Game is static and holds one game per process, which is why the assembly runs its
			// tests one at a time.
			Game.Boot(m_Output, m_SaveFolder);
			Run(commands);
			return m_Output.ToString();
		}

		protected string Run(string commands)
		{
			// The writer's length before these commands marks where their output starts, so
			// nothing printed earlier is returned.
			int start = m_Output.GetStringBuilder().Length;
			// An empty string still runs as one empty command.
			foreach (string line in commands.Split('\n'))
				Game.Do(line);
			return m_Output.ToString().Substring(start);
		}

		// Splash, intro flight, main menu, play: the HUD with the movement tutorial, which OK closes.
		protected string Start()
		{
			return Boot("wait 1\ntap 512 384\nwait 8\nclick Btn_Start\nwait 3");
		}

		// A game saved with that many healed patients and every tutorial already seen (or none), as after playing:
		// the next Boot or Start on this save folder goes on from there.
		protected void Saved(int healed, bool tutorialsSeen = true)
		{
			Boot();
			ProgressionManager progress = ProgressionManager.Instance;
			progress.PatientSave = healed;
			progress.TutoMovement = progress.TutoElevator = progress.TutoTreatment = tutorialsSeen;
			progress.TutoOpenDoor = progress.TutoUpgrade = progress.TutoNurse = tutorialsSeen;
			// Quitting ends this boot. The values set above are what the next Boot on this folder
			// starts from.
			Run("quit");
		}

		// Where the start shows the named object: "X Y", in screen pixels.
		protected string At(string name)
		{
			string shown = Run("where " + name).Trim();
			Assert.StartsWith(name + " at ", shown);
			// The + 4 skips " at ": "Doctor at 512 300" gives "512 300".
			return shown.Substring(name.Length + 4);
		}

		// The finger presses the named object, slides by dx,dy and lets go.
		protected string Drag(string name, int dx, int dy)
		{
			string[] at = At(name).Split(' ');
			return Run("press " + name + "\nmove " + (int.Parse(at[0]) + dx) + " " + (int.Parse(at[1]) + dy) + "\nup");
		}

		// The doctor dragged onto the named object and let go there, then the seconds he has to walk.
		protected string Route(string target, int seconds = 4)
		{
			return Run("press Doctor\nmove " + At(target) + "\nup\nwait " + seconds);
		}

		// The patient at that furniture healed: the doctor routed there taps his bubble and starts the minigame
		// presented, which is then won (ended as the minigame's own code ends a won game).
		protected string Heal(string furniture)
		{
			string shown = Route(furniture) + Run("click NeedBubble/Popup\nwait 2\nclick Btn_Start\nwait 1");
			// Ending the game this way works for whichever minigame was presented, without playing
			// its gestures.
			UnityEngine.Object.FindObjectOfType<MinigameBasePopup>().EndMinigame();
			return shown + Run("wait 1");
		}

		public void Dispose()
		{
			if (Directory.Exists(m_SaveFolder))
				Directory.Delete(m_SaveFolder, true);
		}
	}
}
