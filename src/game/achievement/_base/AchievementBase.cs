/*
 * Base class for the achievements: it restores the completed flag from a node, derives the name
 * and description ids, and provides the notify, complete and serialize steps. Subclasses subscribe
 * to game events in Attach and unsubscribe in Detach. They call UpdateState when progress changes
 * and Completed when the goal is met. Serialize returns a dictionary that subclasses extend
 * through Dict.
 */
using System.Collections.Generic;
using TalteRel.common;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using Assets.game.character.model;

namespace Assets.game.achievement._base
{
    public abstract class AchievementBase : ControlLoopBehaviour, ISerialize
    {
        public bool completed { get; private set; }
        public string achievementId { get; protected set; }
        public bool global { get; protected set; }

        protected string nameId;
        protected string descriptionId;

        protected AchievementBase(RawNode node, string achievementId)
        {
            this.achievementId = achievementId;
            completed = node.GetBool("completed", false);

            // For an id such as kill_boss these become kill_boss_name and kill_boss_description.
            nameId = achievementId + "_name";
            descriptionId = achievementId + "_description";
        }

        protected void UpdateState()
        {
            GEvent.Call(GEventCaterories.UPDATE_ACHIEVEMENT, this);
        }

        public void SetCompleted(bool value)
        {
            // Only sets the flag; unlike Completed, it neither detaches nor raises events.
            completed = value;
        }

        protected void Completed()
        {
            completed = true;
            // Detaching before either event stops the subclass handlers from reacting to more game
            // events once the goal is met, and listeners of both events already see completed as
            // true.
            Detach();
            UpdateState();
            Debug.Log(achievementId + " : complete");
            GEvent.Call(GEventCaterories.COMPLETE_ACHIEVEMENT, this);
        }

        public override void Drop()
        {
            // Detach runs only on the first Drop.
            if (dropped)
                return;
            Detach();
            base.Drop();
        }

        public abstract void Check();
        public abstract void Attach();
        public abstract void Detach();
        protected static Dictionary<string, object> Dict(object dict)
        {
            // A direct cast, so it throws unless the object is a Dictionary<string, object>, which
            // the base Serialize returns.
            return (Dictionary<string, object>)dict;
        }


        public virtual object Serialize()
        {
            return new Dictionary<string, object>
            {
                {"completed", completed}
            };
        }
    }
}
