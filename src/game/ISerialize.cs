/*
 * Contract for types that can produce a serialized object form of themselves.
 */
namespace Assets.game {
	public interface ISerialize {
		object Serialize();
	}
}
