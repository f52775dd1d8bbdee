using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static HospitalStart.Kit;

namespace HospitalStart
{
	// What the minigame prefabs held. A minigame's root sits at the screen centre (512,384), so positions here are
	// pixels from the centre; the screen pixel is (512 + x, 384 + y). Each minigame: a full-screen background, its
	// pages, a close button (top right), and the "complete" medal drawn over everything (it keeps the taps off the
	// finished page while it shows).
	public static partial class MinigameViews
	{
		public static void RegisterAll()
		{
			RegisterA();
			RegisterB();
		}

		static void RegisterA()
		{
			Bandages();
			Serum();
			Checkup();
			HeartBeat();
			Measurement();
			ConnectBones();
		}

		// The root, full screen and built inactive (its background keeps the taps off the hospital below), and its pages.
		static T Minigame<T>(int pages, out Transform[] page) where T : MinigameBasePopup
		{
			RectTransform rt = UI(typeof(T).Name, null, 512f, 384f, 1024f, 768f);
			rt.gameObject.SetActive(false);
			Img("Background", rt, 0f, 0f, 1024f, 768f);
			T w = rt.gameObject.AddComponent<T>();
			page = new Transform[pages];
			w.mPageList = new GameObject[pages];
			for (int i = 0; i < pages; i++)
			{
				page[i] = UI("Page" + i, rt, 0f, 0f, 1024f, 768f);
				w.mPageList[i] = page[i].gameObject;
			}
			Btn("Btn_Close", rt, 462f, 334f, 80f, 80f, w.CloseMinigame);
			return w;
		}

		// The medal, then the prefab "Windows/<class name>".
		static void Done(MinigameBasePopup w)
		{
			w.m_Complete = Img("Complete", w.transform, 0f, 0f, 1024f, 768f).gameObject;
			w.m_Complete.SetActive(false);
			Prefab("Windows/" + w.name, w.gameObject);
		}

		// A picture that takes no taps.
		static Image Art(string name, Transform parent, float x, float y, float w, float h)
		{
			Image img = Img(name, parent, x, y, w, h);
			img.raycastTarget = false;
			return img;
		}

		// Something the finger grabs: pressing calls 'down', lifting the finger calls 'up'.
		static RectTransform Grab(string name, Transform parent, float x, float y, float w, float h, UnityAction down, UnityAction up)
		{
			Image img = Img(name, parent, x, y, w, h);
			On(img.gameObject, EventTriggerType.PointerDown, down);
			On(img.gameObject, EventTriggerType.PointerUp, up);
			return img.rectTransform;
		}

		static Animator Anim(GameObject go, string trigger, float length)
		{
			Animator a = go.AddComponent<Animator>();
			a.AddClip(trigger, Clip(trigger, length));
			return a;
		}

		// A tutorial hand shown by the minigame after a while (hidden until then), swiping the way the finger should go.
		static GameObject Hand(string name, Transform parent, float x, float y, out Animator animator, params string[] swipes)
		{
			animator = MgFx(name, parent, x, y, swipes);
			animator.gameObject.SetActive(false);
			return animator.gameObject;
		}

		static Texture2D Pixels(int w, int h, Color c)
		{
			Texture2D t = new Texture2D(w, h);
			Color[] p = new Color[w * h];
			for (int i = 0; i < p.Length; i++)
				p[i] = c;
			t.SetPixels(p);
			return t;
		}

		// Rub the bandage on: the finger over the bandage (a 480x240 collider hit through Camera.main) uncovers its
		// 24x12 texture, a texel per 20 px, with an 8x8 brush. Two strokes across (at y 334 and 434) cover it.
		static void Bandages()
		{
			Transform[] p;
			mgBandages w = Minigame<mgBandages>(1, out p);
			Art("Arm", p[0], 0f, 0f, 800f, 300f);
			Art("Wound", p[0], 0f, 0f, 480f, 240f);
			GameObject bandage = Obj("Bandage", p[0]);
			w.m_Bandage = bandage.transform;
			w.m_Collider = Box(bandage, new Vector3(480f, 240f, 10f), 5);
			w.m_LayerMask = 1 << 5;
			w.m_Sprite = bandage.AddComponent<SpriteRenderer>();
			w.m_Sprite.sprite = Sprite.Create(Pixels(24, 12, Color.white), new Rect(0f, 0f, 24f, 12f), new Vector2(0.5f, 0.5f));
			w.m_BandageFake = Art("BandageFake", p[0], 0f, 0f, 480f, 240f).gameObject;
			// a round brush: black where it rubs, its corners white
			Texture2D brush = Pixels(8, 8, Color.black);
			foreach (int c in new[] { 0, 7 })
			{
				brush.SetPixel(c, 0, Color.white);
				brush.SetPixel(c, 7, Color.white);
			}
			w.m_ScratchMask = brush;
			Done(w);
		}

		// Plug each tube into the socket of its colour: drag Plug_<colour> onto Socket_<colour> (within half a unit, 38 px).
		static void Serum()
		{
			Transform[] p;
			mgSerum w = Minigame<mgSerum>(1, out p);
			Art("SerumBag", p[0], 0f, 256f, 360f, 160f);
			Art("Arm", p[0], 0f, -320f, 700f, 100f);
			Connector.Type[] types = { Connector.Type.Red, Connector.Type.Green, Connector.Type.Yellow };
			float[] plugX = { 0f, 120f, -120f };
			w.m_Lines = new mgSerum.Line[3];
			Connector[][] sockets = new Connector[3][];
			for (int i = 0; i < 3; i++)
			{
				Connector socket = Img("Socket_" + types[i], p[0], -120f + 120f * i, 176f, 60f, 60f).gameObject.AddComponent<Connector>();
				socket.m_Type = types[i];
				socket.m_Serum = w;
				socket.m_IsReceiver = true;
				sockets[i] = new[] { socket };
			}
			for (int i = 0; i < 3; i++)
			{
				Connector plug = Img("Plug_" + types[i], p[0], plugX[i], -184f, 60f, 60f).gameObject.AddComponent<Connector>();
				plug.m_Type = types[i];
				plug.m_Serum = w;
				mgSerum.Line line = new mgSerum.Line();
				line.m_P1 = Obj("TubeEnd_" + types[i], p[0], new Vector3(plugX[i], -294f, 0f)).transform;
				line.m_P2 = plug.transform;
				line.m_LineRenderer = Obj("Tube_" + types[i], p[0]).AddComponent<LineRenderer>();
				w.m_Lines[i] = line;
			}
			w.m_RedTubeReceivers = sockets[0];
			w.m_GreenTubeReceivers = sockets[1];
			w.m_YellowTubeReceivers = sockets[2];
			Done(w);
		}

		// 1: drag the Stick left past x 256, then right past x 768. 2: tap the Pump 11 times quickly (it leaks).
		// 3: drag the Thermo so its centre sits on the Mouth (within half a unit, 38 px) and hold it there 2 seconds.
		static void Checkup()
		{
			Transform[] p;
			mgRoutineCheckupPopup w = Minigame<mgRoutineCheckupPopup>(3, out p);
			Art("Face", p[0], 0f, 80f, 400f, 400f);
			w.m_Eye1 = Art("Eye1", p[0], -70f, 136f, 50f, 50f).rectTransform;
			w.m_Eye2 = Art("Eye2", p[0], 70f, 136f, 50f, 50f).rectTransform;
			w.m_StickTarget = Art("StickTarget", p[0], 0f, -84f, 60f, 60f).rectTransform;
			w.m_Stick = Grab("Stick", p[0], 0f, -84f, 300f, 40f, w.OnStartDrag_Stick, w.OnStopDrag_Stick);

			Image gauge = Art("Gauge", p[1], -112f, 66f, 250f, 250f);
			w.mProgressionFiller = Art("Needle", gauge.transform, 0f, 0f, 10f, 100f).rectTransform;
			Button pump = Btn("Pump", p[1], 188f, -134f, 160f, 160f, w.OnClick_Pump);
			w.mPump = (RectTransform)pump.transform;
			w.mPumpAnim = Anim(pump.gameObject, "CheckupPump", 0.3f);

			Art("Face", p[2], 0f, 80f, 400f, 400f);
			w.m_MouthPos = Art("Mouth", p[2], 0f, 16f, 80f, 40f).rectTransform;
			w.m_Thermo = Grab("Thermo", p[2], 268f, -184f, 160f, 40f, w.OnStartDrag_Thermo, w.OnStopDrag_Thermo);
			w.m_ThermoFiller = Art("ThermoFiller", w.m_Thermo, 0f, 0f, 140f, 20f);
			Done(w);
		}

		// Hearts scroll along the monitor; tap the Monitor while a heart is inside the Target (x 40..310 from the
		// centre, screen 552..822), four times in a row.
		static void HeartBeat()
		{
			Transform[] p;
			mgHeartBeatPopup w = Minigame<mgHeartBeatPopup>(1, out p);
			Btn("Monitor", p[0], 0f, 60f, 1024f, 300f, w.OnClick_Heart);
			Transform track = UI("Track", p[0], 0f, 60f, 1350f, 100f);
			Art("Target", track, 175f, 0f, 270f, 120f);
			w.m_Heart_1 = Art("Heart1", track, 0f, 0f, 80f, 80f).rectTransform;
			w.m_Heart_2 = Art("Heart2", track, 0f, 0f, 80f, 80f).rectTransform;
			GameObject[] lights = new GameObject[8];
			for (int i = 0; i < 4; i++)
			{
				lights[2 * i] = Art("Light" + (i + 1) + "_off", p[0], -225f + 150f * i, -200f, 60f, 60f).gameObject;
				lights[2 * i + 1] = Art("Light" + (i + 1) + "_on", p[0], -225f + 150f * i, -200f, 60f, 60f).gameObject;
			}
			w.m_Light01_off = lights[0];
			w.m_Light01_on = lights[1];
			w.m_Light02_off = lights[2];
			w.m_Light02_on = lights[3];
			w.m_Light03_off = lights[4];
			w.m_Light03_on = lights[5];
			w.m_Light04_off = lights[6];
			w.m_Light04_on = lights[7];
			Done(w);
		}

		// 1: the kid stands on the scale's floor (screen y 120); drag the Marker up to the kid's Head and let go.
		// 2: balance the kid's weight: drag Slider_2 to a Tens mark and Slider_1 to a Units mark (within 1 kg);
		// the beam and the needle (its Tip) lean toward the heavier side.
		static void Measurement()
		{
			Transform[] p;
			mgMesurementPopup w = Minigame<mgMesurementPopup>(2, out p);
			Transform scale = UI("Scale", p[0], 0f, -264f, 400f, 10f);
			Art("Floor", scale, 0f, 0f, 400f, 10f);
			Image kid = Art("Kid", scale, -100f, 150f, 200f, 300f);
			kid.gameObject.AddComponent<FeetPivot>();
			Art("Head", kid.transform, 0f, 150f, 40f, 10f);
			w.m_Kid = kid.rectTransform;
			w.m_Filler = Art("Gauge", p[0], 250f, 2f, 40f, 580f);
			w.m_Marker = Grab("Marker", scale, 100f, 100f, 200f, 30f, w.StartSlideMarker, w.StopSlideMarker);
			w.m_TutoHand01 = Hand("TutoHand01", scale, 100f, 150f, out w.m_TutoHandAnimator01, "Swipe_Up");

			w.m_Ruler = Art("Ruler", p[1], 0f, 220f, 700f, 24f).rectTransform;
			w.m_BalanceMarker = Art("Needle", p[1], 0f, 100f, 12f, 120f).rectTransform;
			Art("Tip", w.m_BalanceMarker, 0f, 60f, 12f, 12f);
			string[] rows = { "Tens", "Units" };
			for (int r = 0; r < 2; r++)
			{
				float y = r == 0 ? -60f : -200f;
				Art("Rail_" + rows[r], p[1], 0f, y, 800f, 16f);
				Label(rows[r] + "Label", p[1], -460f, y, 80f, 40f, rows[r] == "Tens" ? "x10" : "x1");
				for (int i = 0; i < 10; i++)
					Art(rows[r] + i, p[1], (0.14f + 0.08f * i) * 1024f - 512f, y - 40f, 20f, 20f);
			}
			w.m_Slider_2 = Grab("Slider_2", p[1], 0f, -60f, 60f, 60f, w.StartSlider_2, w.StopSlider_2);
			w.m_Slider_1 = Grab("Slider_1", p[1], 0f, -200f, 60f, 60f, w.StartSlider_1, w.StopSlider_1);
			w.m_TutoHand02 = Hand("TutoHand02", p[1], -300f, -200f, out w.m_TutoHandAnimator02, "Swipe_Right");
			Done(w);
		}

		// Two broken bone halves turn about their joints (Joint1 at screen 262,384, Joint2 at 762,384) toward the
		// finger while it holds them: turn Bone1 to point a little above horizontal (0..8 degrees) and Bone2 to point
		// back at it (180 + the same angle, within 5 degrees).
		static void ConnectBones()
		{
			Transform[] p;
			mgConnectBones w = Minigame<mgConnectBones>(1, out p);
			Art("XRay", p[0], 0f, 0f, 900f, 500f);
			w.m_Bone01 = Bone(p[0], 1, -250f, -15f, w.OnClickBone01, w.OnReleaseBone01);
			w.m_Bone02 = Bone(p[0], 2, 250f, 200f, w.OnClickBone02, w.OnReleaseBone02);
			Done(w);
		}

		static Transform Bone(Transform parent, int n, float x, float angle, UnityAction down, UnityAction up)
		{
			RectTransform joint = UI("Joint" + n, parent, x, 0f, 0f, 0f);
			joint.localEulerAngles = new Vector3(0f, 0f, angle);
			Img("Bone" + n, joint, 150f, 0f, 300f, 70f);
			On(joint.gameObject, EventTriggerType.PointerDown, down);
			On(joint.gameObject, EventTriggerType.PointerUp, up);
			return joint;
		}
	}

	// The kid's pivot sat at its feet in the prefab: it grows up from the scale's floor, its Head on top.
	public class FeetPivot : MonoBehaviour
	{
		void LateUpdate()
		{
			RectTransform rt = (RectTransform)transform;
			float half = rt.sizeDelta.y / 2f;
			rt.localPosition = new Vector3(rt.localPosition.x, half, 0f);
			rt.GetChild(0).localPosition = new Vector3(0f, half, 0f);
		}
	}
}
