/*
 * Builds every window and list-panel prefab as an inactive object tree and registers it through
 * Done under Windows/<name> or Panels/<name>. Root lays out a full-screen window and, for popups,
 * a shade and a panel. Press, Label and Img place children in pixels from the panel's centre, and
 * the results fill the window's fields. The list windows share List, whose content PanelLayout
 * positions every frame; each panel prefab is built first so its window can hold a reference to
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DRAVATRO_Window;
using static HospitalStart.Kit;

namespace HospitalStart
{
	// What the window prefabs held. A window's root sits at the screen centre (512,384), so its children's
	// positions are pixels from the centre of the 1024x768 screen.
	public static class WindowViews
	{
		public static void RegisterAll()
		{
			Splash();
			MainMenu();
			HUD();
			Options();
			Present();
			Confirmation();
			Message();
			LevelUp();
			Help();
			Credits();
			Shop();
			Characters();
			Levels();
			Tests();
		}

		// The window's root, built inactive so nothing wakes before its fields are filled; a popup gets a
		// full-screen shade that keeps the taps off what lies below, and a panel.
		static T Root<T>(string name, out Transform panel, float w = 0f, float h = 0f) where T : Component
		{
			// 1024x768 centred at (512,384), so under the scene's canvas it covers the whole
			// screen.
			RectTransform rt = UI(name, null, 512f, 384f, 1024f, 768f);
			// Made inactive before AddComponent, so T's Awake waits until the window is activated
			// with its fields filled.
			rt.gameObject.SetActive(false);
			panel = rt;
			if (w > 0f)
			{
				// The shade is added before the panel, so the panel draws over it; it is
				// half-transparent black across the whole screen.
				Img("Shade", rt, 0f, 0f, 1024f, 768f).color = new Color(0f, 0f, 0f, 0.5f);
				// With a panel, callers place their children relative to the panel rather than the
				// root.
				panel = Img("Panel", rt, 0f, 0f, w, h).transform;
			}
			// The component goes on the full-screen root even for popups.
			return rt.gameObject.AddComponent<T>();
		}

		static void Done(Component window, string folder = "Windows/")
		{
			// The key is the folder plus the object's name, such as Windows/StartWindow, or
			// Panels/ShopScrollPanel for panels.
			Prefab(folder + window.name, window.gameObject);
		}

		// A button as the scene had them: an image, its label as first child, pressed down by Btn_RollOverAdjust.
		static T Press<T>(string name, Transform parent, float x, float y, float w, float h, UnityAction onClick, string text = "", string locId = null) where T : Button
		{
			T b = Btn<T>(name, parent, x, y, w, h, onClick);
			// Created straight after the button and sized to it. Callers read it back with
			// GetComponentInChildren<Text>(true).
			Text label = Label("Label", b.transform, 0f, 0f, w, h, text);
			// Localized buttons are passed empty text and an id instead.
			if (locId != null) Localize(label, locId);
			b.gameObject.AddComponent<Btn_RollOverAdjust>();
			return b;
		}

		static Button Press(string name, Transform parent, float x, float y, float w, float h, UnityAction onClick, string text = "", string locId = null)
		{
			return Press<Button>(name, parent, x, y, w, h, onClick, text, locId);
		}

		// A label the language table fills when it wakes, as LocalizedAsset did in the scene.
		static void Localize(Text label, string locId)
		{
			LocalizedAsset asset = label.gameObject.AddComponent<LocalizedAsset>();
			asset.m_LocalizeTarget = label;
			asset.m_LocalizedID = locId;
		}

		static Sprite Art(string name)
		{
			// A fresh 8x8 texture covering its full rect with the pivot at the centre; the sprite
			// carries the given name.
			Sprite s = Sprite.Create(new Texture2D(8, 8), new Rect(0f, 0f, 8f, 8f), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		static void Splash()
		{
			Transform p;
			StartWindow w = Root<StartWindow>("StartWindow", out p);
			Img("Splash", p, 0f, 0f, 1024f, 768f);
			w.m_TitleLabel = Label("Title", p, 0f, 160f, 800f, 100f);
			w.m_TapToStartLabel = Label("TapToStart", p, 0f, -260f, 600f, 60f);
			Done(w);
		}

		static void MainMenu()
		{
			Transform p;
			MainMenuWindow w = Root<MainMenuWindow>("MainMenuWindow", out p);
			// The true flag matters here: the whole prefab is inactive, and without it
			// GetComponentInChildren skips inactive children and finds nothing.
			w.m_StartLabel = Press("Btn_Start", p, 0f, -220f, 320f, 110f, w.OnClick_Start).GetComponentInChildren<Text>(true);
			Done(w);
		}

		// No shade: the hospital below takes the taps. The bubbles and tutorial hands come first, so the
		// options button is drawn over them; the progress display takes no taps.
		static void HUD()
		{
			Transform p;
			HUDWindow w = Root<HUDWindow>("HUDWindow", out p);
			w.oBubbleHolder = UI("BubbleHolder", p, 0f, 0f, 1024f, 768f);
			// The emergency effect covers the screen but takes no taps, so the hospital below
			// still receives them.
			Image fx = Img("EmergencyFX", p, 0f, 0f, 1024f, 768f);
			fx.raycastTarget = false;
			w.oEmergencyFX = fx.gameObject;
			Img("TreatmentFrame", p, 0f, 344f, 320f, 44f).raycastTarget = false;
			// The 310x34 bar sits inside its 320x44 frame, both centred at y 344. The frame's top
			// edge is at 366, which is 18 below the screen's top at 384.
			w.m_TreatmentBar = Img("TreatmentBar", p, 0f, 344f, 310f, 34f);
			w.m_TreatmentBar.raycastTarget = false;
			w.m_TreatmentLabel = Label("TreatmentLabel", p, 0f, 344f, 200f, 34f);
			Image complete = Img("CompleteUpgrade", p, 200f, 344f, 50f, 50f);
			complete.raycastTarget = false;
			w.oCompleteUpgrade = complete.gameObject;
			// At (456,328) with a size of 90, the right edge is 501 and the top 373, inside the
			// 512 and 384 half-screen.
			Press("Btn_Options", p, 456f, 328f, 90f, 90f, w.OnClick_Options, "Options");
			Done(w);
		}

		static void Options()
		{
			Transform p;
			OptionPopup w = Root<OptionPopup>("OptionPopup", out p, 620f, 640f);
			w.m_TitleLabel = Label("Title", p, 0f, 270f, 500f, 60f);
			Button sound = Press("Btn_Sound", p, -140f, 160f, 240f, 90f, w.OnClick_Sound);
			Button music = Press("Btn_Music", p, 140f, 160f, 240f, 90f, w.OnClick_Music);
			w.m_SoundLabel = sound.GetComponentInChildren<Text>(true);
			w.m_MusicLabel = music.GetComponentInChildren<Text>(true);
			// The icons sit at x 90 inside the 240-wide buttons, toward their right end.
			w.m_SoundIcon = Img("Icon", sound.transform, 90f, 0f, 40f, 40f);
			w.m_MusicIcon = Img("Icon", music.transform, 90f, 0f, 40f, 40f);
			w.m_SpriteOn = Art("On");
			w.m_SpriteOff = Art("Off");
			w.m_HelpLabel = Press("Btn_Help", p, 0f, 50f, 320f, 90f, w.OnClick_Help).GetComponentInChildren<Text>(true);
			w.m_CreditsLabel = Press("Btn_Credits", p, 0f, -60f, 320f, 90f, w.OnClick_Credits).GetComponentInChildren<Text>(true);
			w.m_RestartLabel = Press("Btn_Restart", p, 0f, -170f, 320f, 90f, w.OnClick_Restart).GetComponentInChildren<Text>(true);
			// Close buttons are inset 10 pixels from the panel corner: at (265,275) the 70 box
			// reaches 300 and 310, against half-sizes of 310 and 320 for the 620x640 panel.
			Press("Btn_Close", p, 265f, 275f, 70f, 70f, w.OnClick_Close, "X");
			Done(w);
		}

		static void Present()
		{
			Transform p;
			MinigamePresentPopup w = Root<MinigamePresentPopup>("MinigamePresentPopup", out p, 720f, 540f);
			w.m_TitleLabel = Label("Title", p, 0f, 200f, 560f, 60f);
			w.m_MessageLabel = Label("Message", p, 0f, 50f, 640f, 200f);
			w.m_StartLabel = Press("Btn_Start", p, 0f, -180f, 300f, 100f, w.OnClick_Start).GetComponentInChildren<Text>(true);
			// The same 10-pixel inset on the 720x540 panel: 315+35 = 350 of 360, and 225+35 = 260
			// of 270.
			Press("Btn_Close", p, 315f, 225f, 70f, 70f, w.OnClick_Close, "X");
			Done(w);
		}

		static void Confirmation()
		{
			Transform p;
			ConfirmationPopup w = Root<ConfirmationPopup>("ConfirmationPopup", out p, 640f, 420f);
			w.m_TitleLabel = Label("Title", p, 0f, 150f, 560f, 60f);
			w.m_MessageLabel = Label("Message", p, 0f, 30f, 560f, 160f);
			// The label's text is empty, and the id names the localized text.
			Press("Btn_Yes", p, -140f, -140f, 220f, 90f, w.OnClick_Accept, "", "id_Popup_YesBtn");
			Press("Btn_No", p, 140f, -140f, 220f, 90f, w.OnClick_Cancel, "", "id_Popup_NoBtn");
			Done(w);
		}

		static void Message()
		{
			Transform p;
			MessagePopup w = Root<MessagePopup>("MessagePopup", out p, 640f, 420f);
			w.m_TitleLabel = Label("Title", p, 0f, 150f, 560f, 60f);
			w.m_MessageLabel = Label("Message", p, 0f, 30f, 560f, 160f);
			Press("Btn_OK", p, 0f, -140f, 220f, 90f, w.OnClick_Resume, "", "id_Upgrade_OKBtn");
			Done(w);
		}

		static void LevelUp()
		{
			Transform p;
			LevelUpPopup w = Root<LevelUpPopup>("LevelUpPopup", out p, 700f, 560f);
			w.m_TitleLabel = Label("Title", p, 0f, 230f, 640f, 60f);
			w.m_MessageLabel = Label("Message", p, 0f, 160f, 640f, 80f);
			// Eleven item images are stacked at the same spot. Each entry builds the field name
			// passed to Set, such as mItem_Heli.
			string[] items = { "Ambulance", "BabyBed", "ChildrenBed", "Doctor", "Growth", "Heli", "Nurse", "Scanner", "Surgery", "Wheelchair", "ProgressComplete" };
			foreach (string item in items)
			{
				Image img = Img("Item_" + item, p, 0f, 20f, 180f, 180f);
				img.raycastTarget = false;
				Set(w, "mItem_" + item, img);
			}
			w.m_ItemLabel = Label("Item", p, 0f, -110f, 640f, 50f);
			Press("Btn_OK", p, 0f, -210f, 220f, 90f, w.OnClick_Resume, "", "id_Upgrade_OKBtn");
			Done(w);
		}

		static void Help()
		{
			Transform p;
			HelpPopup w = Root<HelpPopup>("HelpPopup", out p, 800f, 640f);
			w.m_Text_Title = Label("Title", p, 0f, 270f, 700f, 60f);
			string[] sections = { "Movement", "Elevator", "Treatments", "OpenDoors", "Upgrade", "Nurse" };
			// Both arrays are sized from sections, which keeps one image and one dot per section.
			w.m_SectionImage = new GameObject[sections.Length];
			w.m_Dots = new Image[sections.Length];
			for (int i = 0; i < sections.Length; i++)
			{
				Image img = Img("Section_" + sections[i], p, 0f, 110f, 440f, 220f);
				img.raycastTarget = false;
				w.m_SectionImage[i] = img.gameObject;
			}
			for (int i = 0; i < sections.Length; i++)
			{
				// Dots 60 apart, centred on 0: x -150, -90, -30, 30, 90, 150.
				w.m_Dots[i] = Img("Dot" + (i + 1), p, -150f + 60f * i, -170f, 23f, 23f);
				w.m_Dots[i].raycastTarget = false;
			}
			w.m_Text_CurrentPage = Label("Text", p, 0f, -60f, 700f, 140f);
			w.m_SpriteDot_ACTIVE = Art("DotActive");
			w.m_SpriteDot_INACTIVE = Art("DotInactive");
			w.m_Button_Prevous = Press("Btn_Previous", p, -320f, -170f, 110f, 90f, w.OnClick_Previous, "<");
			w.m_Button_Next = Press("Btn_Next", p, 320f, -170f, 110f, 90f, w.OnClick_Next, ">");
			Press("Btn_OK", p, 0f, -260f, 220f, 90f, w.OnClick_OK, "", "id_Upgrade_OKBtn");
			Done(w);
		}

		static void Credits()
		{
			Transform p;
			CreditsPopup w = Root<CreditsPopup>("CreditsPopup", out p, 1024f, 768f);
			// The content is 1400 tall and its centre starts 768 below the panel's centre, so the
			// title at local 640 lands at -128 in panel space.
			RectTransform c = UI("Credits", p, 0f, -768f, 1024f, 1400f);
			w.m_CreditsTransform = c;
			w.m_CreditsTitle = Label("Title", c, 0f, 640f, 800f, 80f);
			string[] parts = { "Management", "Programmer", "Creative", "QA" };
			for (int i = 0; i < parts.Length; i++)
			{
				// Sections are 300 apart, with titles at 440, 140, -160 and -460 and the columns
				// 130 lower. The last column's bottom edge is at -690, inside the content's -700.
				float y = 440f - 300f * i;
				// Field names are built as m_<part>Title, m_<part>Left and m_<part>Right, such as
				// m_QATitle.
				Set(w, "m_" + parts[i] + "Title", Label(parts[i] + "Title", c, 0f, y, 800f, 60f));
				Set(w, "m_" + parts[i] + "Left", Label(parts[i] + "Left", c, -200f, y - 130f, 380f, 200f));
				Set(w, "m_" + parts[i] + "Right", Label(parts[i] + "Right", c, 200f, y - 130f, 380f, 200f));
			}
			Press("Btn_Previous", p, -420f, -310f, 130f, 100f, w.OnClick_Previous, "<");
			Done(w);
		}

		// A template screen: a scrolling list whose content lays out the panels the window adds to it.
		// The list takes short drags as taps (ButtonScrollHelper), the panels' buttons are ButtonMultiples.
		static Transform List<T>(string name, string title, Vector2 first, Vector2 step, out T window) where T : Component
		{
			Transform p;
			// Every list is a 940x720 popup.
			window = Root<T>(name, out p, 940f, 720f);
			Label("Title", p, 0f, 310f, 600f, 60f, title);
			Image view = Img("ScrollView", p, 0f, -30f, 880f, 600f);
			view.gameObject.AddComponent<ButtonScrollHelper>();
			// The content matches the 880x600 view, and PanelLayout keeps its children at m_First
			// + i*m_Step.
			PanelLayout layout = UI("Content", view.transform, 0f, 0f, 880f, 600f).gameObject.AddComponent<PanelLayout>();
			layout.m_First = first;
			layout.m_Step = step;
			return layout.transform;
		}

		// A list panel prefab, placed by the list it joins.
		static T Panel<T>(string name, float w, float h) where T : Component
		{
			// Built with no parent and inactive. BG is its first child, which Characters later
			// finds by name.
			RectTransform rt = UI(name, null, 0f, 0f, w, h);
			rt.gameObject.SetActive(false);
			Img("BG", rt, 0f, 0f, w, h);
			return rt.gameObject.AddComponent<T>();
		}

		static void Shop()
		{
			ShopScrollPanel panel = Panel<ShopScrollPanel>("ShopScrollPanel", 800f, 140f);
			Transform t = panel.transform;
			panel.m_Icon = Img("Icon", t, -330f, 0f, 100f, 100f);
			panel.m_NameLabel = Label("Name", t, -90f, 25f, 340f, 40f);
			panel.m_DescriptionLabel = Label("Description", t, -90f, -25f, 340f, 40f);
			panel.m_PriceLabel = Label("Price", t, 160f, 0f, 120f, 40f, "0.99");
			panel.m_BtnBuy = Press<ButtonMultiple>("Btn_Buy", t, 310f, 0f, 140f, 90f, panel.OnClick_Buy, "Buy");
			Done(panel, "Panels/");

			ShopWindow w;
			// Shop panels are 140 tall at y 200, 40 and -120, so the 160 step leaves 20 pixels
			// between them.
			Transform content = List("ShopWindow", "Shop", new Vector2(0f, 200f), new Vector2(0f, -160f), out w);
			w.m_Content = content;
			w.m_PanelPrefab = panel;
			w.m_Items = new[] { Item("Teddy bear", "A friend for every bed"), Item("Sticker book", "Stickers for brave patients"), Item("Balloons", "Colour for the waiting room") };
			Done(w);
		}

		static ShopWindow.ShopItem Item(string name, string description)
		{
			ShopWindow.ShopItem item = new ShopWindow.ShopItem();
			item.m_ItemName = name;
			item.m_ItemDescription = description;
			item.m_ItemIcon = Art(name);
			return item;
		}

		static void Characters()
		{
			CharacterScrollPanel panel = Panel<CharacterScrollPanel>("CharacterScrollPanel", 260f, 480f);
			Transform t = panel.transform;
			// Finds the BG image that Panel created.
			panel.m_BG = (RectTransform)t.Find("BG");
			panel.m_LayoutElement = panel.gameObject.AddComponent<LayoutElement>();
			panel.m_NameLabel = Label("Name", t, 0f, 190f, 240f, 50f);
			string[] stats = { "Health", "Attack", "Defence" };
			for (int s = 0; s < stats.Length; s++)
			{
				Image[] row = new Image[5];
				for (int i = 0; i < row.Length; i++)
				{
					// Each stat row has five pips at x -80 to 80, 40 apart: Health at y 120,
					// Attack at 70, Defence at 20.
					row[i] = Img(stats[s] + (i + 1), t, -80f + 40f * i, 120f - 50f * s, 30f, 30f);
					row[i].raycastTarget = false;
				}
				// Stored in the field named m_<stat>, such as m_Defence.
				Set(panel, "m_" + stats[s], row);
			}
			panel.m_Color_Active = Color.white;
			panel.m_Color_Inactive = Color.grey;
			ButtonMultiple more = Btn<ButtonMultiple>("Btn_MoreLess", t, 0f, -90f, 120f, 80f, panel.OnClick_Character);
			panel.m_ButtonMoreLess = more;
			panel.m_IconBtnMoreLess = Img("Icon", more.transform, 0f, 0f, 50f, 50f);
			panel.m_IconBtnMoreLess.raycastTarget = false;
			more.gameObject.AddComponent<Btn_RollOverAdjust>();
			panel.m_IconMore = Art("More");
			panel.m_IconLess = Art("Less");
			panel.m_AnimationOpen = Clip("PanelOpen", 0.3f);
			panel.m_AnimationClose = Clip("PanelClose", 0.3f);
			panel.m_Animation = panel.gameObject.AddComponent<Animation>();
			// Each clip is added under its own name, PanelOpen or PanelClose.
			panel.m_Animation.AddClip(panel.m_AnimationOpen, panel.m_AnimationOpen.name);
			panel.m_Animation.AddClip(panel.m_AnimationClose, panel.m_AnimationClose.name);
			Press<ButtonMultiple>("Btn_Select", t, 0f, -190f, 180f, 80f, panel.OnSelect_Character, "Select");
			Done(panel, "Panels/");

			CharacterSelectorWindow w;
			// A horizontal list: the 260-wide panels sit at x -290, 0 and 290, 30 apart.
			Transform content = List("CharacterSelectorWindow", "Characters", new Vector2(-290f, 0f), new Vector2(290f, 0f), out w);
			w.m_Content = content;
			w.m_PanelPrefab = panel;
			w.m_Characters = new[] { Character("Doctor", 4, 2, 3), Character("Nurse", 3, 1, 4), Character("Patient", 1, 0, 2) };
			Done(w);
		}

		static CharacterSelectorWindow.CharacterData Character(string name, int health, int attack, int defence)
		{
			CharacterSelectorWindow.CharacterData data = new CharacterSelectorWindow.CharacterData();
			data.m_CharacterName = name;
			data.m_Health = health;
			data.m_Attack = attack;
			data.m_Defence = defence;
			return data;
		}

		// Levels in pages of four; the second level is the current one, so the first shows its stars,
		// the third is locked and the fourth slot is empty.
		static void Levels()
		{
			LevelScrollPanel panel = Panel<LevelScrollPanel>("LevelScrollPanel", 840f, 220f);
			Transform t = panel.transform;
			panel.m_Panels = new LevelPanel[4];
			for (int i = 0; i < panel.m_Panels.Length; i++)
			{
				// Four buttons 200 apart at x -300, -100, 100 and 300. onClick is null here and
				// wired further down.
				Button b = Btn<ButtonMultiple>("Level" + (i + 1), t, -300f + 200f * i, 0f, 170f, 170f, null);
				LevelPanel level = b.gameObject.AddComponent<LevelPanel>();
				level.m_Button = b;
				level.m_BG = b.GetComponent<Image>();
				level.m_Level = Label("Number", b.transform, 0f, 20f, 120f, 60f);
				level.m_Stars = new Image[3];
				for (int s = 0; s < level.m_Stars.Length; s++)
				{
					level.m_Stars[s] = Img("Star" + (s + 1), b.transform, -45f + 45f * s, -50f, 36f, 36f);
					level.m_Stars[s].raycastTarget = false;
				}
				level.m_LockIco = Img("Lock", b.transform, 0f, 0f, 60f, 60f);
				level.m_LockIco.raycastTarget = false;
				b.gameObject.AddComponent<Btn_RollOverAdjust>();
				// A per-iteration copy for the lambda; capturing i itself would give every button
				// the value 4 that i reaches when the loop ends.
				int index = i;
				b.onClick.AddListener(() => panel.OnClick_Level(index));
				panel.m_Panels[i] = level;
			}
			Done(panel, "Panels/");

			LevelSelectorWindow w;
			// Level pages are 220 tall, 240 apart, starting at y 150.
			Transform content = List("LevelSelectorWindow", "Levels", new Vector2(0f, 150f), new Vector2(0f, -240f), out w);
			w.m_Content = content;
			w.m_PanelPrefab = panel;
			// Three level entries, all mapped to the hospital scene, with index 1 current.
			w.m_LevelScenes = new[] { SceneID.ID.Hospital, SceneID.ID.Hospital, SceneID.ID.Hospital };
			w.m_CurrentLevel = 1;
			Done(w);
		}

		static void Tests()
		{
			TestScrollPanel panel = Panel<TestScrollPanel>("TestScrollPanel", 700f, 110f);
			Transform t = panel.transform;
			panel.m_NameLabel = Label("Name", t, -120f, 0f, 360f, 50f);
			Press<ButtonMultiple>("Btn_GO", t, 250f, 0f, 150f, 80f, panel.OnClick_GO, "GO");
			Done(panel, "Panels/");

			TestSelectorWindow w;
			// Test panels are 110 tall at steps of 130 from y 220.
			Transform content = List("TestSelectorWindow", "Test scenes", new Vector2(0f, 220f), new Vector2(0f, -130f), out w);
			w.m_Content = content;
			w.m_PanelPrefab = panel;
			Done(w);
		}
	}

	// The layout group a scroll list's content held in the prefab: it places the panels one after another.
	public class PanelLayout : MonoBehaviour
	{
		/// <summary>
		/// m_First is where child 0 goes, and m_Step is added once per later child, in the
		/// content's local pixels.
		/// </summary>
		public Vector2 m_First;
		public Vector2 m_Step;

		/// <summary>
		/// Each frame, every child is placed by sibling order at m_First + i*m_Step; for example,
		/// shop child 2 goes to (0,200) + 2*(0,-160) = (0,-120). Removing a child moves the ones
		/// after it up a slot, and the Vector2 conversion sets z to 0.
		/// </summary>
		void LateUpdate()
		{
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).localPosition = m_First + m_Step * i;
		}
	}
}
