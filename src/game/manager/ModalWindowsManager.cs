/*
 * Keeps a stack of modal GUI windows in which only the top one is active: adding a window hides
 * the one below, and removing the top shows the next again. Each shown window gets a child built
 * from a loaded template and named injectionName. That child is placed as the first sibling and
 * sized 5000 by 5000, so it sits behind the window's contents and reaches far beyond them. Windows
 * leave the stack through RemoveWindow or by raising their onDrop event.
 */
using System.Collections.Generic;
using TalteRel.common;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using UnityEngine;

namespace Assets.game.manager
{
    public static class ModalWindowsManager
    {

        private static readonly List<GUIBehaviour> windows = new List<GUIBehaviour>();
        /// <summary>
        /// Template loaded by SetInjectionSplash; it must be set before showing any window that has
        /// no child of this name yet.
        /// </summary>
        private static GameObject injectionTmpl;

        public static int winCount => windows.Count;

        public const string injectionName = "[ModalWindowInjection]";

        public static void SetInjectionSplash(string injectionTmplPath)
        {
            injectionTmpl = Resources.Load<GameObject>(injectionTmplPath);
        }

        public static void AddWindow(GUIBehaviour window)
        {
            // The new window is activated before the previous top is hidden.
            ShowInjection(window);
            if (windows.Count > 0)
                HideWindow(windows[windows.Count - 1]);
            window.onDrop += WindowOnDrop;
            windows.Add(window);
        }

        public static void RemoveWindow(GUIBehaviour window)
        {
            HideWindow(window);
            // A window may be removed from any position. The top window is shown again afterwards,
            // and a removed window that was not on top was already hidden.
            windows.Remove(window);
            if (windows.Count > 0)
                ShowInjection(windows[windows.Count - 1]);
        }

        private static void HideWindow(GUIBehaviour window)
        {
            // A null GameObject is skipped rather than touched.
            if (window.gameObject != null)
                window.gameObject.SetActive(false);
        }

        private static void ShowInjection(GUIBehaviour window)
        {
            if (window.gameObject != null)
            {
                window.gameObject.SetActive(true);
                Transform injection = window.gameObject.transform.Find(injectionName);
                // The child is created once per window; showing it again finds it by name and
                // reuses it.
                if (injection == null)
                {
                    GameObject obj = Object.Instantiate(injectionTmpl);
                    obj.name = injectionName;
                    obj.transform.SetParent(window.gameObject.transform);
                    obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                    obj.GetComponent<RectTransform>().sizeDelta = Vector2.one * 5000f;
                    obj.transform.localScale = Vector3.one;
                    // As the first sibling it renders behind the window's other children.
                    obj.transform.SetAsFirstSibling();
                }
            }
        }


        private static void WindowOnDrop(IDroppableItem window)
        {
            RemoveWindow((GUIBehaviour)window);
        }
    }
}
