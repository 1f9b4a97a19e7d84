using System;

namespace TalteRel.unityEngine._base {
	/// <summary>
	/// Drop takes effect once: it marks the item dropped and calls onDrop with it.
	/// </summary>
	public class DroppableItemBase : IDroppableItem {
		public bool dropped { get; private set; }

		public event Action<IDroppableItem> onDrop;

		public virtual void Drop() {
			if (dropped) {
				return;
			}

			dropped = true;

			if (onDrop != null) {
				onDrop(this);
			}

			onDrop = null;
		}
	}
}
