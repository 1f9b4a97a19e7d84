/*
 * Builds and runs the gameplay UI for the player's character. It creates a minimap and a larger
 * map view, the main HUD, and progress bars for weapon reload, overheat and charge and for skill
 * pre-use. Each frame, OnUpdate refreshes the bars from the cached ranged weapon and the pending
 * skill. It then reads input to open the options menu or inventory, or to show the weapon menu or
 * the larger map while a control is held. Equip events keep the cached weapon current, and Drop
 * unsubscribes those handlers and tears down the maps, HUD and bars.
 */
using Assets.game.character;
using Assets.game.common;
using Assets.game.common.ui;
using Assets.game.common.ui.progressBar;
using Assets.game.common.ui.settings;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.map;
using Assets.game.section.gameplay.ui.hud;
using Assets.game.section.gameplay.ui.inventory;
using Assets.game.section.gameplay.ui.miniMap;
using Assets.game.shooting.weapon;
using Assets.game.skills;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.section.gameplay.ui
{
	public class GamePlayUIRoot : ControlLoopBehaviour
	{
		private MiniMapUI miniMap;
		private MiniMapUI fullMiniMap;
		private CharacterView mainCharacter;
		private MainHudUI hud;
		private InventoryUI inventory;
		private SimpleProgressBar weaponChargeProgressBar;
		private SimpleProgressBar weaponOverheatProgressBar;
		private ReloadProgressBar weaponReloadProgressBar;
		private SimpleProgressBar preuseProgressBar;
		/// <summary>
		/// Null while a melee weapon is equipped, and then OnUpdate skips all three weapon bars.
		/// </summary>
		private RangeWeaponView rangeCurrentWeapon;
		private MapOpener mapOpener;
		private OptionsUI options;
		/// <summary>
		/// Set by the CHEAT event; while true, bars are still drawn but every key and joystick
		/// check in OnUpdate is skipped.
		/// </summary>
		private bool lockKeys;
		/// <summary>
		/// Skill whose pre-use phase is running, set by SKILL_PREUSE_ON and cleared by
		/// SKILL_PREUSE_OFF.
		/// </summary>
		private SkillBase preuseSkill;

		public GamePlayUIRoot(CharacterView mainCharacter, Map map)
		{
			this.mainCharacter = mainCharacter;

			mapOpener = new MapOpener(mainCharacter);
			miniMap = new MiniMapUI("prefab/ui/miniMap/MiniMap", map, mainCharacter, mapOpener, CurrentCanvas.CanvasRect());
			miniMap.Create();
			miniMap.SetCenter(true);

			// Built after miniMap.Create so it can be handed that map's fowTexture, so both views
			// share one texture; it starts hidden.
			fullMiniMap = new MiniMapUI("prefab/ui/miniMap/FullMiniMap", map, mainCharacter, mapOpener, CurrentCanvas.CanvasRect(), miniMap.fowTexture);
			fullMiniMap.Create();
			fullMiniMap.SetActive(false);

			hud = new MainHudUI(mainCharacter.character, CurrentCanvas.CanvasRect());
			hud.Create();

			// Every bar starts hidden and is shown only by the Draw methods or the pre-use event;
			// this one uses the same prefab as the overheat bar.
			preuseProgressBar = new SimpleProgressBar("prefab/ui/OverheatPB", CurrentCanvas.CanvasRect(), mainCharacter);
			preuseProgressBar.Create();
			preuseProgressBar.SetActive(false);

			weaponChargeProgressBar = new SimpleProgressBar("prefab/ui/ChargePB", CurrentCanvas.CanvasRect(), mainCharacter);
			weaponChargeProgressBar.Create();
			weaponChargeProgressBar.SetActive(false);

			weaponOverheatProgressBar = new SimpleProgressBar("prefab/ui/OverheatPB", CurrentCanvas.CanvasRect(), mainCharacter);
			weaponOverheatProgressBar.Create();
			weaponOverheatProgressBar.SetActive(false);

			weaponReloadProgressBar = new ReloadProgressBar("prefab/ui/ReloadPB", CurrentCanvas.CanvasRect(), mainCharacter);
			weaponReloadProgressBar.Create();
			weaponReloadProgressBar.SetActive(false);

			// OnUpdate runs on the update loop from here on, which is why the constructor does no
			// per-frame work itself.
			LoopOn(Loops.UPDATE, OnUpdate);
			Play();

			GEvent.Attach("CHEAT", delegate(object o)
			{
				lockKeys = (bool)o;
			}, this);

			GEvent.Attach(GEventCaterories.SKILL_PREUSE_ON, OnPreuseSkillOn, this);
			GEvent.Attach(GEventCaterories.SKILL_PREUSE_OFF, OnPreuseSkillOff, this);

			mainCharacter.character.weapons.onEquipItem += WeaponsOnEquipItem;
			mainCharacter.character.subCharacters.onEquipItem += SubCharactersOnEquipItem;
			// Resolves the weapon once at start, because the equip handlers fire only on later
			// changes.
			CastWeapon();
		}

		private void SubCharactersOnEquipItem(Assets.game.character.model.SubCharacter subCharacter)
		{
			CastWeapon();
			// Hides the old weapon's bars; the next update shows again whichever ones apply to the
			// new weapon.
			HideAllBars();
		}

		private void OnPreuseSkillOff(object obj){
			preuseSkill = null;
			preuseProgressBar.SetActive(false);
		}

		private void OnPreuseSkillOn(object obj)
		{
			preuseSkill = (SkillBase)obj;
			preuseProgressBar.SetActive(true);
		}

		private void WeaponsOnEquipItem(Assets.game.shooting.model.Weapon weapon)
		{
			CastWeapon();
			HideAllBars();
		}

		private void HideAllBars()
		{
			weaponOverheatProgressBar.SetActive(false);
			weaponChargeProgressBar.SetActive(false);
			weaponReloadProgressBar.SetActive(false);
			preuseProgressBar.SetActive(false);
		}

		private void DrawReloadProgress()
		{
			// The reload bar appears only while the character has no loss-of-control causes, the
			// weapon uses reload, and its fire rate is above 0.7.
			if (mainCharacter.controller.looseControlHelper.causeCount == 0 && rangeCurrentWeapon.weapon.reload && rangeCurrentWeapon.weapon.GetFireRate() > 0.7f)
			{
				// The fraction is time since the last shot over the fire rate; for example, 0.5
				// elapsed at a fire rate of 1.0 gives 0.5.
				weaponReloadProgressBar.SetPosition((float)(TimeValue.GetUnixTime() - rangeCurrentWeapon.weapon.lastFireTimestamp) / rangeCurrentWeapon.weapon.GetFireRate());
				weaponReloadProgressBar.SetActive(true);
			}
			else
			{
				weaponReloadProgressBar.SetActive(false);
			}

		}

		private void DrawOverheatProgress()
		{
			if (rangeCurrentWeapon.weapon.overheatCounter > 0)
			{
				weaponOverheatProgressBar.SetPosition(rangeCurrentWeapon.weapon.overheatCounter / rangeCurrentWeapon.weapon.weaponData.overheat);
				weaponOverheatProgressBar.SetActive(true);
			}
			else
			{
				weaponOverheatProgressBar.SetActive(false);
			}
		}

		private void DrawChargeProgress()
		{
			if (rangeCurrentWeapon.weapon.chargeInProgress)
			{
				weaponChargeProgressBar.SetPosition((float)(TimeValue.GetUnixTime() - rangeCurrentWeapon.weapon.chargeTimestamp) / rangeCurrentWeapon.weapon.weaponData.chargeTime);
				weaponChargeProgressBar.SetActive(true);
			}
			else
			{
				weaponChargeProgressBar.SetActive(false);
			}
		}

		private void DrawSkillPreuse()
		{
			if (preuseSkill == null){
				return;
			}

			// f is the pre-use time already spent: with preUseTime 2 and the activation timestamp
			// 1.5 ahead of Time.time, f is 0.5 and the bar sits at 0.25.
			var f = preuseSkill.skillData.preUseTime - (preuseSkill.preuseActivateSkillTimestamp - Time.time);
			preuseProgressBar.SetPosition(f / preuseSkill.skillData.preUseTime);
		}

		private void CastWeapon()
		{
			// A weapon view that is neither ranged nor melee leaves the previous value in place.
			if (mainCharacter.subCharacterView.weaponView as RangeWeaponView != null) 
			{
				rangeCurrentWeapon =  (RangeWeaponView)mainCharacter.subCharacterView.weaponView;
			}

			if (mainCharacter.subCharacterView.weaponView as MeleeWeaponView != null) {
				rangeCurrentWeapon = null;
			}
		}

		private void OnUpdate()
		{
			// On death every bar is hidden and neither drawing nor input handling runs.
			if (mainCharacter.character.subCharacter.health.died == true){
				HideAllBars();
				return;
			}
			
			// While the inventory or options window is open, bars are frozen and input is left to
			// that window.
			if (inventory != null)
			{
				return;
			}

			if (options != null)
			{
				return;
			}

			// Bars are drawn before the lockKeys check, so the cheat lock affects input only.
			DrawSkillPreuse();

			if (rangeCurrentWeapon != null)
			{
				DrawReloadProgress();
				DrawOverheatProgress();
				DrawChargeProgress();
			}

			if (lockKeys)
			{
				return;
			}
			
			if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel1") && options == null)
			{
				// Character control stays off while options are open; onDrop turns it back on and
				// clears the field so OnUpdate resumes.
				mainCharacter.controller.Control(false);
				options = new OptionsUI(CurrentCanvas.CanvasRect());
				options.Create();
				options.onDrop += delegate(IDroppableItem item)
				{
					mainCharacter.controller.Control(true);
					options = null;
				};
			}

			if (InputManager.CheckControlDown("weapons menu"))
			{
				hud.WeaponControl(true);
				miniMap.SetActive(false);
			}
			if (InputManager.CheckControlUp("weapons menu"))
			{
				hud.WeaponControl(false);
				miniMap.SetActive(true);
			}

			// Holding the map control swaps to the larger map and suspends character control; on
			// release the minimap and control come back.
			if (InputManager.CheckControlDown("map") || InputManager.CheckJoystickControl("map"))
			{
				ShowFullMiniMap(true);
                mainCharacter.controller.Control(false);
			}

			if (InputManager.CheckControlUp("map") || InputManager.CheckJoystickControl("map", 2))
			{
				ShowFullMiniMap(false);
                mainCharacter.controller.Control(true);
			}

			if (InputManager.CheckControlDown("inventory") || InputManager.CheckJoystickControl("inventory"))
			{
				inventory = new InventoryUI(mainCharacter.character, CurrentCanvas.CanvasRect());
				inventory.Create();
				// The inventory is registered as a modal window; its onDrop clears the field,
				// which lets bars and input resume.
				ModalWindowsManager.AddWindow(inventory);
				inventory.onDrop += delegate(IDroppableItem item)
				{
					inventory = null;
				};
			}
			
		}

		private void ShowFullMiniMap(bool flag)
		{
			if (flag)
			{
				fullMiniMap.SetCenterMap();
				fullMiniMap.SetActive(true);
				miniMap.SetActive(false);
			}
			else
			{
				fullMiniMap.SetActive(false);
				miniMap.SetActive(true);
			}
		}

		public override void Drop()
		{
			if (dropped){return;}

			// Unsubscribes before mainCharacter is cleared, since the handlers are reached through
			// it.
			mainCharacter.character.subCharacters.onEquipItem -= SubCharactersOnEquipItem;
			mainCharacter.character.weapons.onEquipItem -= WeaponsOnEquipItem;

			mainCharacter = null;

			miniMap.Drop();
			miniMap = null;
			fullMiniMap.Drop();
			fullMiniMap = null;

			hud.Drop();
			hud = null;

			mapOpener.Drop();
			mapOpener = null;
			
			weaponChargeProgressBar.Drop();
			weaponChargeProgressBar = null;

			weaponOverheatProgressBar.Drop();
			weaponOverheatProgressBar = null;

			weaponReloadProgressBar.Drop();
			weaponReloadProgressBar = null;

			preuseProgressBar.Drop();
			preuseProgressBar = null;
			
			if (options != null){
				options.Drop();
			}
			options = null;

			rangeCurrentWeapon = null;

			base.Drop();
		}
	}
}
