// Stand-in for the Unity engine: the player loop the host calls once a frame, and the scene it runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time;
		}

		sealed class PendingDestroy
		{
			public Object obj;
			public double time;
		}

		// Scene objects and behaviours (never assets), in creation order.
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static double s_FixedTime;

		// One frame.
		public static void Tick(float deltaTime)
		{
			Time.s_DeltaTime = deltaTime;
			Time.s_Time += deltaTime;
			Time.s_FrameCount++;
			Input.BeginFrame();
			EventSystems.EventSystem.Process();
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				Behaviour b = s_Behaviours[i];
				if (!b.m_StartCalled && b.m_AwakeCalled && b.m_IsEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
				{
					b.m_StartCalled = true;
					CallMessage(b, "Start");
				}
			}
			// Every missed fixed step is run here, with no cap, where Unity limits the catch-up
			// within a frame to Time.maximumDeltaTime.
			while (s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
			{
				s_FixedTime += Time.fixedDeltaTime;
				Time.s_DeltaTime = Time.fixedDeltaTime;
				CallOnRunning("FixedUpdate");
			}
			Time.s_DeltaTime = deltaTime;
			CallOnRunning("Update");
			RunInvokes();
			RunCoroutines();
			CallOnRunning("LateUpdate");
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (!go.activeInHierarchy)
					continue;
				for (int j = 0; j < go.m_Components.Count; j++)
				{
					Component c = go.m_Components[j];
					if (c.m_Destroyed || (c is Behaviour b && !b.m_IsEnabled))
						continue;
					try
					{
						c.EngineUpdate();
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(e);
					}
				}
			}
			ProcessDestroys(false);
			if (SceneManagement.SceneManager.s_Loading != null)
				LoadScene();
		}

		// The scene's root objects are destroyed (OnDisable, OnDestroy), but those given to DontDestroyOnLoad, then the
		// host builds the scene loaded; copies it brings that destroy themselves on Awake go before their Start.
		static void LoadScene()
		{
			string scene = SceneManagement.SceneManager.s_Loading;
			SceneManagement.SceneManager.s_Loading = null;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					QueueDestroy(go, 0f);
			}
			ProcessDestroys(false);
			SceneManagement.SceneManager.s_Scenes[scene]();
			ProcessDestroys(false);
		}

		// OnApplicationQuit to every MonoBehaviour of the scene's active objects.
		public static void Quit()
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (b is MonoBehaviour && b.m_AwakeCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
					CallMessage(b, "OnApplicationQuit");
			}
		}

		// Destroys the whole scene (OnDisable, OnDestroy), forgets registered assets and pending work, and rewinds time.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Transform.m_Parent == null)
					QueueDestroy(go, 0f);
			}
			ProcessDestroys(true);
			// objects made by OnDestroy handlers go too, without messages
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			SceneManagement.SceneManager.s_Loading = null;
			Resources.s_Assets.Clear();
			Input.Clear();
			UnityEngine.EventSystems.EventSystem.s_Pointer = null;
			Time.s_Time = 0.0;
			Time.s_DeltaTime = 0f;
			Time.s_FrameCount = 0;
			s_FixedTime = 0.0;
		}

		static void CallOnRunning(string message)
		{
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				Behaviour b = s_Behaviours[i];
				if (b.m_StartCalled && b.m_IsEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
					CallMessage(b, message);
			}
		}

		// ---- messages ---------------------------------------------------------------------------------

		// The most derived declaration of a method with that name (any access), as Unity finds messages.
		internal static MethodInfo FindMethod(Type type, string name, bool allowArgument)
		{
			if (s_Methods.TryGetValue((type, name, allowArgument), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (count == 0 || (allowArgument && count == 1)))
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[(type, name, allowArgument)] = found;
			return found;
		}

		// An exception thrown by the method is logged, as Unity logs it, and the caller goes on.
		internal static void Call(Object target, MethodInfo method, object[] arguments)
		{
			try
			{
				method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void CallMessage(Behaviour b, string message)
		{
			MethodInfo method = FindMethod(b.GetType(), message, false);
			if (method != null)
				Call(b, method, null);
		}

		/// <summary>
		/// A message that no behaviour answers is dropped silently here, where Unity's default
		/// SendMessage logs an error for a missing receiver.
		/// </summary>
		internal static void SendMessage(GameObject go, string message, object value)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					MethodInfo method = FindMethod(c.GetType(), message, true);
					if (method != null)
						Call(c, method, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		// ---- activation -------------------------------------------------------------------------------

		// Applies a change of activeSelf or parent, then calls OnDisable / Awake, OnEnable on the objects it turned
		// inactive / active in the hierarchy.
		internal static void ChangeHierarchy(GameObject go, Action change)
		{
			HashSet<GameObject> before = ActiveSubtree(go);
			change();
			HashSet<GameObject> after = ActiveSubtree(go);
			foreach (GameObject o in before)
			{
				if (!after.Contains(o))
					Deactivated(o);
			}
			foreach (GameObject o in after)
			{
				if (!before.Contains(o) && o.activeInHierarchy)
				{
					foreach (Component c in o.m_Components.ToArray())
					{
						if (c is Behaviour b && !b.m_Destroyed && o.activeInHierarchy)
							Activate(b);
					}
				}
			}
		}

		static HashSet<GameObject> ActiveSubtree(GameObject go)
		{
			HashSet<GameObject> result = new HashSet<GameObject>();
			CollectActive(go, result);
			return result;
		}

		static void CollectActive(GameObject go, HashSet<GameObject> result)
		{
			if (!go.activeInHierarchy)
				return;
			result.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectActive(child.m_GameObject, result);
		}

		// Awake the first time, then OnEnable if enabled.
		internal static void Activate(Behaviour b)
		{
			if (!b.m_AwakeCalled)
			{
				b.m_AwakeCalled = true;
				CallMessage(b, "Awake");
			}
			if (b.m_IsEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
				CallMessage(b, "OnEnable");
		}

		// OnDisable on enabled behaviours; their coroutines stop, as in Unity.
		static void Deactivated(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is Behaviour b && !b.m_Destroyed)
				{
					if (b.m_AwakeCalled && b.m_IsEnabled)
						CallMessage(b, "OnDisable");
					if (b is MonoBehaviour mb)
						StopCoroutines(mb);
				}
			}
		}

		// ---- Invoke and coroutines --------------------------------------------------------------------

		static void RunInvokes()
		{
			List<Invocation> due = s_Invokes.FindAll(i => i.time <= Time.s_Time + 1e-6);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Invocation invocation in due)
			{
				// one cancelled by an earlier call of this frame does not run
				if (!s_Invokes.Remove(invocation))
					continue;
				MonoBehaviour target = invocation.target;
				if (target.m_Destroyed)
					continue;
				MethodInfo method = FindMethod(target.GetType(), invocation.method, false);
				if (method != null)
					Call(target, method, null);
				else
					Console.Error.WriteLine("Trying to Invoke method: " + target.GetType().Name + "." + invocation.method + " couldn't be called.");
			}
		}

		static void RunCoroutines()
		{
			for (int i = 0; i < s_Coroutines.Count; i++)
			{
				Coroutine c = s_Coroutines[i];
				if (c.m_Done || c.m_LastFrame == Time.s_FrameCount || !IsReady(c))
					continue;
				Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static bool IsReady(Coroutine c)
		{
			switch (c.m_Wait)
			{
				case WaitForSeconds _:
					return Time.s_Time + 1e-6 >= c.m_WaitUntil;
				case Coroutine other:
					return other.m_Done;
				default:
					return true;
			}
		}

		// Runs the coroutine to its next yield: a yielded IEnumerator runs nested; anything else is waited for.
		internal static void Step(Coroutine c)
		{
			c.m_LastFrame = Time.s_FrameCount;
			while (!c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done)
					return;
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0)
						c.m_Done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				// Any yielded value other than an IEnumerator, a WaitForSeconds or a Coroutine
				// resumes at the next frame's coroutine pass after Update. Unity instead resumes
				// WaitForFixedUpdate after the physics step and WaitForEndOfFrame after rendering.
				c.m_Wait = current;
				if (current is WaitForSeconds wait)
					c.m_WaitUntil = Time.s_Time + wait.m_Seconds;
				return;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if (ReferenceEquals(c.m_Owner, owner))
					c.m_Done = true;
			}
		}

		// ---- destruction ------------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_DestroyQueue.Add(new PendingDestroy { obj = obj, time = Time.s_Time + delay });
		}

		static void ProcessDestroys(bool all)
		{
			bool destroyed = false;
			for (int i = 0; i < s_DestroyQueue.Count; i++)
			{
				PendingDestroy pending = s_DestroyQueue[i];
				if (!all && pending.time > Time.s_Time + 1e-6)
					continue;
				s_DestroyQueue.RemoveAt(i--);
				DestroyNow(pending.obj);
				destroyed = true;
			}
			if (!destroyed)
				return;
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Invokes.RemoveAll(inv => inv.target.m_Destroyed);
			foreach (Coroutine c in s_Coroutines)
			{
				if (c.m_Owner.m_Destroyed)
					c.m_Done = true;
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> subtree = new List<GameObject>();
				CollectAll(go, subtree);
				foreach (GameObject o in subtree)
				{
					if (o.activeInHierarchy)
						Deactivated(o);
				}
				foreach (GameObject o in subtree)
				{
					foreach (Component c in o.m_Components.ToArray())
					{
						if (c is Behaviour b && b.m_AwakeCalled && !b.m_Destroyed)
							CallMessage(b, "OnDestroy");
					}
				}
				go.m_Transform.AttachTo(null);
				foreach (GameObject o in subtree)
				{
					o.m_Destroyed = true;
					foreach (Component c in o.m_Components)
						c.m_Destroyed = true;
				}
			}
			else if (obj is Behaviour b)
			{
				if (b.m_AwakeCalled && b.m_IsEnabled && b.m_GameObject.activeInHierarchy)
					CallMessage(b, "OnDisable");
				if (b.m_AwakeCalled)
					CallMessage(b, "OnDestroy");
				b.m_GameObject.m_Components.Remove(b);
				b.m_Destroyed = true;
			}
			else if (obj is Component c)
			{
				// Destroying a Transform does nothing here, with no message, where Unity refuses
				// and logs an error.
				if (!(c is Transform))
				{
					c.m_GameObject.m_Components.Remove(c);
					c.m_Destroyed = true;
				}
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void CollectAll(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectAll(child.m_GameObject, result);
		}
	}
}
