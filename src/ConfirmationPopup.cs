/*
 * A confirmation window that is opened and filled in through a callback. LoadPopup stores a static
 * one-shot callback and asks the WindowsManager to push the window. When the window starts, it
 * passes itself to that callback, so the caller can set the text and the accept and cancel
 * handlers, and then clears it. A button click picks one handler and removes the window, and the
 * handler runs when the window is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;
using RenneVan;

public class ConfirmationPopup : Window
{
    public delegate void LoadedCallback(ConfirmationPopup ao_Popup);
    /// <summary>
    /// Shared by all instances and holds one pending request: while it is set, LoadPopup refuses
    /// new requests until Start uses it.
    /// </summary>
    static LoadedCallback m_LoadedCallback;

    public delegate void m_CallbackEnd();
    public m_CallbackEnd callbackEnd;

    [SerializeField] public Text m_TitleLabel;
    [SerializeField] public Text m_MessageLabel;


    public m_CallbackEnd callback_Accept;
    public m_CallbackEnd callback_Cancel;

    protected override void Start()
    {
        base.Start();
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_poppup_in);

        if (m_LoadedCallback != null)
        {
            m_LoadedCallback.Invoke(this);

            // Cleared after use so the next LoadPopup can succeed and a later instance does not
            // run this callback again.
            m_LoadedCallback = null;
        }
    }

    protected override void OnDestroy()
    {
        if (callbackEnd != null)
        {
            callbackEnd.Invoke();
        }

        base.OnDestroy();
    }

    public void OnClick_Accept()
    {
        // Stored here instead of being called, so the handler runs from OnDestroy once the window
        // is gone.
        callbackEnd = callback_Accept;
        Singleton<WindowsManager>.Instance.RemoveWindow(WindowID.ID.ConfirmationPopup);
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_clic);
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_poppup_out);
    }

    public void OnClick_Cancel()
    {
        callbackEnd = callback_Cancel;
        Singleton<WindowsManager>.Instance.RemoveWindow(WindowID.ID.ConfirmationPopup);
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_clic);
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_poppup_out);
    }

    public void SetInfoPopup(string _Title, string _message)
    {
        m_TitleLabel.text = _Title;
        m_MessageLabel.text = _message;

        // Each label's font is replaced only when LocalizationManager returns replacement info for
        // it; otherwise the current font is kept.
        if (Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_TitleLabel.font) != null)
        {
            m_TitleLabel.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_TitleLabel.font).m_NewFont;
        }
        if (Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_MessageLabel.font) != null)
        {
            m_MessageLabel.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_MessageLabel.font).m_NewFont;
        }
    }

    public static bool LoadPopup(LoadedCallback ao_Callback)
    {
        // Returns false while a request is still waiting for Start, or once the WindowsManager
        // singleton is destroyed.
        if (m_LoadedCallback == null && !Singleton<WindowsManager>.IsDestroyed())
        {
            m_LoadedCallback = ao_Callback;
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ConfirmationPopup);
            return true;
        }

        return false;
    }
}
