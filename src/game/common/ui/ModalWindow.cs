/*
 * Shows a modal prompt from a prefab, with a localized message, a Yes button and an optional No
 * button. The constructor stores locale ids, and SetTextYes and SetTextNo must be called before
 * Create, which resolves all three texts through OnChangeLocale. A button click or a joystick use
 * or cancel press reaches OnYes or OnNo. These raise the matching event with tag and then Drop the
 * window, which clears events and listeners and returns early once dropped.
 */
using System;
using Assets.game.common.locale;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.game.common.ui
{
    class ModalWindow : GUIBehaviour
    {
        /// <summary>
        /// Each answer raises at most one of these, because Drop runs right after and sets both to
        /// null.
        /// </summary>
        public event Action<object> onYes;
        public event Action<object> onNo;
        public object tag { get; set; }

        readonly bool showNo;
        string yesTextId;
        string noTextId;
        string messageId;

        public ModalWindow(string messageId, bool showNo, UnityEngine.RectTransform parent) : base("prefab/window/modal/ModalWindow", parent)
        {
            this.messageId = messageId;
            this.showNo = showNo;
        }

        public void SetTextYes(string yesTextId)
        {
            this.yesTextId = yesTextId;
        }

        public void SetTextNo(string noTextId)
        {
            this.noTextId = noTextId;
        }

        Button yes;
        Button no;
        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");
            GetElementComponent<Text>("_Text").text = Locale.GetString(messageId);
            // showNo changes only the No button's visibility: its listener is still added, and
            // joystick cancel in OnUpdate still calls OnNo.
            GetElement("_No").SetActive(showNo);
            yes = GetElementComponent<Button>("_Yes");
            no = GetElementComponent<Button>("_No");
            yes.onClick.AddListener(OnYes);
            no.onClick.AddListener(OnNo);
            LoopOn(Loops.UPDATE, OnUpdate);
            Timer.CreateRealtime(0.2f, Play, this, true);
            OnChangeLocale();
            GetElement("_JoystickYes").SetActive(InputManager.useJoystick);
            GetElement("_JoystickNo").SetActive(InputManager.useJoystick);
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_Text").text = Locale.GetString(messageId);
            GetElementComponent<Text>("_TextYes").text = Locale.GetString(yesTextId);
            GetElementComponent<Text>("_TextNo").text = Locale.GetString(noTextId);
            base.OnChangeLocale();
        }

        void OnUpdate()
        {
            // Use is checked before cancel and each branch returns, so a frame with both pressed
            // answers Yes only.
            if (InputManager.CheckJoystickControl("use", 1, 0.8f, 0.2f, 0.2f))
            {
                OnYes();
                return;
            }
            if (InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f, 0.2f))
            {
                OnNo();
                return;
            }
        }

        void OnNo()
        {
            if (onNo != null)
            {
                onNo(tag);
            }
            Drop();
        }

        void OnYes()
        {
            if (onYes != null)
            {
                onYes(tag);
            }
            Drop();
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }
            onYes = null;
            onNo = null;
            yes.onClick.RemoveAllListeners();
            no.onClick.RemoveAllListeners();
            base.Drop();
        }
    }
}
