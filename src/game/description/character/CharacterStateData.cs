using Assets.game.description._base;

using TalteRel.common;

namespace Assets.game.description.character {
	/// <summary>
	/// One facing of a character: the arc it covers, the animation direction, the flip and the
	/// sorting offsets of the hands.
	/// </summary>
	public class CharacterStateData : ViewData {
		public CharacterStateData (RawNode node) : base (node) {
			this.degrees = node.GetInt ("degrees", 0);
			this.direction = node.GetInt ("direction", 0);
			this.flipX = node.GetBool ("flip_x", false);
			this.hideHand1 = node.GetBool ("hide_hand1", false);
			this.addHand0OrderW1 = node.GetInt ("add_hand0_order_w1", 0);
			this.addHand0OrderW1Melee = node.GetInt ("add_hand0_order_w1_melee", 0);
			this.addHandsOrderW2 = node.GetInt ("add_hands_order_w2", 0);
		}

		public int degrees { get; private set; }
		public int direction { get; private set; }
		public bool flipX { get; private set; }
		public bool hideHand1 { get; private set; }
		public int addHand0OrderW1 { get; private set; }
		public int addHand0OrderW1Melee { get; private set; }
		public int addHandsOrderW2 { get; private set; }
	}
}
