using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static HospitalStart.Kit;

namespace HospitalStart
{
	// What the prefabs of six minigames held: sorting files, drawing blood, washing hands, removing a cast, finding broken
	// bones, preparing the scanner; built and laid out as MinigamesA.cs says.
	public static partial class MinigameViews
	{
		static void RegisterB()
		{
			SortingFiles();
			DrawingBlood();
			WashHand();
			RemoveCast();
			FindBrokenBones();
			PrepScanner();
		}

		// Five files to drop, each on the folder its icon shows, before the clock runs out.
		static void SortingFiles()
		{
			Transform[] p;
			mgSortingFilesPopup w = Minigame<mgSortingFilesPopup>(1, out p);
			Transform page = p[0];
			w.mClock = Img("Clock", page, -400f, 280f, 120f, 120f).rectTransform;
			w.mTimer = Label("Timer", w.mClock, 0f, 0f, 100f, 60f);
			for (int i = 1; i <= 3; i++)
			{
				RectTransform folder = UI("Folder" + i, page, -300f + 300f * (i - 1), -210f, 220f, 170f);
				Set(w, "mFolder_" + i, folder);
				Set(w, "mFolder" + i + "_Close", Art("Folder" + i + "Closed", folder, 0f, 0f, 220f, 170f).gameObject);
				GameObject open = Art("Folder" + i + "Open", folder, 0f, 0f, 220f, 170f).gameObject;
				open.SetActive(false);
				Set(w, "mFolder" + i + "_Open", open);
				Art("Folder" + i + "Label", folder, 0f, 60f, 60f, 60f).sprite = MgArt("Folder" + i);
			}
			w.mDraggableList = new List<DraggableFile>();
			for (int i = 1; i <= 5; i++)
			{
				DraggableFile file = Add<DraggableFile>(UI("Slot" + i, page, -340f + 170f * (i - 1), 130f, 120f, 150f).gameObject);
				file._manager = w;
				file.mFile_img = Img("File" + i, file.transform, 0f, 0f, 120f, 150f);
				file.mFile = file.mFile_img.rectTransform;
				file.mFile_ico = Art("Icon", file.mFile, 0f, 20f, 60f, 60f);
				file.mIcone_1 = MgArt("Folder1");
				file.mIcone_2 = MgArt("Folder2");
				file.mIcone_3 = MgArt("Folder3");
				file.mFile_actif = MgArt("FileActive");
				file.mFile_inactif = MgArt("FileInactive");
				On(file.mFile.gameObject, EventTriggerType.PointerDown, file.StartDrag);
				On(file.mFile.gameObject, EventTriggerType.PointerUp, file.StopDrag);
				w.mDraggableList.Add(file);
			}
			Done(w);
		}

		// Drag the syringe down onto the arm (its needle stops at the vein), pull right to fill it; it turns over the
		// vial by itself; push down to empty it.
		static void DrawingBlood()
		{
			Transform[] p;
			mgDrawingBloodPopup w = Minigame<mgDrawingBloodPopup>(1, out p);
			Transform page = p[0];
			// the syringe is held between 40% and 50% of the screen's width, 15% and 70% of its height: the vein
			// lies in the corner of that box, so a drag down and right ends on it
			Art("Arm", page, -210f, -268.8f, 420f, 110f);
			w.m_ArmTargetPos = UI("Vein", page, 0f, -268.8f, 20f, 20f);
			w.m_BandAid = Art("BandAid", page, -40f, -268.8f, 80f, 40f).gameObject;
			w.m_EmptyingTargetPos = UI("VialTop", page, 250f, 60f, 20f, 20f);
			Art("Vial", page, 250f, -80f, 100f, 220f);
			w.m_FiolFiller = Art("VialBlood", page, 250f, -80f, 90f, 210f);
			w.m_FiolFiller.fillAmount = 0f;
			w.m_Syringe = Img("Syringe", page, -60f, 60f, 220f, 70f).rectTransform;
			w.m_SyringeFiller = Art("SyringeBlood", w.m_Syringe, 0f, 0f, 200f, 50f);
			w.m_SyringeFiller.fillAmount = 0.28f;
			w.m_PlungerTransform = Art("Plunger", w.m_Syringe, -120f, 0f, 60f, 40f).rectTransform;
			On(w.m_Syringe.gameObject, EventTriggerType.PointerDown, w.OnStartDrag_Stick);
			On(w.m_Syringe.gameObject, EventTriggerType.PointerUp, w.OnStopDrag_Stick);
			w.m_TutoHand01 = Hand("TutoHand01", page, 40f, -240f, out w.m_TutoHandAnimator01, "Swipe_Right");
			w.m_TutoHand02 = Hand("TutoHand02", page, 280f, 40f, out w.m_TutoHandAnimator02, "Swipe_Down");
			Done(w);
		}

		// Soap: press the soap, then rub (hold) the hands; rinse: slide the hands right under the tap, open it; dry:
		// slide them left under the dryer, hold its button. The hands stay on screen across the three pages.
		static void WashHand()
		{
			Transform[] p;
			mgWashHand w = Minigame<mgWashHand>(3, out p);
			Transform soap = p[0];
			Transform rinse = p[1];
			Transform dry = p[2];
			w.mFakeBtn_on = MgArt("ButtonOn", 90, 60);
			w.mFakeBtn_off = MgArt("ButtonOff", 90, 60);

			w.m_Soap = Btn("Soap", soap, -200f, 170f, 160f, 200f, w.onClickSoap).GetComponent<Image>();
			w.mFakeBtn_Soap = Art("SoapButton", w.m_Soap.transform, 0f, 120f, 90f, 60f);
			w.mFakeBtn_Soap.sprite = w.mFakeBtn_off;
			w.mFX_Foam = MgFx("SoapFoam", w.m_Soap.transform, 0f, -120f, "fxWashHands_ON");
			w.mFX_Foam.gameObject.SetActive(false);

			w.m_Faucet = Btn("Faucet", rinse, 200f, 170f, 200f, 160f, w.onClickFaucet).GetComponent<Image>();
			w.mFX_Rinse = MgFx("TapFlow", w.m_Faucet.transform, 0f, -100f, "fxWashHands_ON");
			w.mFX_Rinse_water = Art("TapWater", w.m_Faucet.transform, 0f, -160f, 40f, 120f).gameObject;
			w.mFX_Rinse_water.SetActive(false);

			w.m_Towel = Art("Dryer", dry, -200f, 190f, 200f, 140f);
			w.mFakeBtn_Towel = Img("DryerButton", dry, -200f, 80f, 90f, 60f);
			w.mFakeBtn_Towel.sprite = w.mFakeBtn_off;
			On(w.mFakeBtn_Towel.gameObject, EventTriggerType.PointerDown, w.onDownDryer);
			On(w.mFakeBtn_Towel.gameObject, EventTriggerType.PointerUp, w.onUpDryer);
			w.mFX_Dry_1 = MgFx("Air1", w.m_Towel.transform, -40f, -110f, "fxWashHands_ON", "FxWashHands_OFF");
			w.mFX_Dry_2 = MgFx("Air2", w.m_Towel.transform, 40f, -110f, "fxWashHands_ON", "FxWashHands_OFF");

			w.mHands = Img("Hands", w.transform, -200f, -120f, 260f, 200f).rectTransform;
			On(w.mHands.gameObject, EventTriggerType.PointerDown, w.StartDragHand);
			On(w.mHands.gameObject, EventTriggerType.PointerUp, w.StopDragHand);
			for (int i = 1; i <= 2; i++)
			{
				float x = i == 1 ? -60f : 60f;
				Set(w, "mHand_Foam_" + i, MgFx("Foam" + i, w.mHands, x, 0f, "fxWashHands_ON", "FxWashHands_OFF"));
				Set(w, "mHand_Water_" + i, MgFx("Drops" + i, w.mHands, x, 0f, "fxWashHands_ON", "FxWashHands_OFF"));
				Set(w, "mHand_Shine_" + i, MgFx("Shine" + i, w.mHands, x, 0f, "fxWashHands_Shine_ON"));
				foreach (string fx in new[] { "mHand_Foam_", "mHand_Water_", "mHand_Shine_" })
					Get<Animator>(w, fx + i).gameObject.SetActive(false);
			}
			// the bubbles and the drops on the hands fade through their material's "_MainColor"
			w.mBubbleFx = MgTint("Bubbles", w.mHands);
			w.mWaterFx = MgTint("Water", w.mHands);
			w.m_TutoHand = Hand("TutoHand", w.transform, -200f, -120f, out w.m_TutoHandAnimator, "Swipe_Left", "Swipe_Right", "Swipe_Scratch");
			Done(w);
		}

		// Turn the crank (the gear) anticlockwise to lift the leg; then cut the cast along its dots with the scissors.
		static void RemoveCast()
		{
			Transform[] p;
			mgRemoveCastPopup w = Minigame<mgRemoveCastPopup>(2, out p);
			Transform lift = p[0];
			w.m_RotationAnchor = UI("Hinge", lift, -200f, 60f, 20f, 20f);
			w.m_Legs1 = UI("Leg", lift, -200f, 60f, 20f, 20f);
			w.m_Legs1.localEulerAngles = new Vector3(0f, 0f, -80f);
			Art("LegCast", w.m_Legs1, 170f, 0f, 340f, 100f);
			w.m_Gear = Img("Gear", lift, -200f, 60f, 220f, 220f).rectTransform;
			w.m_Gear.localEulerAngles = new Vector3(0f, 0f, -80f);
			On(w.m_Gear.gameObject, EventTriggerType.PointerDown, w.OnStart_LiftLeg);
			On(w.m_Gear.gameObject, EventTriggerType.PointerUp, w.OnStop_LiftLeg);
			w.m_TutoHand = Hand("TutoHand", lift, -200f, -40f, out w.m_TutoHandAnimator, "Swipe_Right");

			Transform cut = p[1];
			Art("Cast", cut, 40f, 0f, 520f, 130f);
			w.m_CastDotPos = new RectTransform[5];
			for (int i = 0; i < 5; i++)
			{
				w.m_CastDotPos[i] = Art("Dot" + (i + 1), cut, -160f + 100f * i, i % 2 == 0 ? 10f : -10f, 24f, 24f).rectTransform;
				w.m_CastDotPos[i].localEulerAngles = new Vector3(0f, 0f, i % 2 == 0 ? -10f : 10f);
			}
			w.m_Scissor = Img("Scissors", cut, -300f, -220f, 120f, 90f).rectTransform;
			w.m_ScissorAnimator = Add<Animator>(w.m_Scissor.gameObject);
			w.m_ScissorAnimator.AddClip("ScissorsON", MgLoop("ScissorsON"));
			w.m_ScissorAnimator.AddClip("ScissorsOFF", Clip("ScissorsOFF", 0.2f));
			On(w.m_Scissor.gameObject, EventTriggerType.PointerDown, w.OnStartDrag_Scissor);
			On(w.m_Scissor.gameObject, EventTriggerType.PointerUp, w.OnStopDrag_Scissor);
			On(w.m_Scissor.gameObject, EventTriggerType.BeginDrag, w.OnBeginDrag);
			On(w.m_Scissor.gameObject, EventTriggerType.EndDrag, w.OnEndDrag);
			Done(w);
		}

		// Drag over the X-ray table: the scanner looks 75 px left of and above the finger; two bones are broken.
		static void FindBrokenBones()
		{
			Transform[] p;
			mgFindBrokenBones w = Minigame<mgFindBrokenBones>(1, out p);
			Transform page = p[0];
			Image table = Img("XRayTable", page, 0f, -20f, 760f, 600f);
			On(table.gameObject, EventTriggerType.Drag, w.OnDrag);
			On(table.gameObject, EventTriggerType.EndDrag, w.OnStopDrag);
			w.m_Body = Art("Body", table.transform, 0f, 0f, 300f, 560f).transform;
			string[] names = { "Skull", "ArmLeft", "ArmRight", "Ribs", "LegLeft", "LegRight" };
			Vector2[] at = { new Vector2(0f, 220f), new Vector2(-110f, 60f), new Vector2(110f, 60f), new Vector2(0f, 100f), new Vector2(-50f, -170f), new Vector2(50f, -170f) };
			w.m_Bones = new mgFindBrokenBones.Bone[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				mgFindBrokenBones.Bone bone = new mgFindBrokenBones.Bone();
				bone.m_Bone_Broke = Art(names[i] + "Broken", w.m_Body, at[i].x, at[i].y, 60f, 60f);
				bone.m_Bone_Fix = Art(names[i] + "Fixed", w.m_Body, at[i].x, at[i].y, 60f, 60f);
				w.m_Bones[i] = bone;
			}
			w.m_Scan = Art("Scanner", page, -250f, 150f, 150f, 150f).transform;
			MgLights(w, page, 380f, 200f);
			Done(w);
		}

		// Slide the table to the height that lights the first lamp; turn the dial (press it, circle around it) until the
		// second lamp lights; lift the finger with both lamps lit.
		static void PrepScanner()
		{
			Transform[] p;
			mgPrepScanner w = Minigame<mgPrepScanner>(1, out p);
			Transform page = p[0];
			w.m_SliderBackground = Art("SliderTrack", page, -250f, 0f, 80f, 460f);
			w.m_MinHeightTransform = UI("SliderMin", page, -250f, -200f, 10f, 10f);
			w.m_MaxHeightTransform = UI("SliderMax", page, -250f, 200f, 10f, 10f);
			GameObject slider = Img("Slider", page, -250f, -200f, 140f, 50f).gameObject;
			w.m_Slider = slider;
			On(slider, EventTriggerType.Drag, w.OnDrag, slider);
			On(slider, EventTriggerType.EndDrag, w.OnDragEnd);
			w.m_CogTransform = Img("Cog", page, 150f, 0f, 220f, 220f).transform;
			On(w.m_CogTransform.gameObject, EventTriggerType.PointerDown, w.OnPointerDown);
			On(w.m_CogTransform.gameObject, EventTriggerType.PointerUp, w.OnPointerUp);
			MgLights(w, page, 380f, 200f);
			Done(w);
		}

		// ---- more builders (the others are in MinigamesA.cs) ----

		static Sprite MgArt(string name, int w = 8, int h = 8)
		{
			Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		static AnimationClip MgLoop(string name)
		{
			AnimationClip clip = Clip(name, 1f);
			clip.wrapMode = WrapMode.Loop;
			return clip;
		}

		// An effect image whose animator plays a clip for each trigger the code sets.
		static Animator MgFx(string name, Transform parent, float x, float y, params string[] triggers)
		{
			Animator a = Add<Animator>(Art(name, parent, x, y, 100f, 100f).gameObject);
			foreach (string trigger in triggers)
				a.AddClip(trigger, MgLoop(trigger));
			return a;
		}

		static Renderer MgTint(string name, Transform parent)
		{
			MeshRenderer r = Add<MeshRenderer>(Obj(name, parent));
			r.sharedMaterial = new Material(Shader.Find("Particles/Alpha Blended"));
			r.sharedMaterial.SetColor("_MainColor", Color.white);
			return r;
		}

		// The two lamps, off and on.
		static void MgLights(MinigameBasePopup w, Transform page, float x, float y)
		{
			for (int i = 1; i <= 2; i++)
			{
				Set(w, "m_Light0" + i + "_off", Art("Light" + i + "Off", page, x, y - 90f * (i - 1), 60f, 60f).gameObject);
				GameObject on = Art("Light" + i + "On", page, x, y - 90f * (i - 1), 60f, 60f).gameObject;
				on.SetActive(false);
				Set(w, "m_Light0" + i + "_on", on);
			}
		}
	}
}
