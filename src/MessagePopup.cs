/*
 * Shows a generic popup with a title and a message. It loads the same way as LevelUpPopup:
 * LoadPopup stores one pending static callback and pushes the window, Start passes the new
 * instance to it once so the caller can fill it through SetInfoPopup, and OnDestroy fires
 * callbackEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

public class MessagePopup : Window
{
    public delegate void LoadedCallback(MessagePopup ao_Popup);
    /// <summary>
    /// Only one load can be pending at a time; Start clears this after invoking it.
    /// </summary>
    static LoadedCallback m_LoadedCallback;

    public delegate void m_CallbackEnd();
    public m_CallbackEnd callbackEnd;

    [SerializeField] public Text m_TitleLabel;
    [SerializeField] public Text m_MessageLabel;

    protected override void Start()
    {
        base.Start();

        if (m_LoadedCallback != null)
        {
            m_LoadedCallback.Invoke(this);

            m_LoadedCallback = null;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (callbackEnd != null)
        {
            callbackEnd.Invoke();
        }
    }

    //--------------------------------------
    public void OnClick_Resume()
    {
        m_SM.SetState(StateClosing);
    }

    public void SetInfoPopup(string _Title, string _message)
    {
        m_TitleLabel.text = _Title;
        m_MessageLabel.text = _message;
    }

    /// <summary>
    /// Returns false if a callback is still pending or the window manager is gone, and in that case
    /// no window is pushed.
    /// </summary>
    public static bool LoadPopup(LoadedCallback ao_Callback)
    {
        if (m_LoadedCallback == null && !Singleton<WindowsManager>.IsDestroyed())
        {
            m_LoadedCallback = ao_Callback;
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MessagePopup);
            return true;
        }

        return false;
    }
}
