/*
 * Runs one or more rounds of perk picking. Each round, ShowPerks offers up to fromCount random
 * perks that the character doesn't own and whose prerequisite perk, if it has one, is owned.
 * Clicking a card with mouse or joystick applies that perk and animates a copy of the card.
 * Afterwards it either starts the next round or calls selectEnd once, when selectCount rounds are
 * done. The locked flag and Pause/Play keep input from acting while a choice plays out.
 */
using System;
using System.Collections.Generic;
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.perks;
using Assets.game.future;
using Assets.game.manager.inputManager;
using TalteRel.common.future;
using TalteRel.common.future.utils;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.game.section.perks.ui {
	public class SelectPerkUI: GUIBehaviour {
		private readonly List<PerkItemUI> items = new List<PerkItemUI>();
		private readonly List<string> perkIds = new List<string>();
		/// <summary>
		/// Rounds still to start; ShowPerks decrements it. With selectCount 2, the first ShowPerks
		/// leaves 1, so the first pick opens a second round that leaves 0, and the second pick ends
		/// selection.
		/// </summary>
		private int selectCount;
		private int fromCount;
		public Action selectEnd;
		private PerkItemUI selected;
		/// <summary>
		/// Index into items of the card highlighted for the joystick.
		/// </summary>
		private int currentIdx;
		private bool locked;

		public SelectPerkUI(GameObject go, int selectCount, int fromCount): base(go) {
			this.selectCount = selectCount;
			this.fromCount = fromCount;
		}

		public override void Create() {
			base.Create();
			CreateElementsMap();
			ShowPerks();
			GetElementComponent<Text>("_PerkDescription").text = Locale.GetString("choose_perk");
			EnableJoystick(InputManager.useJoystick);
			GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
			LoopOn(Loops.UPDATE, OnUpdate);
			Play();
		}

		private void SelectItem() {
			foreach (var item in items) item.DeselectJoystick();
			items[currentIdx].SelectJoystick();
		}

		private void OnUpdate() {
			if (!InputManager.useJoystick) return;
			// Moving right past the last card wraps to the first: with 3 items, index 2 becomes 3,
			// which equals Count, so it resets to 0. Moving left from 0 wraps to Count - 1.
			if (InputManager.GetAxisPressDown("Joystick Horizontal", .8f, .2f)) {
				currentIdx++;
				if (currentIdx == items.Count) currentIdx = 0;
				SelectItem();
			}
			if (InputManager.GetAxisPressDown("Joystick Horizontal", -.8f, -.2f)) {
				currentIdx--;
				if (currentIdx < 0) currentIdx = items.Count - 1;
				SelectItem();
			}
			if (InputManager.CheckJoystickControl("use", 1, .8f, .2f, .2f)) {
				items[currentIdx].Click();
				// Stops the update loop so the joystick can't click again; ShowPerks calls Play
				// when the next round starts.
				Pause();
			}
		}

		private void EnableJoystick(object obj) {
			var useJoystick = (bool)obj;
			Cursor.visible = !useJoystick;
			foreach (var item in items) {
				// In joystick mode the cursor is hidden and raycasts are turned off, so the
				// pointer can't hover or click cards.
				item.EnableRaycast(!useJoystick);
				item.DeselectJoystick();
			}
			if (useJoystick) {
				currentIdx = 0;
				items[0].SelectJoystick();
			}
		}

		private void ShowPerks() {
			foreach (var item in items) item.Drop();
			items.Clear();
			perkIds.Clear();
			locked = false;
			Play();
			// Candidates are perks not yet owned whose prevPerk is empty or already owned.
			foreach (var perkData in DataRepo.perkDataCollection) {
				if (Player.character.perks.Contains(perkData.Key)) continue;
				if (!string.IsNullOrEmpty(perkData.Value.prevPerk) && !Player.character.perks.Contains(perkData.Value.prevPerk)) continue;
				perkIds.Add(perkData.Key);
			}
			for (var i = 0; i < fromCount; i++) {
				if (perkIds.Count == 0) break;
				// Perks are drawn without replacement, so a round never shows the same perk twice.
				// A round shows fewer than fromCount cards when candidates run out.
				var idx = UnityEngine.Random.Range(0, perkIds.Count);
				var perkId = perkIds[idx];
				perkIds.RemoveAt(idx);
				var element = new PerkItemUI(DataRepo.perkDataCollection[perkId], GetElementComponent<RectTransform>("_PerkList"));
				element.Create();
				element.onSelect = OnSelect;
				element.onPointerEnter = OnPointerEnter;
				element.onPointerExit = OnPointerExit;
				// Each card grows from 0.3 to full scale over 0.5 with EaseOutBack and is unlocked
				// only when that finishes.
				new ScaleGameObjectEasingFunctionFuture(element.gameObject, .3f*Vector3.one, Vector3.one, EasingFunction.Ease.EaseOutBack, .5f).Run().AddListener(f => element.UnLock());
				items.Add(element);
			}
			selectCount--;
		}

		private void OnPointerExit(PerkItemUI obj) {
			GetElementComponent<Text>("_PerkDescription").text = Locale.GetString("choose_perk");
			foreach (var item in items) item.Select(false);
		}

		private void OnPointerEnter(PerkItemUI obj) {
			obj.Select(true);
			GetElementComponent<Text>("_PerkDescription").text = Locale.GetString(obj.perkData.linkText);
		}

		private void OnSelect(PerkItemUI obj) {
			// Guards against a second pick in the same round; ShowPerks clears it.
			if (locked) return;
			locked = true;
			Player.character.AddAndApplyPerk(obj.perkData);
			GetElementComponent<Text>("_PerkDescription").text = string.Empty;
			var compositeFuture = new CompositeFuture();
			foreach (var item in items) {
				if (item == obj) {
					obj.Hide();
					// The chosen card is hidden and copied onto the canvas root at its own x and
					// the list's y. The copy can then move up and scale to double size outside the
					// list while every card is locked; the 1.6 wait keeps the copy on screen.
					selected = new PerkItemUI(obj.perkData, CurrentCanvas.CanvasRect());
					selected.Create();
					selected.gameObject.transform.localScale = obj.gameObject.transform.localScale;
					selected.rectTransform.localPosition = new Vector3(obj.rectTransform.localPosition.x, GetElementComponent<RectTransform>("_PerkList").anchoredPosition.y);
					selected.Lock();
					compositeFuture.AddFuture(new TranslateUILocalTimeFuture(selected.rectTransform, new Vector2(0, 200), .3f));
					compositeFuture.AddFuture(new ScaleGameObjectEasingFunctionFuture(selected.gameObject, selected.gameObject.transform.localScale, Vector3.one*2, EasingFunction.Ease.Linear,.3f));
					compositeFuture.AddFuture(FutureUtils.Wait(1.6f));
				}
				item.Lock();
			}
			// When the composite future completes, the copy is dropped. A new round re-highlights
			// the first card for joystick users; otherwise selectEnd runs and is cleared, so it
			// fires only once.
			compositeFuture.AddListener(f => {
				selected.Drop();
				selected = null;
				if (selectCount > 0) {
					ShowPerks();
					if (InputManager.useJoystick) {
						currentIdx = 0;
						items[0].SelectJoystick();
					} 
				} else {
					if (selectEnd != null) selectEnd();
					selectEnd = null;
				}
			}).Run();
		}

		public override void Drop() {
			if (dropped) return;
			foreach (var item in items) item.Drop();
			items.Clear();
			// Cleared so that selectEnd is not invoked after Drop.
			selectEnd = null;
			gameObject.SetActive(false);
			base.Drop();
		}
	}
}
