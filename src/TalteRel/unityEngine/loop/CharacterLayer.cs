namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// Faction layers of characters.
	/// </summary>
	public static class CharacterLayer {
		public const int Enemy = 21;
	}
}
