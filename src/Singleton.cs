using UnityEngine;

// One live instance of T: the first one that wakes up (or is asked for) is the instance, a second one destroys itself.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T m_Instance;
	static bool m_IsDestroyed;

	// Set by the subclass before base.Awake(): the instance survives scene loads
	protected static bool m_DontDestroyOnLoad;

	// The live instance; if none, the one in the scene, else a new GameObject named after T
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
				if (m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}

	// The instance was destroyed and none has taken its place
	public static bool IsDestroyed()
	{
		return m_IsDestroyed;
	}

	// A live instance is registered
	public static bool Exists()
	{
		return m_Instance != null;
	}

	public virtual void Awake()
	{
		if (m_Instance != null && m_Instance != this)
		{
			Destroy(this);
			return;
		}
		m_Instance = this as T;
		m_IsDestroyed = false;
		if (m_DontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
			m_IsDestroyed = true;
		}
	}
}
