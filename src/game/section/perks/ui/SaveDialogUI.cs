/*
 * Asks the player whether to spend a save slot, with one floppy icon per slot. Used slots are
 * filled and the next free slot blinks. Yes saves and closes the dialog; No closes it. The owner
 * reacts through the dialog's drop.
 */
using Assets.game.common.locale;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.game.section.perks.ui {
internal class SaveDialogUI: GUIBehaviour {
	private Button btnYes;
	private Button btnNo;

	public SaveDialogUI( GameObject go ): base (go) {
		go.SetActive( true );
		
		CreateElementsMap();
		btnYes = GetElementComponent<Button>( "_ButtonYes" );
		btnNo = GetElementComponent<Button>( "_ButtonNo" );
		btnYes.onClick.AddListener( OnYes );
		btnNo.onClick.AddListener( OnNo );
		GameObject template = GetElement( "_Floppy" );
		// Example: max 3 and used 1 gives slot 0 filled, slot 1 blinking and slot 2 empty.
		for( int i = 0; i < SaveManager.maxSavesCount; i++ ) {
			GameObject saveItem = MonoBehaviour.Instantiate( template, GetElement( "_FloppyContainer" ).transform, false );
			saveItem.transform.Find( "FloppyImage" ).gameObject.SetActive( SaveManager.usedSavesCount > i );
			saveItem.SetActive( true );
			if( SaveManager.usedSavesCount == i ) {
                GEvent.Attach( "SYNC_FLASH", 
                              (obj) => {
                                  saveItem.transform.Find("FloppyImage").gameObject.SetActive( (bool) obj);
                              },
                              this );
			}
		}
		// The key ends with the number of remaining slots, e.g. save_warning_2 when 1 of 3 is
		// used.
		GetElementComponent<Text>( "_SaveWarning" ).text = Locale.GetString( "save_warning_" + (SaveManager.maxSavesCount - SaveManager.usedSavesCount) );
		RectTransform rect = go.transform.Find( "Image" ).GetComponent<RectTransform>();
		// The panel width grows with the slot count: 2 slots gives 3*150 = 450, 4 slots gives
		// 5*100 = 500. A negative count keeps the prefab width.
		if( SaveManager.maxSavesCount >= 0 && SaveManager.maxSavesCount < 3 ) {
			rect.sizeDelta = new Vector2( ( SaveManager.maxSavesCount + 1 ) * 150, rect.sizeDelta.y );
		} else if( SaveManager.maxSavesCount >= 3 ) {
			rect.sizeDelta = new Vector2( ( SaveManager.maxSavesCount + 1 ) * 100, rect.sizeDelta.y );
		}
		LoopOn( Loops.UPDATE, OnUpdate );
		// Playback starts after 0.2 s of real time, so the delay does not depend on the game's
		// time scale.
		Timer.CreateRealtime( 0.2f, Play, this );

		ChangeLocale();
		GEvent.Attach( GEventCaterories.USE_JOYSTICK, EnableJoystick, this );
		EnableJoystick( InputManager.useJoystick );
	}

	private void EnableJoystick( object obj ) {
		bool enable = ( bool) obj;
		GetElement( "_JoystickYes" ).SetActive( enable );
		GetElement( "_JoystickNo" ).SetActive( enable );
	}

	private void ChangeLocale() {
		GetElementComponent<Text>( "_SaveGameText" ).text = Locale.GetString( "save_game_text" );
		GetElementComponent<Text>( "_TextYes" ).text = Locale.GetString( "modal_yes_text" );
		GetElementComponent<Text>( "_TextNo" ).text = Locale.GetString( "modal_no_text" );
	}
	protected override void OnChangeLocale() {
		ChangeLocale();
		base.OnChangeLocale();
	}

	private void OnUpdate() {
		// The joystick use button confirms and the cancel button declines. Confirm is checked
		// first, so it wins if both trigger in the same frame.
		if( InputManager.CheckJoystickControl( "use", 1, 0.8f ) ) {
			OnYes();
		} else if( InputManager.CheckJoystickControl( "cancel", 1, 0.8f ) ) {
			OnNo();
		}
	}
	
	private void OnNo() {
		Drop();
	}

	private void OnYes() {
		// The save happens before Drop, so it is complete when the owner's drop callback runs.
		Player.Save(false);
		Drop();
	}

	/// <summary>
	/// The dropped guard stops a second button press or joystick input from running cleanup twice.
	/// </summary>
	public override void Drop() {
		if( dropped ) {
			return;
		}

		btnYes.onClick.RemoveAllListeners();
		btnNo.onClick.RemoveAllListeners();

		base.Drop();
	}
}
}
