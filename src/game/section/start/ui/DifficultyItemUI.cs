/*
 * One difficulty card for the start menu. It is a prefab with a localized name and description, a
 * sprite, and a button that raises onClick with its difficulty index. Enabled(false) hides the
 * border and name, sets the material's _EffectAmount to 1 and blocks selection. Select shows the
 * highlight and, in joystick mode, a joystick marker.
 */
using System;
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.start.ui {
	public class DifficultyItemUI : GUIBehaviour {
		private readonly string dNameId;
		private readonly string dDescriptionId;
		private readonly string spritePath;
		private Button btn;
		private Material mat;
		private int difficulty;
		public event Action<int> onClick;
		private bool enabled = true;

		public DifficultyItemUI(int difficulty, string spritePath, string dNameId, string dDescriptionId, RectTransform parent) : base("prefab/ui/DifficultyElement", parent) {
			this.difficulty = difficulty;
			this.spritePath = spritePath;
			this.dNameId = dNameId;
			this.dDescriptionId = dDescriptionId;
		}

		public override void Create() {
			base.Create();
			CreateElementsMap();
			SetLocale();
			GetElementComponent<Image>("_ButtonImage").sprite = SpriteAtlasCache.GetSprite(spritePath);
			btn = GetElementComponent<Button>("_ButtonImage");
			btn.onClick.AddListener(OnClick);
			// The material is copied per card, so setting _EffectAmount on one card doesn't change
			// others sharing the prefab material; Drop destroys the copy.
			mat = new Material(GetElementComponent<Image>("_ButtonImage").material);
			GetElementComponent<Image>("_ButtonImage").material = mat;
			GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
			EnableJoystick(InputManager.useJoystick);
		}

		private void EnableJoystick(object obj) {
			// On every input-mode change the button is switched off for 0.3 and then restored from
			// the enabled flag, so a disabled card stays unclickable.
			btn.enabled = false;
			Timer.Create(.3f, () => {
				btn.enabled = enabled;
			}, this, true);
		}

		public void Select(bool select) {
			// A disabled card never shows as selected.
			if (!enabled) select = false;
			GetElement("_Joystick").SetActive(InputManager.useJoystick && select);
			gameObject.GetComponent<Image>().enabled = select;
		}

		public void Enabled(bool enabled) {
			this.enabled = enabled;
			if (!enabled) Select(false);
			btn.enabled = enabled;
			GetElement("_ImageBorder").SetActive(enabled);
			GetElement("_DifficultyName").SetActive(enabled);
			mat.SetFloat("_EffectAmount", enabled? 0:1);
		}

		private void OnClick() {
			if (onClick != null) onClick(difficulty);
		}

		private void SetLocale() {
			GetElementComponent<Text>("_DifficultyName").text = Locale.GetString(dNameId);
			GetElementComponent<Text>("_DifficultyDescription").text = Locale.GetString(dDescriptionId);
		}

		public override void Drop() {
			if (dropped) return;
			btn.onClick.RemoveAllListeners();
			UnityEngine.Object.Destroy(mat);
			onClick = null;
			base.Drop();
		}
	}
}
