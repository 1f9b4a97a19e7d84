/*
 * Difficulty picker opened from the start menu. It builds three cards, indices 0 to 2, enables
 * only those up to Player.maxGameDifficulty and highlights that one. After 0.3 it starts reading
 * joystick and cancel input. Choosing the current maximum starts a new game at once; any other
 * choice asks for confirmation in a modal window first. Starting a game creates it on Player and
 * switches to Comix with a scene load.
 */
using System.Collections.Generic;
using Assets.game.common;
using Assets.game.common.ui;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.section.start.ui {
	internal class DifficultySelectUI: GUIBehaviour {
		/// <summary>
		/// Joystick highlight; Next and Prev keep it between 0 and Player.maxGameDifficulty.
		/// </summary>
		private int currentIdx;
		private readonly List<DifficultyItemUI> list = new List<DifficultyItemUI>();

		public DifficultySelectUI(RectTransform parent) : base("prefab/ui/Difficulty", parent) {
		}

		public override void Create() {
			base.Create();
			CreateElementsMap();
			var spriteNames = new[] { "@ui:easy", "@ui:medium", "@ui:hard" };
			for (var i = 0; i < 3; i++) {
				var difficultyItem = new DifficultyItemUI(i, spriteNames[i], "difficulty_name_" + i, "difficulty_description_" + i, GetRectTransform("_Root"));
				difficultyItem.onClick += OnDifficultyChoose;
				difficultyItem.Create();
				list.Add(difficultyItem);
				var currentDifficulty = Player.maxGameDifficulty;
				difficultyItem.Select(i == currentDifficulty);
				if (i > currentDifficulty) difficultyItem.Enabled(false);
			}
			EnableJoystick(InputManager.useJoystick);
			GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
			Timer.Create(.3f, () => {
				LoopOn(Loops.UPDATE, Update);
				Play();
			}, this, true);
		}

		private void Next() {
			// There is no wrap-around: with maxGameDifficulty 1 and currentIdx 1, Next does
			// nothing, so disabled cards can't be reached.
			if (currentIdx + 1 > Player.maxGameDifficulty) return;
			currentIdx++;
			for (var i = 0; i < list.Count; i++) list[i].Select(i == currentIdx);
		}

		private void Prev() {
			if (currentIdx - 1 < 0) return;
			currentIdx--;
			for (var i = 0; i < list.Count; i++) list[i].Select(i == currentIdx);
		}

		private void Update() {
			if (InputManager.useJoystick) {
				if (InputManager.GetAxisPressDown("Joystick Horizontal", .8f, .2f)) Next();
				if (InputManager.GetAxisPressDown("Joystick Horizontal", -.8f, -.2f)) Prev();
				if (InputManager.CheckJoystickControl("use", 1, .8f, .2f, .2f)) {
					// Returning here skips the cancel check for the frame in which a choice was
					// made.
					OnDifficultyChoose(currentIdx);
					return;
				}
			}
			if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel", 1, .8f, .2f, .2f)) Drop();
		}

		private void StartNewGame(int difficulty) {
			Player.CreateNewGame(difficulty);
			SectionSwitcher.Switch(Section.Comix, true);
		}

		private void OnDifficultyChoose(int difficulty) {
			// Picking below the maximum shows a warning and pauses the picker until it is
			// answered. Yes starts the game; No resumes the picker.
			if (difficulty != Player.maxGameDifficulty) {
				var modalWindow = new ModalWindow("warning_start_new_game", true, CurrentCanvas.CanvasRect());
				modalWindow.SetTextYes("modal_yes_text");
				modalWindow.SetTextNo("modal_no_text");
				modalWindow.Create();
				ModalWindowsManager.AddWindow(modalWindow);
				Pause();
				modalWindow.onYes += o => {
					StartNewGame(difficulty);
				};
				modalWindow.onNo += o => {
					Play();
				};
			} else {
				StartNewGame(difficulty);
			}
		}

		private void EnableJoystick(object obj) {
			var useJoystick = (bool)obj;
			Cursor.visible = !useJoystick;
			// An input-mode change resets the highlight to the maximum difficulty.
			currentIdx = Player.maxGameDifficulty;
			for (var i = 0; i < list.Count; i++) list[i].Select(i == Player.maxGameDifficulty);
		}

		public override void Drop() {
			if (dropped) return;
			foreach (var difficultyItemUI in list) difficultyItemUI.Drop();
			list.Clear();
			base.Drop();
		}
	}
}
