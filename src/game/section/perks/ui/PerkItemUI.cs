/*
 * Shows one perk as a clickable icon and forwards mouse and joystick interaction to the owner
 * through the onSelect, onPointerEnter and onPointerExit callbacks. Create adds the mouse event
 * components, but the handlers are connected only by UnLock and disconnected by Lock, so mouse
 * input has no effect until UnLock is called. Joystick navigation uses SelectJoystick and
 * DeselectJoystick, which mirror the hover scaling and callbacks.
 */
using System;
using Assets.game.common.sprite;
using Assets.game.component.input;
using Assets.game.description.perks;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.game.section.perks.ui {
public class PerkItemUI: GUIBehaviour {
	public PerkData perkData { get; private set; }

	public Action<PerkItemUI> onSelect;
	public Action<PerkItemUI> onPointerEnter;
	public Action<PerkItemUI> onPointerExit;

	public PerkItemUI( PerkData perkData, RectTransform parent )
		: base( "prefab/ui/perk/PerkImage", parent ) {
		this.perkData = perkData;
	}

	public override void Create() {
		base.Create();
		CreateElementsMap();
		Image image = GetElementComponent<Image>( "_PerkIcon" );
		image.sprite = SpriteAtlasCache.GetSprite(perkData.image);
		// These components only start raising this item's handlers after UnLock.
		gameObject.AddComponent<MousePointerEvents>();
		gameObject.AddComponent<MouseClickEvents>();
		GEvent.Attach( GEventCaterories.USE_JOYSTICK, EnableJoystick, this );
		EnableJoystick( InputManager.useJoystick );
	}

	private void EnableJoystick( object obj ) {
		bool enable = ( bool) obj;
	}

	/// <summary>
	/// Turns off raycasting on the frame and the icon, and pauses the pointer component, so the
	/// item ignores hover and click while disabled.
	/// </summary>
	public void EnableRaycast(bool enable) {
		gameObject.GetComponent<Image>().raycastTarget = enable;
		GetElementComponent<Image>( "_PerkIcon" ).raycastTarget = enable;
		gameObject.GetComponent<MousePointerEvents>().enabled = enable;
	}
	
	/// <summary>
	/// Scales up and raises onPointerEnter, so listeners treat joystick focus the same way as mouse
	/// hover.
	/// </summary>
	public void SelectJoystick() {
		iTween.ScaleTo( gameObject, Vector3.one * 1.15f, 0.3f );
		Select( true );
		if( onPointerEnter != null ) {
			onPointerEnter( this );
		}
	}

	public void DeselectJoystick() {
		iTween.ScaleTo( gameObject, Vector3.one, 0.3f );
		Select( false );
		if( onPointerExit != null ) {
			onPointerExit( this );
		}
	}

	private void OnPointerClick( GameObject go, PointerEventData pointerEventData ) {
		if( onSelect != null ) {
			onSelect( this );
		}
	}

	private void OnPointerExit( GameObject go, PointerEventData pointerEventData ) {
		// With a joystick active, scaling is left to SelectJoystick and DeselectJoystick so mouse
		// movement does not undo the focused item's enlargement.
		if( !InputManager.useJoystick ) {
			iTween.ScaleTo( go, Vector3.one, 0.3f );
		}

		if( onPointerExit != null ) {
			onPointerExit( this );
		}
	}

	private void OnPointerEnter( GameObject go, PointerEventData pointerEventData ) {
		if( !InputManager.useJoystick ) {
			iTween.ScaleTo( go, Vector3.one * 1.15f, 0.3f );
		}

		if( onPointerEnter != null ) {
			onPointerEnter( this );
		}
	}

	/// <summary>
	/// The joystick hint appears only when the item is selected and joystick input is active.
	/// </summary>
	public void Select( bool select ) {
		GetElement( "_PerkOutline" ).SetActive( select );
		GetElement( "_Joystick" ).SetActive( select && InputManager.useJoystick );
	}

	public void Click() {
		if( onSelect != null ) {
			onSelect( this );
		}
	}

	public void Lock() {
		MousePointerEvents pt = gameObject.GetComponent<MousePointerEvents>();
		pt.onPointerEnter -= OnPointerEnter;
		pt.onPointerExit  -= OnPointerExit;
		MouseClickEvents pm = gameObject.GetComponent<MouseClickEvents>();
		pm.onPointerClick -= OnPointerClick;
	}

	/// <summary>
	/// Calling this twice without Lock in between attaches each handler twice, so each callback
	/// would fire twice.
	/// </summary>
	public void UnLock() {
		MousePointerEvents pt = gameObject.GetComponent<MousePointerEvents>();
		pt.onPointerEnter += OnPointerEnter;
		pt.onPointerExit  += OnPointerExit;
		MouseClickEvents pm = gameObject.GetComponent<MouseClickEvents>();
		pm.onPointerClick += OnPointerClick;
	}

	public void Hide() {
		GetElementComponent<Image>( "_Shadow" ).gameObject.SetActive( false );
		GetElementComponent<Image>( "_PerkOutline" ).gameObject.SetActive( false );
		GetElementComponent<Image>( "_PerkIcon" ).gameObject.SetActive( false );
	}

	/// <summary>
	/// The callbacks are cleared so owners are not called back by a dropped item.
	/// </summary>
	public override void Drop() {
		if( dropped ) {
			return;
		}
		onSelect = null;
		onPointerEnter = null;
		onPointerExit = null;
		base.Drop();
	}
}
}
