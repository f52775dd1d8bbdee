/*
 * Keeps the newest 30 log messages, newest first, in one static list shared by all callers.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace QuaneVex
{

    public class DebugLog : MonoBehaviour
    {
        private const int m_MaxLog = 30;

        public static LinkedList<string> m_Logs = new LinkedList<string>();
        private GUIStyle m_Style;

        /// <summary>
        /// Calls to these methods are removed at compile time unless DRAVATRO_CHEATMENUS is
        /// defined.
        /// </summary>
        [Conditional("DRAVATRO_CHEATMENUS")]
        public static void Clear()
        {
            m_Logs.Clear();
        }

        [Conditional("DRAVATRO_CHEATMENUS")]
        public static void Log(string i_Log)
        {
            if (m_Logs.Count >= m_MaxLog)
            {
                // At the cap, the oldest tail node is detached, overwritten with the new text and
                // moved to the head, so the count stays at 30.
                var first = m_Logs.Last;
                m_Logs.RemoveLast();
                first.Value = i_Log;
                m_Logs.AddFirst(first);
            }
            else
            {
                m_Logs.AddFirst(new LinkedListNode<string>(i_Log));
            }
        }

        [Conditional("DRAVATRO_CHEATMENUS")]
        public static void Log(object ao_Object)
        {
            if (!Application.isPlaying)
            {
                return;
            }
            if (!(ao_Object is string))
            {
                return;
            }
        }
    }
}
