/*
 * EventAnimator sets Animator parameters from serialized entries: a root instance plays its first
 * entry whenever it is enabled or PoolOnStart runs, and any entry can be played by its id through
 * PlayAnimator. The attribute classes only carry data, an animator name or an enum type, for
 * whatever reads them.
 */
using System;
using UnityEngine;

public class EventAnimator : MonoBehaviour
{
    [Serializable]
    public class AnimatorData
    {
        /// <summary>
        /// Lookup key for PlayAnimator; ids may repeat, and every entry sharing one is played.
        /// </summary>
        public int m_DataID;
        public Animator m_Animator;
        public string m_Parameter;
        public AnimatorControllerParameterType m_ParameterType;
        public float m_FloatValue;
        public int m_IntValue;
        public bool m_BoolValue;
    };

    public bool m_HideChildrenRendererAtStart;
    public bool m_Root;
    public AnimatorData m_FirstAnimator;
    public System.Collections.Generic.List<AnimatorData> m_Animators = new System.Collections.Generic.List<AnimatorData>();

    void Awake()
    {
        if (m_HideChildrenRendererAtStart)
        {
            Renderer[] children = GetComponentsInChildren<Renderer>();
            foreach (Renderer child in children)
            {
                child.enabled = false;
            }
        }

        // Non-root instances drop their first entry; since Awake runs before OnEnable, the m_Root
        // test there fails first and the cleared reference is never read.
        if (!m_Root)
            m_FirstAnimator = null;
    }

    void OnEnable()
    {
        if (m_Root && m_FirstAnimator.m_Animator != null)
        {
            PlaySubAnimator(m_FirstAnimator);
        }
    }

    /// <summary>
    /// Same check as OnEnable, so a root instance replays its first entry each time this is
    /// invoked.
    /// </summary>
    void PoolOnStart()
    {
        if (m_Root && m_FirstAnimator.m_Animator != null)
        {
            PlaySubAnimator(m_FirstAnimator);
        }
    }

    void PlayAnimator(int i_ID)
    {
        // Entries play in list order; an id with no match does nothing.
        foreach (AnimatorData animator in m_Animators)
        {
            if (animator.m_DataID == i_ID)
            {
                PlaySubAnimator(animator);
            }
        }
    }

    void PlaySubAnimator(AnimatorData i_Data)
    {
        // A null or empty parameter name leaves the animator untouched. Only the value field
        // matching the type is used, e.g. Bool reads m_BoolValue and ignores the float and int.
        if (!string.IsNullOrEmpty(i_Data.m_Parameter))
        {
            switch (i_Data.m_ParameterType)
            {
                case AnimatorControllerParameterType.Float:
                    i_Data.m_Animator.SetFloat(i_Data.m_Parameter, i_Data.m_FloatValue);
                    break;
                case AnimatorControllerParameterType.Int:
                    i_Data.m_Animator.SetInteger(i_Data.m_Parameter, i_Data.m_IntValue);
                    break;
                case AnimatorControllerParameterType.Bool:
                    i_Data.m_Animator.SetBool(i_Data.m_Parameter, i_Data.m_BoolValue);
                    break;
                case AnimatorControllerParameterType.Trigger:
                    i_Data.m_Animator.SetTrigger(i_Data.m_Parameter);
                    break;
            }
        }
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class TagAttribute : PropertyAttribute
{

}

public class SortingLayerAttribute : PropertyAttribute
{
}

public class AnimatorParameterAttribute : PropertyAttribute
{
    public string m_AnimatorObject;

    public AnimatorParameterAttribute()
    {
        // Empty string rather than null, so callers can test with string.IsNullOrEmpty.
        m_AnimatorObject = string.Empty;
    }

    public AnimatorParameterAttribute(string i_Animator)
    {
        m_AnimatorObject = i_Animator;
    }
}

public class EnumAttribute : PropertyAttribute
{
    public System.Type m_Enum;
    public EnumAttribute(System.Type i_Enum)
    {
        m_Enum = i_Enum;
    }
}
