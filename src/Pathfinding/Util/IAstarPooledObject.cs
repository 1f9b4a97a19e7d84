namespace Pathfinding.Util {
	/// <summary>Interface for objects which can be pooled</summary>
	public interface IAstarPooledObject {
		/// <summary>Called when the object has been added to the pool and can be reused</summary>
		void OnEnterPool();
	}
}
