/*
 * Item contract with a dropped flag, a Drop method and an onDrop event.
 */
using System;

namespace TalteRel.unityEngine._base {
    public interface IDroppableItem {
		bool dropped { get; }
		event Action<IDroppableItem> onDrop;
		void Drop();
	}
}
