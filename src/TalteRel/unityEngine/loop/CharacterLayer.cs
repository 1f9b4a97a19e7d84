using Assets.game;

namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// Faction layers of characters.
	/// </summary>
	public static class CharacterLayer {
		public const int Enemy = Layers.ENEMY_COLLIDER;
	}
}
