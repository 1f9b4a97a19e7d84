/*
 * Base for AI actions: a per-frame Update, hooks for losing and regaining control, an isDone flag
 * and one-shot start and end events.
 */
using System;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    public abstract class AIActionBase : DroppableItemBase
    {
        public bool isDone { get; protected set; }

        public abstract void Update();
        public abstract void OnLooseControl();
        public abstract void OnEnableControl();

        /// <summary>
        /// Clears both events before marking done, so dropping never raises onEnd.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
                return;

            onStart = null;
            onEnd = null;
            isDone = true;
            base.Drop();
        }

        public event Action<AIActionBase> onStart;
        public event Action<AIActionBase> onEnd;

        /// <summary>
        /// Handlers are cleared after invoking, so a second call to CallEnd or CallStart does
        /// nothing.
        /// </summary>
        public void CallEnd()
        {
            if (onEnd != null)
                onEnd(this);
            onEnd = null;
        }

        public void CallStart()
        {
            if (onStart != null)
                onStart(this);
            onStart = null;
        }
    }
}
