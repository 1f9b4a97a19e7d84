/*
 * Counts global decor-destroy events and completes once count of them have occurred, restoring the
 * running total from the node's counter and saving it there. It holds no character reference, so
 * Detach only removes the event handler.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using TalteRel.unityEngine;

namespace Assets.game.achievement
{
    internal class DestroyDecorAchievement : AchievementBase
    {
        private readonly int count;
        private int counter;

        public DestroyDecorAchievement(RawNode node, int count, string achievementId) : base(node, achievementId)
        {
            this.count = count;
            global = true;
            counter = node.GetInt("counter");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            GEvent.Attach(GEventCaterories.DESTROY_DECOR, OnDestroy);
        }

        private void OnDestroy(object obj)
        {
            // The event payload is ignored and every destroy counts; with count 10 and a saved
            // counter of 9, the next event completes.
            counter++;
            UpdateState();
            if (counter >= count)
                Completed();
        }

        public override void Detach()
        {
            GEvent.Detach(GEventCaterories.DESTROY_DECOR, OnDestroy);
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("counter", counter);
            return dict;
        }
    }
}
