/*
 * Runs the perk-selection screen between levels, playing looping music while it is open. It shows
 * the level progress strip and either offers perk choices or skips straight to the end step. The
 * end step either opens the save dialog or switches to gameplay. A timer broadcasts an alternating
 * SYNC_FLASH flag that the progress marker and the save dialog's floppy icon use to blink
 * together.
 */
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.section._base;
using Assets.game.section.perks.ui;
using JetBrains.Annotations;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;
using Timer = TalteRel.unityEngine.Timer;

namespace Assets.game.section.perks {
public class PerksSection: SectionBase {
	private SelectPerkUI selectPerkUI;
	private AudioPlayer audioPlayer;
	private GameObject saveDialogGo;
	private ProgressUI progress;
	private GameObject splash;
	private Timer flashTimer;
	private bool flickering;

	public override void Init() {
		SectionSwitcher.Switch( Section.Perks );
		Create();

		saveDialogGo = GameObject.Find( "SaveDialog" );
		saveDialogGo.SetActive( false );
		splash = GameObject.Find( "Splash" );

		// Uses the level list that belongs to the current difficulty.
		progress = new ProgressUI( DataRepo.progress[Player.gameDifficulty.ToString()].levels,
			CurrentCanvas.CanvasRect() );
		progress.Create();

		GameObject perkScreen = GameObject.Find( "PerkScreen" );
		// Elixirs marked noGivePerks bypass selection entirely.
		if( !Player.hub.currentElixir.elixirData.noGivePerks ) {
			splash.SetActive( false );
			// Negative extra counts are treated as 0, so additionSelectCount -1 gives 1 + 0 = 1.
			int ext = Player.additionSelectCount <= 0
				? 0
				: Player.additionSelectCount;
			selectPerkUI = new SelectPerkUI( perkScreen, 1 + ext, 4 + Player.additionPerkSelect );
			selectPerkUI.Create();
			selectPerkUI.selectEnd = SelectEnd;

			// A positive bonus is consumed here, so the next perk screen falls back to the base
			// count.
			if( Player.additionSelectCount > 0 ) {
				Player.additionSelectCount = -1;
			}
		} else {
			perkScreen.SetActive( false );
			SelectEnd();
		}
	}

	private void Create() {
		audioPlayer = new AudioPlayer( "music" );
		AudioSource audioSource = audioPlayer.AddNewSimpleSource( "0" );
		audioSource.loop = true;
		AudioClip clip = Resources.Load<AudioClip>( "audio/music/Reactor_(loop)" );
		if( clip != null ) {
			audioPlayer.Play( "0", clip );
		}

      // Each time the timer fires it sends the current flag, then inverts it, so listeners get
      // true and false in turn.
      flashTimer = Timer.Create( 0.33f, () => {
                GEvent.Call( "SYNC_FLASH", flickering );
                flickering = !flickering;
            },
			null, false );
	}

	private void SelectEnd() {
		if( selectPerkUI != null ) {
			selectPerkUI.Drop();
		}

		// The save dialog is offered only when free slots remain (or maxSavesCount is -1) and
		// progress is above 1. Example: max 3, used 3 and progress 2 sends the player straight to
		// gameplay without saving.
		if( ( SaveManager.usedSavesCount < SaveManager.maxSavesCount || SaveManager.maxSavesCount == -1 ) &&
		    Player.progress > 1 ) {
			splash.SetActive( false );
			SaveDialogUI sdui = new SaveDialogUI( saveDialogGo );
			// Gameplay starts only once the dialog drops, whether the player picked Yes or No.
			sdui.onDrop += item => { SectionSwitcher.Switch( Section.GamePlay, true ); };


		} else {
			// At progress 1 the game saves automatically with Save(true) instead of asking.
			if( Player.progress == 1 ) {
				Player.Save( true );
			}
			SectionSwitcher.Switch( Section.GamePlay, true );
		}
	}

	public override void Drop() {
		flashTimer.Drop();
		audioPlayer.Drop();
		progress.Drop();
	}
}
}
