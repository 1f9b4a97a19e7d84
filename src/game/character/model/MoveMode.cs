/*
 * The two ways a character can move: walking or flying.
 */
namespace Assets.game.character.model {
	public enum MoveMode {
		Walk,
		Fly
	}
}
