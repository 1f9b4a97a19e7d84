/*
 * Six section values with None first, so default(Section) is None.
 */
namespace Assets.game.section {
    public enum Section {
        None,
        Start,
        GamePlay,
        Perks,
        Comix,
        EndGame
    }
}
