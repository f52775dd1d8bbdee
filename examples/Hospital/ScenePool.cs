/*
 * Builds the pooled prefabs once per run, each inactive and registered under Pool/<name>. The UI
 * prefabs come from PrefabUI and the 3D upgrade burst from a plain object. Each effect gets a
 * DestroyTimer through ToPool whose time outlasts its clips. The upgrade burst chains two
 * animators: an animation event on the stars' clip carries id 1, the id given to the ring's
 * trigger entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HospitalStart
{
	// The pooled prefabs PoolManager loads as Resources "Pool/<key>": the need bubble and the tutorial hand (HUD),
	// the minigame win/fail effects (UI) and the new-upgrade effect (3D). The effects give themselves back to the pool.
	public static partial class HospitalScene
	{
		static void BuildPooled()
		{
			RectTransform bubble = PrefabUI("NeedBubble", 90f, 90f);
			NeedBubble need = Kit.Add<NeedBubble>(bubble.gameObject);
			Kit.Add<Image>(bubble.gameObject);
			// Tapping the bubble calls NeedBubble.Tap.
			Kit.Add<Button>(bubble.gameObject).onClick.AddListener(need.Tap);
			need.m_Popup = Kit.Img("Popup", bubble, 0f, 0f, 90f, 90f).gameObject;
			// All six icons overlap at (0,10) on the 90x90 bubble.
			need.m_IcoTap = Icon("IcoTap", bubble);
			need.m_IcoPath = Icon("IcoPath", bubble);
			need.m_IcoPathAccurate = Icon("IcoPathAccurate", bubble);
			need.m_IcoPathOutBounds = Icon("IcoPathOutBounds", bubble);
			need.m_IcoElevator = Icon("IcoElevator", bubble);
			need.m_IcoNeed = Icon("IcoNeed", bubble);
			Kit.Prefab("Pool/NeedBubble", bubble.gameObject);

			RectTransform hand = PrefabUI("TutoHand", 80f, 80f);
			// raycastTarget is off, so the hand takes no taps.
			Kit.Add<Image>(hand.gameObject).raycastTarget = false;
			Animator swipes = Kit.Add<Animator>(hand.gameObject);
			foreach (string swipe in new[] { "Swipe_Up", "Swipe_Left", "Swipe_Right", "Swipe_Down" })
				swipes.AddClip(swipe, Loop(Kit.Clip(swipe, 1f)));
			Kit.Add<TutoHandScript>(hand.gameObject).m_Animator = swipes;
			Kit.Prefab("Pool/TutoHand", hand.gameObject);

			foreach (string fx in new[] { "fxMGFail", "fxMGSuccess" })
			{
				RectTransform effect = PrefabUI(fx, 200f, 200f);
				Kit.Add<Image>(effect.gameObject).raycastTarget = false;
				Kit.Add<Animator>(effect.gameObject).AddClip(fx, Kit.Clip(fx, 1f));
				// Sent back 1.5 s after spawning, half a second after its 1 s clip ends.
				ToPool(effect.gameObject, 1.5f);
				Kit.Prefab("Pool/" + fx, effect.gameObject);
			}

			// the upgrade burst: its EventAnimator starts the stars, whose clip asks for the ring at 0.6 s
			GameObject upgrade = Kit.Obj("fxNewUpgrade");
			upgrade.SetActive(false);
			Animator stars = Kit.Add<Animator>(upgrade);
			AnimationClip burst = Kit.Clip("Burst", 1f);
			AnimationEvent ring = new AnimationEvent();
			// At 0.6 s into the 1 s burst, PlayAnimator is called with 1, the id given to the
			// ring's entry below.
			ring.time = 0.6f;
			ring.functionName = "PlayAnimator";
			ring.intParameter = 1;
			burst.AddEvent(ring);
			stars.AddClip("Burst", burst);
			Animator expand = Kit.Add<Animator>(Kit.Obj("Ring", upgrade.transform));
			expand.AddClip("Expand", Kit.Clip("Expand", 1f));
			EventAnimator animator = Kit.Add<EventAnimator>(upgrade);
			animator.m_Root = true;
			animator.m_FirstAnimator = Trigger(0, stars, "Burst");
			animator.m_Animators.Add(Trigger(1, expand, "Expand"));
			// Two seconds to the pool: the ring starts at 0.6 s and its 1 s clip ends at 1.6 s,
			// before the timer fires.
			ToPool(upgrade, 2f);
			Kit.Prefab("Pool/fxNewUpgrade", upgrade);
		}

		static RectTransform PrefabUI(string name, float w, float h)
		{
			// Centred at (0,0) with the given size and built inactive.
			RectTransform rt = Kit.UI(name, null, 0f, 0f, w, h);
			rt.gameObject.SetActive(false);
			return rt;
		}

		// A bubble icon; its animator plays the bubble's way out.
		static GameObject Icon(string name, Transform parent)
		{
			Image icon = Kit.Img(name, parent, 0f, 10f, 60f, 60f);
			Kit.Add<Animator>(icon.gameObject).AddClip("icoNeed_OUT", Kit.Clip("icoNeed_OUT", 0.5f));
			return icon.gameObject;
		}

		static AnimationClip Loop(AnimationClip clip)
		{
			// Sets the wrap mode in place and returns the same clip, so it can wrap a Kit.Clip
			// call inline.
			clip.wrapMode = WrapMode.Loop;
			return clip;
		}

		static void ToPool(GameObject go, float seconds)
		{
			DestroyTimer timer = Kit.Add<DestroyTimer>(go);
			timer.mTimeToDestroy = seconds;
			timer.mToPool = true;
		}

		static EventAnimator.AnimatorData Trigger(int id, Animator animator, string trigger)
		{
			EventAnimator.AnimatorData data = new EventAnimator.AnimatorData();
			data.m_DataID = id;
			data.m_Animator = animator;
			data.m_Parameter = trigger;
			// The parameter is fired as an animator trigger.
			data.m_ParameterType = AnimatorControllerParameterType.Trigger;
			return data;
		}
	}
}
