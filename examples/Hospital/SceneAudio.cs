/*
 * Builds the audio banks, as scene roots made before the cameras and hospital, with every bank's
 * handler a child of AudioManager. Bank, Sound and Composite do the building. Pick, Step and At
 * wrap an event in the entry type each composite lists, and every nested event is created under
 * the composite that plays it. The mixer registered under Audio/Master at the start is loaded back
 * under the same key for OptionsManager at the end.
 */
using UnityEngine;
using UnityEngine.Audio;
using RenneVan;
using SoldaNor;

namespace HospitalStart
{
	// The audio banks: one AudioHandler per bank under the AudioManager, its AudioController holding an AudioEvent
	// (with a blank clip) for every sound the code plays, some built from others (random, sequence, incremental,
	// offset, random start) or with effects (fade in, fade out, random pitch). The UI bank is a Resource prefab, the
	// scanner bank comes from an asset bundle (Bundles/Audio_MG12_Scanner.unity3d), the others are scene objects.
	public static partial class HospitalScene
	{
		static void BuildAudio()
		{
			Resources.Register("Audio/Master", new AudioMixer());
			BundleManager bundles = Manager<BundleManager>();
			bundles.m_ServerStagingName = "Bundles";

			AudioManager manager = Manager<AudioManager>();
			manager.m_ListenerContainer = Kit.Obj("Listener", manager.transform).transform;
			manager.m_ReverbZone = Kit.Add<AudioReverbZone>(Kit.Obj("Reverb", manager.transform));
			manager.m_SFXVolumeParameter = "SFXVolume";
			manager.m_MusicVolumeParameter = "MusicVolume";
			// All handlers hang under AudioManager's own transform.
			Transform banks = manager.transform;

			Transform characters = Bank(banks, "Audio_Characters");
			// Seven variants, cv_female_happy01 to 07, each 0.8 s. The literal '0' keeps the names
			// two-digit only while the count stays below 10.
			AudioRandom happy = Composite<AudioRandom>(characters, "ch_female_happy");
			happy.m_RandomType = AudioRandom.RandomType.NoRepeat;
			for (int i = 1; i <= 7; i++)
				Pick(happy, Sound(happy.transform, "cv_female_happy0" + i, 0.8f));
			// Six 0.25 s footsteps, picked with Shuffle rather than NoRepeat.
			AudioRandom steps = Composite<AudioRandom>(characters, "ch_pl_footsteps");
			steps.m_RandomType = AudioRandom.RandomType.Shuffle;
			for (int i = 1; i <= 6; i++)
				Pick(steps, Sound(steps.transform, "ch_pl_footsteps0" + i, 0.25f));
			// The random-start wrapper owns the voice group: the voice is created as its child and
			// set as its m_AudioEvent, with a start time of 0.2 and a random part of 0.3.
			AudioRandomStart prompt = Composite<AudioRandomStart>(characters, "ch_pl_prompt");
			prompt.m_StartTime = 0.2f;
			prompt.m_RandomPart = 0.3f;
			AudioRandom voice = Composite<AudioRandom>(prompt.transform, "cv_female_prompt");
			for (int i = 1; i <= 6; i++)
				Pick(voice, Sound(voice.transform, "cv_female_prompt0" + i, 0.7f));
			prompt.m_AudioEvent = voice;

			Transform bandages = Bank(banks, "Audio_MG01_Bandages");
			Sound(bandages, "mg01_pl_bandage", 0.6f);
			// The decrement timer is on, with 1 s before decrementing, and the six swipe variants
			// fill m_Sequence in order, starting with 01.
			AudioIncrementalPlay swipe = Composite<AudioIncrementalPlay>(bandages, "mg01_pl_swipe");
			swipe.m_UseDecrementTimer = true;
			swipe.m_TimeBeforeDecrement = 1f;
			for (int i = 1; i <= 6; i++)
			{
				AudioIncrementalPlay.SequenceItem item = new AudioIncrementalPlay.SequenceItem();
				item.m_AudioEvent = Sound(swipe.transform, "mg01_pl_swipe0" + i, 0.4f);
				// m_Sequence is added to, not assigned, so AudioIncrementalPlay must already
				// supply the list; the same holds for the intro, loop, extro and offset lists
				// below.
				swipe.m_Sequence.Add(item);
			}

			Sounds(Bank(banks, "Audio_MG02_Serum"), 0.4f, "mg02_pl_connect_down", "mg02_pl_connect_up");
			Transform checkup = Bank(banks, "Audio_MG03_Checkup");
			// Sound's last argument makes the AudioSource loop. The meter, slide, blood-draw and
			// similar continuous sounds pass it, while one-shot sounds leave it off.
			Sound(checkup, "mg03_pl_meter", 1f, true);
			Sounds(checkup, 0.5f, "mg03_pl_part", "mg03_pl_pump", "mg03_pl_stick");
			Sounds(Bank(banks, "Audio_MG04_Heartbeat"), 0.6f, "mg04_pl_ECG", "mg04_pl_ECG_no", "mg04_pl_ECG_yes");
			Sound(Bank(banks, "Audio_MG05_Measurements"), "mg05_pl_slide", 1f, true);
			Sounds(Bank(banks, "Audio_MG06_Bones"), 0.5f, "mg06_pl_bone_mend", "mg06_pl_bone_tap");
			Sounds(Bank(banks, "Audio_MG07_Files"), 0.4f, "mg07_pl_file_down", "mg07_pl_file_down_yes", "mg07_pl_file_up");
			Transform blood = Bank(banks, "Audio_MG08_Blood");
			Sound(blood, "mg08_pl_draw_blood", 1f, true);
			Sounds(blood, 0.5f, "mg08_pl_needle", "mg08_pl_syringe_move");

			Transform hands = Bank(banks, "Audio_MG09_Hands");
			// Intro, loop and extro each hold one step: a 0.5 s start, a 1 s loop and a 0.5 s end.
			AudioSequence dry = Composite<AudioSequence>(hands, "mg09_pl_dry");
			dry.m_SequenceIntro.Add(Step(Sound(dry.transform, "mg09_pl_dry_start", 0.5f)));
			dry.m_SequenceLoop.Add(Step(Sound(dry.transform, "mg09_pl_dry_loop", 1f)));
			dry.m_SequenceExtro.Add(Step(Sound(dry.transform, "mg09_pl_dry_end", 0.5f)));
			Sound(hands, "mg09_pl_rince", 1f, true);
			Sound(hands, "mg09_pl_soap", 1f, true);
			RandomPitch(Sound(hands, "mg09_pl_tap", 0.3f));

			Transform cast = Bank(banks, "Audio_MG10_Wheelchair");
			Sound(cast, "mg10_pl_cast", 1f, true);
			Sound(cast, "mg10_pl_cog", 1f, true);
			Sound(cast, "mg10_pl_leg", 0.5f);
			Transform bones = Bank(banks, "Audio_MG11_Find_Bones");
			Sound(bones, "mg11_pl_bone", 0.5f);
			Sound(bones, "mg11_pl_xray", 1f, true);

			Transform misc = Bank(banks, "Audio_Misc");
			Sounds(misc, 1f, "mi_pl_amb_close", "mi_pl_amb_open", "mi_pl_heli_close", "mi_pl_heli_open");
			Sound(misc, "mi_pl_elevator_locked", 0.5f);
			// Same three-part shape as the hand dryer, with a 1.5 s arrival, a 2 s idle and a 1.5
			// s departure.
			AudioSequence ambulance = Composite<AudioSequence>(misc, "mi_pl_ambulance");
			ambulance.m_SequenceIntro.Add(Step(Sound(ambulance.transform, "mi_pl_ambulance_in", 1.5f)));
			ambulance.m_SequenceLoop.Add(Step(Sound(ambulance.transform, "mi_pl_ambulance_idle", 2f)));
			ambulance.m_SequenceExtro.Add(Step(Sound(ambulance.transform, "mi_pl_ambulance_out", 1.5f)));
			// A looping offset group with a 2 s span: heli_in at 0 s and heli_idle at 1 s.
			AudioOffset heli = Composite<AudioOffset>(misc, "mi_pl_heli");
			heli.m_Looping = true;
			heli.m_TimeMax = 2f;
			heli.m_AudioEventList.Add(At(Sound(heli.transform, "mi_pl_heli_in", 1f), 0f));
			heli.m_AudioEventList.Add(At(Sound(heli.transform, "mi_pl_heli_idle", 1f), 1f));

			Transform music = Bank(banks, "Audio_Music");
			AudioSequence game = Composite<AudioSequence>(music, "mu_pl_game");
			game.m_SequenceIntro.Add(Step(Sound(game.transform, "mu_pl_game_intro", 2f)));
			game.m_SequenceLoop.Add(Step(Sound(game.transform, "mu_pl_game_loop", 8f)));
			game.m_SequenceExtro.Add(Step(Sound(game.transform, "mu_pl_game_outro", 2f)));
			// The minigame music loops its 6 s clip and gets 1 s fades in and out.
			AudioEvent minigame = Sound(music, "mu_pl_minigame", 6f, true);
			Kit.Add<AudioFXFadeIn>(minigame.gameObject).m_FadingTime = 1f;
			Kit.Add<AudioFadeOut>(minigame.gameObject).m_FadingTime = 1f;

			Sounds(Bank(banks, "test"), 0.5f, "SomeEvent", "SomeOtherEvent");

			// the UI bank: a Resource prefab the handler instantiates
			GameObject ui = Kit.Obj("Audio_UI");
			// Made with no parent and kept inactive. It is registered as a prefab and reached
			// through the Resource handler below, not through the banks transform.
			ui.SetActive(false);
			Kit.Add<AudioController>(ui).m_BankName = "Audio_UI";
			Sounds(ui.transform, 0.3f, "button_click", "ui_pl_arrow_off", "ui_pl_arrow_on", "ui_pl_checkmark", "ui_pl_interaction_end",
				"ui_pl_last_step", "ui_pl_mg_poppup_in", "ui_pl_mg_poppup_out", "ui_pl_poppup_in", "ui_pl_poppup_out", "ui_pl_upgrade", "ui_pl_upgrade_up");
			AudioEvent bubble = Sound(ui.transform, "ui_pl_bubble", 0.3f);
			// Up to three bubble sounds may play at once.
			bubble.m_AllowMultipleAudio = true;
			bubble.m_AudioInstanceMax = 3;
			RandomPitch(Sound(ui.transform, "ui_pl_clic", 0.2f));
			Kit.Prefab("Audio/Audio_UI", ui);
			// m_Resource points at the controller on the inactive object built above.
			Handler(banks, "Audio_UI", AudioHandler.AudioType.Resource).m_Resource = ui.GetComponent<AudioController>();

			// the scanner bank: the asset bundle's main asset
			GameObject scanner = Kit.Obj("Audio_MG12_Scanner");
			scanner.SetActive(false);
			Kit.Add<AudioController>(scanner).m_BankName = "Audio_MG12_Scanner";
			Sound(scanner.transform, "mg12_pl_green", 0.5f);
			Sound(scanner.transform, "mg12_pl_move", 1f, true);
			Kit.Prefab("Audio/Audio_MG12_Scanner", scanner);
			// A bundle handler whose m_BundleName matches the bank and prefab name.
			Handler(banks, "Audio_MG12_Scanner", AudioHandler.AudioType.Bundle).m_BundleName = "Audio_MG12_Scanner";

			OptionsManager options = Manager<OptionsManager>();
			// Loaded under the key registered at the start of BuildAudio.
			options.MasterMixer = Resources.Load<AudioMixer>("Audio/Master");
		}

		static AudioHandler Handler(Transform parent, string bank, AudioHandler.AudioType type)
		{
			// The handler object is named Handler_<bank>, such as Handler_Audio_Misc, and
			// registers its bank.
			AudioHandler handler = Kit.Add<AudioHandler>(Kit.Obj("Handler_" + bank, parent));
			handler.m_AudioType = type;
			handler.m_RegisterBank = true;
			return handler;
		}

		// A bank held as a scene object: the handler finds its controller among its children.
		static Transform Bank(Transform parent, string name)
		{
			// An object handler with the controller as its child. Sounds are added under the
			// returned controller transform, two levels below the handler.
			AudioHandler handler = Handler(parent, name, AudioHandler.AudioType.Object);
			GameObject controller = Kit.Obj(name, handler.transform);
			Kit.Add<AudioController>(controller).m_BankName = name;
			return controller.transform;
		}

		static AudioEvent Sound(Transform parent, string name, float seconds, bool loop = false)
		{
			GameObject go = Kit.Obj(name, parent);
			// m_EventName mirrors the object name, so each sound is known by the name given here.
			AudioEvent audio = Kit.Add<AudioEvent>(go);
			audio.m_EventName = name;
			// Expects an AudioSource on go once AudioEvent has been added; GetComponent returns
			// null otherwise and the next line would throw.
			AudioSource source = go.GetComponent<AudioSource>();
			// The clip comes from Kit.Blank with the given length in seconds.
			source.clip = Kit.Blank(name, seconds);
			source.loop = loop;
			return audio;
		}

		static void Sounds(Transform parent, float seconds, params string[] names)
		{
			foreach (string name in names)
				Sound(parent, name, seconds);
		}

		static T Composite<T>(Transform parent, string name) where T : AudioEventBase
		{
			T audio = Kit.Add<T>(Kit.Obj(name, parent));
			// A composite carries its object name as its event name, like a single sound.
			audio.m_EventName = name;
			return audio;
		}

		static void Pick(AudioRandom random, AudioEventBase audio)
		{
			AudioRandom.AudioEventCollection pick = new AudioRandom.AudioEventCollection();
			pick.m_AudioEvent = audio;
			random.m_AudioEventList.Add(pick);
		}

		static AudioSequence.SequenceItem Step(AudioEventBase audio)
		{
			AudioSequence.SequenceItem item = new AudioSequence.SequenceItem();
			item.m_AudioEvent = audio;
			return item;
		}

		static AudioOffset.AudioEventCollection At(AudioEventBase audio, float time)
		{
			AudioOffset.AudioEventCollection entry = new AudioOffset.AudioEventCollection();
			entry.m_AudioEvent = audio;
			entry.m_TimeOffset = time;
			return entry;
		}

		static void RandomPitch(AudioEvent audio)
		{
			AudioFXRandomPitch pitch = Kit.Add<AudioFXRandomPitch>(audio.gameObject);
			// Pitch varies within -0.1 to +0.1.
			pitch.m_RandomPichRangeMin = -0.1f;
			pitch.m_RandomPichRangeMax = 0.1f;
		}
	}
}
