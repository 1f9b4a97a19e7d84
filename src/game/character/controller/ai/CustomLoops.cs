using TalteRel.unityEngine.loop;

namespace Assets.game.character.controller.ai {
    /// <summary>
    /// The loop controllers think on.
    /// </summary>
    public static class CustomLoops {
        public static readonly int AI_UPDATE = Loops.UPDATE;
    }
}
