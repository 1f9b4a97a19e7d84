/*
 * A hover tooltip, bound to one object of type T, that follows the mouse over a GameObject passed
 * to Attach. On pointer enter it is activated off-screen and onPreShow lets subscribers fill it.
 * After 0.3 s of real time its height is fitted to the text and it is moved to the pointer.
 * Pointer moves reposition it and pointer exit hides it, each raising its own event. Create must
 * run before the pointer events fire, because they rely on offset and the element map, and pointer
 * enter does nothing while a joystick is in use.
 */
using System;
using Assets.game.component.input;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.game.common.ui.tooltip
{
    public class Tooltip<T> : GUIBehaviour where T : class
    {
        public event Action<Tooltip<T>> onPreShow;
        public event Action<Tooltip<T>> onShow;
        public event Action<Tooltip<T>> onMove;
        public event Action<Tooltip<T>> onHide;
      
        /// <summary>
        /// Component added to the attached object; Drop destroys it so its handlers stop firing.
        /// </summary>
        private MousePointerEvents mousePointerEvents;
        public T bindingObject { get; private set; }
        private Func<object, string> textFunc;
        private object tagObj;
        private Vector2 offset;
        /// <summary>
        /// While this is non-null the tooltip is not yet sized and placed, so pointer moves are
        /// ignored.
        /// </summary>
        private Timer showTimer;

        public Tooltip(T bindingObject, RectTransform parent) : base("prefab/ui/Tooltip", parent)
        {
            this.bindingObject = bindingObject;
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");
            SetActive(false);
            // The horizontal gap scales with the canvas x scale, while the vertical gap stays 30
            // units.
            offset = new Vector2(30*CurrentCanvas.GetCanvasScaleX(), 30);
            RectTransform text = GetElementComponent<RectTransform>("_Text");
            // Shifts the text down by half the vertical offset, leaving room for the title above
            // it.
            text.anchoredPosition = new Vector2(text.anchoredPosition.x, text.anchoredPosition.y - offset.y/2.0f);
        }

        public void Attach(GameObject go)
        {
            mousePointerEvents = go.AddComponent<MousePointerEvents>();
            mousePointerEvents.onPointerEnter += (o, data) =>
            {
                if (InputManager.useJoystick)
                {
                    return;
                }
                // Parks the tooltip far above the screen so it is not seen at its old size before
                // the timer fits it.
                Position(new Vector2(0, 10000));
                if (onPreShow != null)
                {
                    onPreShow(this);               
                }
                SetActive(true);
                showTimer = Timer.CreateRealtime(0.3f, () =>
                {
                    // The height becomes the text rect height plus twice offset.y; for example, a
                    // 100-unit text gives 160.
                    rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, GetElementComponent<RectTransform>("_Text").rect.height + offset.y*2.0f);
                    showTimer = null;
                    Position(data.position);          
                    rectTransform.SetAsLastSibling();                    
                    if (onShow != null)
                    {
                        onShow(this);
                    }
                }, this, true);
            };
            mousePointerEvents.onPointerMove += (o, vector2) =>
            {
                if (showTimer != null)
                {
                    return;
                }
                Position(vector2);
                if (onMove != null)
                {
                    onMove(this);
                }
            };
            mousePointerEvents.onPointerExit += (o, data) =>
            {
                // Leaving before the delay ends cancels the pending show, so the tooltip never
                // appears.
                if (showTimer != null)
                {
                    showTimer.Drop();
                    showTimer = null;
                }
                SetActive(false);
                if (onHide != null)
                {
                    onHide(this);
                }
            };
        }

        /// <summary>
        /// Converts a screen-pixel position into canvas units and then into an offset from the
        /// canvas centre. The tooltip goes to the right of the pointer unless that would cross the
        /// right edge, and below it unless the pointer is nearer the bottom than the tooltip height
        /// plus offset.y. On a 1920x1080 canvas and screen, with size 300x160, offset 30 and the
        /// pointer at (1800,100), it flips left and up to (660,-330).
        /// </summary>
        private void Position(Vector2 position)
        {
            Vector2 screenSize = CurrentCanvas.CanvasRect().sizeDelta;

            float scaleX = Screen.width/screenSize.x;
            float scaleY = Screen.height/screenSize.y;
            Vector2 position2 = new Vector2(position.x / scaleX, position.y / scaleY);
            Vector2 dasCenter = position2 - new Vector2(screenSize.x/2.0f, screenSize.y/2.0f);
            Vector2 resultPosition;
            Vector2 size = rectTransform.sizeDelta;

            if (position2.x + size.x + offset.x > screenSize.x) //справа за границей
            {
                resultPosition = dasCenter + new Vector2(- size.x/2.0f- offset.x, - size.y/2.0f - offset.y);
                // Simplifies to size.y + offset.y > position2.y, meaning there is not enough room
                // below the pointer.
                if (screenSize.y - position2.y + size.y + offset.y > screenSize.y)
                {
                    resultPosition = dasCenter + new Vector2(- size.x/2.0f- offset.x, size.y/2.0f + offset.y);
                }
            }
            else
            {
                resultPosition = dasCenter + new Vector2(size.x/2.0f+ offset.x, - size.y/2.0f - offset.y); //ставим таб снизу
                if (screenSize.y - position2.y + size.y + offset.y > screenSize.y)
                {
                    resultPosition = dasCenter + new Vector2(size.x/2.0f+ offset.x, size.y/2.0f + offset.y); //ставим таб сверху
                }
            }

            rectTransform.anchoredPosition = resultPosition;
        }

        public void SetWidth(int width)
        {
            rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
        }

        public void SetText(string title, string text)
        {
            GetElementComponent<Text>("_Title").text = title;
            GetElementComponent<Text>("_Text").text = text;
        }

        /// <summary>
        /// Clears every event and reference so subscribers and the bound object are released once
        /// the tooltip is dropped.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
                return;
            UnityEngine.Object.Destroy(mousePointerEvents);
            onPreShow = null;
            onHide = null;
            onMove = null;
            onShow = null;
            tagObj = null;
            textFunc = null;
            bindingObject = null;
            base.Drop();
        }
    }
}
