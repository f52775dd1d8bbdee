/*
 * Runs a scripted session on the hospital scene and writes what happens to a text writer. Boot
 * must run first: it resets the player loop, builds the scene and takes the first snapshot. After
 * that, each command given to Do becomes input (finger, Escape key, scroll wheel or a pushed
 * window) and advances one or more 30 fps frames. After every frame, Frame compares the open
 * windows and the saved patient count with the previous frame and prints what changed. Look and
 * where print the current screen on request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DRAVATRO_Window;

namespace HospitalStart
{
	// The device: runs the player loop at 30 frames a second, is the touch screen and the back key, and tells what the
	// screen shows. Commands (one a line, '#' starts a comment): wait S, down X Y, move X Y, up, tap X Y, press NAME,
	// click NAME, back, wheel N, open WINDOW, where NAME, look, quit.
	public static class Game
	{
		/// <summary>
		/// One frame of simulated time; for example, "wait 2" runs RoundToInt(2 / (1/30)) = 60
		/// frames.
		/// </summary>
		const float FrameTime = 1f / 30f;
		/// <summary>
		/// Largest distance the finger moves in one frame; a 50 px move takes ceil(50 / 20) = 3
		/// frames.
		/// </summary>
		const float FingerStep = 20f;

		static TextWriter s_Out;
		static Vector3 s_Finger;
		static bool s_Pressed;
		/// <summary>
		/// The windows seen after the last frame, kept alongside their names at the same index, so
		/// a window that has gone is still reported under the name it had when last seen.
		/// </summary>
		static List<Window> s_Windows = new List<Window>();
		static List<string> s_WindowNames = new List<string>();
		/// <summary>
		/// The last PatientSave value seen; only a rise in it is printed.
		/// </summary>
		static int s_Healed;

		public static void Boot(TextWriter output, string dataPath = null)
		{
			s_Out = output;
			PlayerLoop.Reset();
			if (dataPath != null)
				Application.persistentDataPath = dataPath;
			// A fixed seed makes every run of the same script behave the same way.
			UnityEngine.Random.InitState(1);
			s_Windows.Clear();
			s_WindowNames.Clear();
			s_Finger = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			s_Pressed = false;
			Input.SetMouse(s_Finger, false);
			Input.SetKey(KeyCode.Escape, false);
			HospitalScene.RegisterPrefabs();
			SceneManager.Register(SceneID.ID.Hospital.ToString(), HospitalScene.Build);
			// The scene is built directly, and the count is read after that, so an already saved
			// patient total is not printed as a heal; the final Frame records the windows open at
			// start.
			HospitalScene.Build();
			s_Healed = ProgressionManager.Instance.PatientSave;
			Frame();
		}

		public static void Do(string line)
		{
			// Everything after the first '#' is dropped, so "tap 10 20 # go" runs as "tap 10 20".
			int comment = line.IndexOf('#');
			if (comment >= 0)
				line = line.Substring(0, comment);
			// A null separator splits on any whitespace; a blank or comment-only line does
			// nothing.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			// The words after the command, joined with single spaces; press, click, where and open
			// use this as a name.
			string rest = string.Join(" ", words, 1, words.Length - 1);
			Vector3 at;
			switch (words[0])
			{
				case "wait":
					// The seconds are rounded to whole frames, so "wait 0.01" runs no frame at
					// all.
					for (int i = Mathf.RoundToInt(Number(words[1]) / FrameTime); i > 0; i--)
						Frame();
					break;
				case "down":
					Finger(new Vector3(Number(words[1]), Number(words[2]), 0f), true);
					break;
				case "move":
					Move(new Vector3(Number(words[1]), Number(words[2]), 0f));
					break;
				case "up":
					Finger(s_Finger, false);
					break;
				case "tap":
					// A tap is a press and then a release at the same point, one frame each.
					Finger(new Vector3(Number(words[1]), Number(words[2]), 0f), true);
					Finger(s_Finger, false);
					break;
				case "press":
				case "click":
					// If the name is not found, Where has already printed that, and no input is
					// given.
					if (!Where(rest, out at))
						break;
					Finger(at, true);
					if (words[0] == "click")
						Finger(s_Finger, false);
					break;
				case "back":
					// Escape is held for exactly one frame and then released for one, so a handler
					// that checks for a key going down sees one press.
					Input.SetKey(KeyCode.Escape, true);
					Frame();
					Input.SetKey(KeyCode.Escape, false);
					Frame();
					break;
				case "wheel":
					Input.SetScrollWheel(Number(words[1]));
					Frame();
					break;
				case "open":
					WindowsManager.Instance.PushWindow((WindowID.ID)Enum.Parse(typeof(WindowID.ID), rest));
					Frame();
					break;
				case "where":
					if (Where(rest, out at))
						s_Out.WriteLine(rest + " at " + Pixel(at));
					break;
				case "look":
					Look();
					break;
				case "quit":
					PlayerLoop.Quit();
					break;
				default:
					s_Out.WriteLine("unknown command: " + line.Trim());
					break;
			}
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		// One frame, then what changed on the screen: windows opened or closed, patients healed.
		static void Frame()
		{
			PlayerLoop.Tick(FrameTime);

			List<Window> open = new List<Window>();
			List<string> names = new List<string>();
			if (Singleton<WindowsManager>.Exists())
			{
				// The manager's m_Windows list is copied, not kept, so later changes to it cannot
				// alter this snapshot. With no manager, the list stays empty and every window seen
				// before is reported closed.
				open.AddRange(Kit.Get<List<Window>>(WindowsManager.Instance, "m_Windows"));
				foreach (Window window in open)
					names.Add(window.name);
			}
			// Windows are matched by reference; closings print before openings.
			for (int i = 0; i < s_Windows.Count; i++)
			{
				if (!open.Contains(s_Windows[i]))
					s_Out.WriteLine("close " + s_WindowNames[i]);
			}
			for (int i = 0; i < open.Count; i++)
			{
				if (!s_Windows.Contains(open[i]))
					s_Out.WriteLine("open " + names[i]);
			}
			s_Windows = open;
			s_WindowNames = names;

			if (Singleton<ProgressionManager>.Exists())
			{
				int saved = ProgressionManager.Instance.PatientSave;
				// A drop in the count is recorded without output, so a later rise to the old value
				// prints again.
				if (saved > s_Healed)
					s_Out.WriteLine("healed " + saved);
				s_Healed = saved;
			}
		}

		static void Finger(Vector3 position, bool pressed)
		{
			// Every finger change costs one frame, so down and up are never seen in the same
			// frame.
			s_Finger = position;
			s_Pressed = pressed;
			Input.SetMouse(position, pressed);
			Frame();
		}

		// The finger slides there a few pixels a frame, so drags register along the way.
		static void Move(Vector3 to)
		{
			Vector3 from = s_Finger;
			// From (0,0) to (30,40): distance 50 gives 3 steps at 1/3, 2/3 and 1. A zero distance
			// still takes one step. The pressed state stays the same, so a move while lifted only
			// hovers.
			int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(from, to) / FingerStep));
			for (int i = 1; i <= steps; i++)
				Finger(Vector3.Lerp(from, to, (float)i / steps), s_Pressed);
		}

		// The screen position of the named object ("name", "name(Clone)" or "parent/name"): a UI element's own pixel
		// position (the topmost one), else a 3D object's collider centre seen through the gameplay camera, or through
		// the HUD camera (Camera.main) for one laid out in the canvas, as a minigame's bandage.
		static bool Where(string name, out Vector3 screen)
		{
			Transform found = null;
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				// A RectTransform match replaces any earlier match, but a non-UI match is kept
				// only if nothing was found before; among several UI matches, the last one
				// enumerated wins.
				if (Named(t, name) && (found == null || t is RectTransform))
					found = t;
			}
			screen = Vector3.zero;
			if (found == null)
			{
				s_Out.WriteLine("no " + name + " on the screen");
				return false;
			}
			screen = ScreenPosition(found);
			return true;
		}

		static bool Named(Transform t, string path)
		{
			string[] parts = path.Split('/');
			// The path is checked from its last part upward through the parents, so "a/b" matches
			// any b whose parent is a; ancestors above that are not checked.
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			{
				if (t == null || (t.name != parts[i] && t.name != parts[i] + "(Clone)"))
					return false;
			}
			return true;
		}

		static Vector3 ScreenPosition(Transform t)
		{
			if (t is RectTransform)
				return Camera.main.WorldToScreenPoint(t.position);
			BoxCollider box = t.GetComponent<BoxCollider>();
			// A 3D object inside the canvas goes through Camera.main, and any other through the
			// gameplay camera; a BoxCollider's centre is used when there is one.
			return (t.parent is RectTransform ? Camera.main : HospitalScene.GameCamera).WorldToScreenPoint(box != null ? t.TransformPoint(box.center) : t.position);
		}

		static string Pixel(Vector3 screen)
		{
			return Mathf.RoundToInt(screen.x) + " " + Mathf.RoundToInt(screen.y);
		}

		static string Place(Vector3 p)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
		}

		static string YesNo(bool b)
		{
			return b ? "yes" : "no";
		}

		// What the screen shows: the open windows top first, the hospital (characters, furniture, elevator, route),
		// the HUD's treatment progress and the sounds playing.
		static void Look()
		{
			// Walked in reverse, so the last window in the list, the top one, prints first. A
			// destroyed window compares equal to null and is skipped.
			for (int i = s_Windows.Count - 1; i >= 0; i--)
			{
				if (s_Windows[i] == null)
					continue;
				s_Out.WriteLine("window " + s_WindowNames[i] + (s_Windows[i].gameObject.activeInHierarchy ? "" : " (hidden)"));
				if (s_Windows[i].gameObject.activeInHierarchy)
					ShowUI(s_Windows[i].transform);
			}
			foreach (CharacterBehavior c in UnityEngine.Object.FindObjectsOfType<CharacterBehavior>())
				s_Out.WriteLine(c.mTypes.ToString().ToLower() + " " + c.name + " " + c.CurrentState + " floor " + c.CurrentFloor
					+ " at " + Place(c.transform.position) + " screen " + Pixel(ScreenPosition(c.transform)));
			foreach (FurnitureBehavior f in UnityEngine.Object.FindObjectsOfType<FurnitureBehavior>())
			{
				string door = f is Bathroom ? " door " + (((Bathroom)f).IsOpen ? "open" : "closed")
					: f is EmergencyVehicle ? " door " + (((EmergencyVehicle)f).IsOpen ? "open" : "closed") : "";
				s_Out.WriteLine("furniture " + f.name + " patient " + YesNo(f.HavePatient) + " bubble " + YesNo(f.oNeedBubble != null)
					+ " treatment " + YesNo(f.InTreatment) + door + " screen " + Pixel(ScreenPosition(f.transform)));
			}
			if (Singleton<ElevatorBehavior>.Exists())
			{
				ElevatorBehavior elevator = ElevatorBehavior.Instance;
				s_Out.WriteLine("elevator floor " + elevator.CurrentFloor + " y " + elevator.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture)
					+ " screen " + Pixel(ScreenPosition(elevator.transform)));
			}
			if (Singleton<PathRenderer>.Exists() && PathRenderer.Instance.m_Line.enabled)
			{
				LineRenderer line = PathRenderer.Instance.m_Line;
				// The route is reported walkable only when the line's material colour equals the
				// walkable colour exactly.
				bool walkable = line.material.GetColor("_Color") == PathRenderer.Instance.m_WalkableColor;
				s_Out.WriteLine("route " + line.positionCount + " points " + (walkable ? "walkable" : "unwalkable"));
			}
			if (HUDWindow.Instance != null)
				s_Out.WriteLine("progress " + HUDWindow.Instance.m_TreatmentLabel.text + " bar "
					+ HUDWindow.Instance.m_TreatmentBar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			List<string> sounds = new List<string>();
			foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			{
				if (source.isPlaying)
					sounds.Add(source.name + (source.mute ? " (muted)" : ""));
			}
			s_Out.WriteLine("sounds " + (sounds.Count > 0 ? string.Join(", ", sounds) : "none"));
		}

		// A window's texts, buttons (pressable or not) and images, with their pixel positions.
		static void ShowUI(Transform t)
		{
			// An inactive object and all its children are skipped.
			if (!t.gameObject.activeInHierarchy)
				return;
			Text text = t.GetComponent<Text>();
			Selectable button = t.GetComponent<Selectable>();
			Image image = t.GetComponent<Image>();
			if (text != null && text.enabled && text.text != "")
				s_Out.WriteLine("  text " + t.name + " \"" + text.text.Replace("\n", "\\n") + "\"");
			// An object with a Selectable is listed only as a button, so its own Image is not
			// printed a second time.
			if (button != null)
				s_Out.WriteLine("  button " + t.name + " " + Pixel(Camera.main.WorldToScreenPoint(t.position)) + (button.interactable && button.enabled ? "" : " (not pressable)"));
			else if (image != null && image.enabled)
				s_Out.WriteLine("  image " + t.name + " " + Pixel(Camera.main.WorldToScreenPoint(t.position)) + (image.sprite != null ? " " + image.sprite.name : "")
					+ (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
			for (int i = 0; i < t.childCount; i++)
				ShowUI(t.GetChild(i));
		}
	}
}
