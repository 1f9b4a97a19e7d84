/*
 * Base class for behaviours tied to one CharacterView. It keeps the view, offers an empty virtual
 * Init, and clears the view reference on the first Drop before the base Drop runs.
 */
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;

namespace Assets.game.character.behaviour._base {
	public abstract class CharacterBehaviourBase : ControlLoopBehaviour {
		protected CharacterBehaviourBase(CharacterView characterView) {
			this.characterView = characterView;
		}

		public CharacterView characterView { get; private set; }

	
		public virtual void Init() {
		
		}
		public override void Drop() {
			if (dropped) {
				return;
			}

			characterView = null;
			base.Drop();
		}
	}
}
