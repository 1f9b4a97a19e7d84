/*
 * Lookup contract that returns an untyped child object for a string key.
 */
namespace Assets.game.description._base {
    public interface IChildren {
        System.Object GetChild(System.String key);
    }
}
