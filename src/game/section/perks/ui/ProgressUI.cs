/*
 * Builds a horizontal strip of level markers, one prefab per level, and after a short delay places
 * a blinking marker over the player's current level.
 */
using System.Collections.Generic;
using Assets.game.description.progress;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;

namespace Assets.game.section.perks.ui {
public class ProgressUI: GUIBehaviour {
	private List<RectTransform> items = new List<RectTransform>();
	private readonly LevelProgressDataCollection progressDataCollection;

	public ProgressUI( LevelProgressDataCollection progressDataCollection, RectTransform parent )
		: base( "prefab/ui/progress/ProgressUI", parent ) {
		this.progressDataCollection = progressDataCollection;
	}

	public override void Create() {
		base.Create();
		CreateElementsMap();

		Draw();
	}

	private void Draw() {
		Transform container = GetElement( "_Container" ).transform;
		// Keeps collection order and stops after the first entry marked last; that entry is still
		// added.
		foreach( var item in progressDataCollection ) {
			GameObject go =
				Object.Instantiate<GameObject>( Resources.Load<GameObject>( "prefab/ui/progress/" +
				                                                            item.Value.progressPrefab ) );
			go.transform.SetParent( container );
			items.Add( go.GetComponent<RectTransform>() );

			if( item.Value.last ) {
				break;
			}
		}
		// Forces the layout so the item positions are valid when ShowGirl reads them.
		Canvas.ForceUpdateCanvases();

		Timer.Create( .3f, ShowGirl, this );
	}

	private void ShowGirl() {
		RectTransform pg = GetElementComponent<RectTransform>( "_ProgressGirl" );
		// Player.progress is used directly as the index, so progress 2 puts the marker over the
		// third item. When progress is at or past the item count, the marker is neither moved nor
		// shown.
		if( Player.progress < items.Count ) {
            // Visibility follows the shared SYNC_FLASH flag, so the marker blinks in step with the
            // save dialog.
            GEvent.Attach( "SYNC_FLASH", ( obj ) => {
                    pg.gameObject.SetActive((bool) obj);
                },
                this );
		

		RectTransform rectTransform = items[Player.progress];
		// Only x is taken from the level item; the marker's own y is kept.
		pg.position = new Vector2( rectTransform.position.x, pg.position.y );
		pg.gameObject.SetActive( true );
		}
	}

	public override void Drop() {
		if( dropped ) {
			return;
		}

		base.Drop();
	}
}
}
