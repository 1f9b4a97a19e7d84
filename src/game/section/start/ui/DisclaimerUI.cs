/*
 * Shows the localized disclaimer and drops itself after 8 seconds or on any key press, whichever
 * comes first; StartSection waits for that drop before continuing.
 */
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;
using Assets.game.common.locale;

namespace Assets.game.section.start.ui {
	public class DisclaimerUI: GUIBehaviour {
		public DisclaimerUI(RectTransform parent): base("prefab/ui/Disclaimer", parent) {
		}

		public override void Create() {
			base.Create();
			CreateElementsMap();
			GetElementComponent<Text>("_DisclaimerText").text = Locale.GetString("disclaimer_text");
			LoopOn(Loops.UPDATE, OnUpdate);
			Play();
			Timer.Create(8, Drop, this, true);
		}

		private void OnUpdate() {
			if (Input.anyKey) Drop();
		}
	}
}
