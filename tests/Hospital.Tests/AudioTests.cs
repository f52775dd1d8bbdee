/*
 * Plays audio events through AudioManager.Instance or the game's own flow, then reads the screen
 * state printed by Run with look to see which sound names are listed. Most tests begin with Boot;
 * the first one instead sets up with Saved(0), Start and Route to the Reception. Every check
 * follows a wait, since the sounds start, fade and end over game time.
 */
using System.Collections.Generic;
using RenneVan;
using UnityEngine;
using Xunit;

namespace Hospital.Tests
{
	// The audio banks and their events, played as the game plays them.
	public class AudioTests : Play
	{
		[Fact]
		public void TreatmentMusicFadesInAndOutAroundTheGameMusic()
		{
			Saved(0);
			Start();
			Run("wait 5");
			Route("Reception");
			// Two seconds after the Reception's bubble is clicked, the minigame music is listed.
			Assert.Contains("mu_pl_minigame", Run("click NeedBubble/Popup\nwait 2\nlook"));
			// Half a second after closing, both the game intro and the minigame music are listed,
			// so the two overlap while one fades out and the other fades in.
			string ending = Run("click Btn_Close\nwait 0.5\nlook");
			Assert.Contains("mu_pl_game_intro", ending);
			Assert.Contains("mu_pl_minigame", ending);
			// Two seconds later only the game loop part is left and the minigame music is gone.
			string after = Run("wait 2\nlook");
			Assert.Contains("mu_pl_game_loop", after);
			Assert.DoesNotContain("mu_pl_minigame", after);
		}

		[Fact]
		public void BanksFromAResourceAndABundlePlayToo()
		{
			Boot("wait 0.5");
			AudioManager.Instance.Play(AudioID_Global.ui_pl_clic);
			AudioManager.Instance.Play(AudioID_Global.mg12_pl_green);
			string shown = Run("wait 0.1\nlook");
			Assert.Contains("ui_pl_clic", shown);
			Assert.Contains("mg12_pl_green", shown);
			AudioManager.Instance.Play(AudioID_Global.mu_pl_minigame);
			// IsPlaying and IsLooping take the event name as a string; mg01_pl_bandage was never
			// played, so it must read false.
			Assert.True(AudioManager.Instance.IsPlaying("mu_pl_minigame"));
			Assert.True(AudioManager.Instance.IsLooping("mu_pl_minigame"));
			Assert.False(AudioManager.Instance.IsPlaying("mg01_pl_bandage"));
		}

		[Fact]
		public void IncrementalEventClimbsWithEachPlayAndFallsBackAfterAPause()
		{
			Boot("wait 0.1");
			AudioManager.Instance.Play(AudioID_Global.mg01_pl_swipe);
			Run("wait 0.1");
			AudioManager.Instance.Play(AudioID_Global.mg01_pl_swipe);
			// Two plays 0.1 s apart give parts 01 and then 02, and both are still listed together.
			Assert.Contains("mg01_pl_swipe01, mg01_pl_swipe02", Run("wait 0.1\nlook"));
			Run("wait 3");
			AudioManager.Instance.Play(AudioID_Global.mg01_pl_swipe);
			// After a 3 s pause the count starts over, and the newline after swipe01 checks that
			// it is the only sound on that line.
			Assert.Contains("sounds mg01_pl_swipe01\n", Run("wait 0.1\nlook"));
		}

		[Fact]
		public void IncrementalEventPlaysWhereItIsAsked()
		{
			Boot("wait 0.1");
			Transform doctor = GameObject.Find("Doctor").transform;
			AudioManager.Instance.Play(AudioID_Global.mg01_pl_swipe, doctor);
			Run("wait 0.1");
			// Assert.Equal uses Equals, which in Vector3 compares each component exactly, not with
			// the tolerance of ==.
			Assert.Equal(doctor.position, GameObject.Find("mg01_pl_swipe01").transform.position);
		}

		// A random event tells once that it has ended, whichever way it picks (shuffle, no repeat).
		[Theory]
		[InlineData(AudioID_Global.ch_pl_footsteps)]
		[InlineData(AudioID_Global.ch_female_happy)]
		public void RandomEventEndsOnce(AudioID_Global id)
		{
			Boot("wait 0.1");
			int ended = 0;
			// The event is found by its enum name, and each ending it reports adds to the count,
			// so a second report fails the check for 1.
			GameObject.Find(id.ToString()).GetComponent<AudioEventBase>().m_AudioEnded += e => ended++;
			AudioManager.Instance.Play(id);
			Run("wait 1.5");
			Assert.Equal(1, ended);
		}

		// Paused while it speaks, then played again: the prompt finishes what it was saying and says nothing more.
		[Fact]
		public void PromptPausedWhileSpeakingResumesWithoutSpeakingAgain()
		{
			Boot("wait 0.1");
			AudioManager.Instance.Play(AudioID_Global.ch_pl_prompt);
			Run("wait 0.7");
			AudioManager.Instance.Pause(AudioID_Global.ch_pl_prompt);
			AudioManager.Instance.Play(AudioID_Global.ch_pl_prompt);
			// Paused at 0.7 s and played again: over the next 0.65 s no new prompt voice line may
			// be listed.
			Assert.DoesNotContain("cv_female_prompt0", Run("wait 0.65\nlook"));
		}

		[Fact]
		public void PausedBankGoesOnWhereItWas()
		{
			Boot("wait 0.1");
			AudioManager.Instance.Play(AudioID_Global.mu_pl_game);
			Assert.Contains("mu_pl_game_loop", Run("wait 3\nlook"));
			AudioManager.Instance.PauseBank(AudioBankID.Audio_Music);
			// PauseBank silences the whole music bank, so no mu_pl_game part is listed.
			Assert.DoesNotContain("mu_pl_game", Run("wait 0.1\nlook"));
			AudioManager.Instance.Play(AudioID_Global.mu_pl_game);
			string shown = Run("wait 0.1\nlook");
			Assert.Contains("mu_pl_game_loop", shown);
			// Playing again resumes at the loop part instead of restarting from the intro.
			Assert.DoesNotContain("mu_pl_game_intro", shown);
		}

		[Fact]
		public void OffsetEventStartsEachPartAtItsTime()
		{
			Boot("wait 0.1");
			AudioManager.Instance.Play(AudioID_Global.mi_pl_heli);
			string start = Run("wait 0.1\nlook");
			Assert.Contains("mi_pl_heli_in", start);
			Assert.DoesNotContain("mi_pl_heli_idle", start);
			// The idle part is not listed at 0.1 s but is listed by 1.1 s.
			Assert.Contains("mi_pl_heli_idle", Run("wait 1\nlook"));
		}

		[Fact]
		public void ClicksVaryInPitchAndThePromptSpeaksAfterItsRandomDelay()
		{
			Boot("wait 0.1");
			List<float> pitches = new List<float>();
			for (int i = 0; i < 3; i++)
			{
				AudioManager.Instance.Play(AudioID_Global.ui_pl_clic);
				Run("wait 0.3");
				pitches.Add(GameObject.Find("ui_pl_clic").GetComponent<AudioSource>().pitch);
			}
			Assert.All(pitches, p => Assert.InRange(p, 0.9f, 1.1f));
			// Each pitch is read from the click's AudioSource 0.3 s after its play; all three fall
			// in 0.9..1.1 and the first two differ.
			Assert.NotEqual(pitches[0], pitches[1]);
			AudioManager.Instance.Play(AudioID_Global.ch_pl_prompt);
			Assert.DoesNotContain("cv_female_prompt0", Run("wait 0.1\nlook"));
			// The prompt voice is not listed at 0.1 s but is listed by 0.6 s.
			Assert.Contains("cv_female_prompt0", Run("wait 0.5\nlook"));
		}
	}
}
