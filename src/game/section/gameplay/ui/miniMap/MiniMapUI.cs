/*
 * Draws a minimap of the current map: one image per room, icons for chests, pedestals and floor
 * objects, a portal marker, a character marker and an optional fog-of-war texture. Every world
 * position is turned into minimap units by dividing by the tile size and multiplying by 4, so one
 * tile spans 4 units. OnInitialize measures the room bounds, builds the fog and room images, and
 * centres the view. After that, game events add and remove icons, MapOpener callbacks clear fog
 * around opened points, and OnUpdate either follows the character or pans with the joystick.
 */
using System;
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.common.sprite;
using Assets.game.component;
using Assets.game.component.input;
using Assets.game.items.floor._base;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.map;
using Assets.game.map.chest;
using Assets.game.map.layer;
using Assets.game.map.pedestal;
using Assets.game.util;
using JetBrains.Annotations;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.game.section.gameplay.ui.miniMap {
public class MiniMapUI : GUIBehaviour {
	/// <summary>
	/// Loaded once for the class; each icon is a separate instance of this template.
	/// </summary>
	private static GameObject itemTmpl =
		Resources.Load<GameObject>( "prefab/ui/miniMap/MiniMapItem" );

	/// <summary>
	/// When a texture is passed in it is only displayed, never painted; when null, OnInitialize
	/// builds one sized to the room bounds and owns it.
	/// </summary>
	public Texture2D fowTexture { get; private set; }
	private readonly Map map;
	private RectTransform content;
	private RectTransform marker;
	private RectTransform portal;
	private readonly CharacterView mainCharacter;
	/// <summary>
	/// Room bounds in tiles. left and top are the smallest room x and y; right and bottom are the
	/// largest x + width and y + height.
	/// </summary>
	private int left;
	private int top;
	private int right;
	private int bottom;
	private bool center;

	/// <summary>
	/// Side length of the square reveal mask in fog pixels, so a revealed disc has a radius of at
	/// most 47 pixels (under 12 tiles).
	/// </summary>
	private int visionSize = 96;
	/// <summary>
	/// True only when this instance created fowTexture; that decides whether rooms paint it and
	/// whether Drop destroys it.
	/// </summary>
	private bool createFow;
	private bool[,] vision;
	private MapOpener mapOpener;
	/// <summary>
	/// Maps each chest, pedestal or floor object to its icon; Dictionary.Add throws if the same
	/// object is added twice without being removed first.
	/// </summary>
	private Dictionary<object, GameObject> objects = new Dictionary<object, GameObject>();

	public MiniMapUI( string prefab, Map map, [NotNull]CharacterView mainCharacter,MapOpener mapOpener, RectTransform parent,
	                  Texture2D fowTexture = null ) : base( prefab, parent ) {
		this.fowTexture = fowTexture;
		this.mapOpener = mapOpener;
		this.mainCharacter = mainCharacter;
		this.map = map;
		
		GEvent.Attach( GEventCaterories.SET_PORTAL_POINT, SetPortalPoint, this );
		GEvent.Attach( GEventCaterories.ADD_FLOOROBJ_MINIMAP, AddFloorObj, this );
		GEvent.Attach( GEventCaterories.ADD_PEDESTAL_MINIMAP, AddPedestalObj, this );
		GEvent.Attach( GEventCaterories.ADD_CHEST_MINIMAP, AddChestObj, this );
		GEvent.Attach( GEventCaterories.REMOVE_FLOOROBJ_MINIMAP, RemoveFloorObj, this );
		GEvent.Attach( GEventCaterories.REMOVE_PEDESTAL_MINIMAP, RemovePedestalObj, this );
		GEvent.Attach( GEventCaterories.REMOVE_CHEST_MINIMAP, RemoveChestObj, this );

		LoopOn( Loops.UPDATE, OnUpdate );

		Play();
	}

	/// <summary>
	/// Converts a world position to minimap units: with a tile size of 32, x = 320 gives 320/32*4 =
	/// 40. SetAsFirstSibling puts the icon at the front of the child list, so it is drawn beneath
	/// later children of _Content.
	/// </summary>
	private void Position( GameObject go, Vector2 position ) {
		go.transform.SetParent( GetElement( "_Content" ).transform, false );
		float tileSize = SpriteUtil.GetTileSize();
		go.GetComponent<RectTransform>().anchoredPosition =
			new Vector2( position.x / tileSize * 4, position.y / tileSize * 4 );
		go.GetComponent<RectTransform>().SetAsFirstSibling();
	}

    private GameObject CreateAndSetImage(string path) {
        GameObject item = Object.Instantiate(itemTmpl);
        Image image = item.GetComponent<Image>();
        image.sprite = SpriteAtlasCache.GetSprite( path );
        image.SetNativeSize();
		return item;
    }

    /// <summary>
    /// The three Remove handlers do the same thing: destroy the icon and forget the object,
    /// ignoring objects that have no icon.
    /// </summary>
    private void RemoveChestObj(object obj) {
        if (objects.ContainsKey(obj)) {
            Object.Destroy(objects[obj]);
            objects.Remove(obj);
        }
    }

    private void RemovePedestalObj(object obj) {
        if (objects.ContainsKey(obj)) {
            Object.Destroy(objects[obj]);
            objects.Remove(obj);
        }
    }

    private  void RemoveFloorObj(object obj) {
	    if( objects.ContainsKey( obj ) ) {
		    Object.Destroy( objects[obj] );
		    objects.Remove( obj );
	    }
    }

    /// <summary>
    /// Chests and pedestals that are already dropped get no icon.
    /// </summary>
    private void AddChestObj(object obj) {
        ChestObj chestObj = (ChestObj) obj;
        if ( chestObj.dropped ) {
            return;
        }
        GameObject go = CreateAndSetImage(chestObj.chestData.miniMap);
		Position( go, chestObj.position );
        
		objects.Add( chestObj, go );
    }

    private  void AddPedestalObj(object obj) {
        PedestalObj pedestalObj = (PedestalObj)  obj;
        if ( pedestalObj.dropped ) {
            return;
        }
		GameObject go =  CreateAndSetImage(pedestalObj.pedestalData.miniMap);
		Position( go, pedestalObj.position );
		objects.Add( pedestalObj, go );
	}

    private void AddFloorObj(object obj) {
        FloorObjBase floorObj = (FloorObjBase) obj;

		GameObject go = CreateAndSetImage(floorObj.itemData.miniMap);
		// Floor objects are placed at their destination, not at their current position.
		Position( go, floorObj.destination );
		objects.Add( floorObj, go );
    }

    private void SetPortalPoint(object obj) {
	    float tileSize = SpriteUtil.GetTileSize();
	    Vector2 point = (Vector2) obj;
		portal.anchoredPosition = new Vector2( point.x / tileSize * 4, point.y / tileSize * 4 );
		portal.gameObject.SetActive( true );
    }

    /// <summary>
    /// Clears the pixels, then uploads the texture once per opened point.
    /// </summary>
    private void OnOpenPoint(Vector2 point) {
	    OpenPoint(point);
		fowTexture.Apply( false );
    }
    
    /// <summary>
    /// Converts the point to fog pixels relative to the room bounds, then clears every pixel set in
    /// the vision mask. Y is negated because world y grows upward while room rows grow downward.
    /// Example: a point on tile column left+5 and row top+3 gives posX 20 and posY 12, so the disc
    /// centre is pixel (20, height-12), since texture rows start at the bottom. Pixels outside the
    /// texture are skipped.
    /// </summary>
    private void OpenPoint( Vector2 point ) {
	    float tileSize = SpriteUtil.GetTileSize();
		int posX = (int) ( point.x / tileSize ) - left;
		int posY = (int) ( -point.y / tileSize ) - top;
		posX *= 4;
		posY *= 4;
		for( int x = 0; x < visionSize; x++ ) {
			for( int y = 0; y < visionSize; y++ ) {
				if( vision[x, y] ) {
					int px = posX + x - visionSize/2;
					int py = fowTexture.height - visionSize/2 - posY + y;
					if( px >= 0 && px < fowTexture.width && py >= 0 && py < fowTexture.height ) {
						fowTexture.SetPixel( px, py, Color.clear );
					}
				}
			}
		}
	}

	/// <summary>
	/// While this is true, OnUpdate re-centres on the character every frame; otherwise the joystick
	/// pans the view.
	/// </summary>
	public void SetCenter( bool value ) {
		center = value;
	}

	protected override void OnInitialize() {
		CreateElementsMap();
		content = GetElementComponent<RectTransform>( "_Content" );
		marker = GetElementComponent<RectTransform>( "_Character" );
		portal = GetElementComponent<RectTransform>( "_Portal" );
		portal.gameObject.SetActive( false );
		if( map.portalObj != null ) {
			SetPortalPoint( (Vector2) map.portalObj.transform.position );
		}

		// Starts from sentinel extremes so the first room always sets all four bounds.
		left = int.MaxValue;
		top = int.MaxValue;
		right = -int.MaxValue;
		bottom = -int.MaxValue;
		foreach( var room in map.rooms ) {
			if( left > room.x ) {
				left = room.x;
			}
			if( top > room.y ) {
				top = room.y;
			}
			if( room.x + room.width > right ) {
				right = room.x + room.width;
			}
			if( room.y + room.height > bottom ) {
				bottom = room.y + room.height;
			}
		}

		// Centres the room bounding box. Example: left 0, right 10, top 0, bottom 8 gives
		// (-(0+40)/2-2, (0+32)/2+2) = (-22, 18), using integer division.
		content.anchoredPosition = new Vector2( -(left * 4 + right * 4) / 2 - 2,
			(top * 4 + bottom * 4) / 2 + 2 );

		if( fowTexture == null ) {
			vision = new bool[visionSize, visionSize];
			// Builds a filled disc by marking points on concentric circles of radius 0 to 47. Each
			// circle gets r*30+1 samples so there are no gaps. Offsets are truncated to whole
			// pixels and shifted by 48, so indices stay in 1..95.
			for( int r = 0; r < visionSize / 2; r++ ) {
				int anglesNum = r * 30 + 1;
				float delta = 2 * Mathf.PI / anglesNum;
				for( int i = 0; i < anglesNum; i++ ) {
					int x = (int) ( Mathf.Cos( delta * i ) * r );
					int y = (int) ( Mathf.Sin( delta * i ) * r );
					vision[x + visionSize / 2, y + visionSize / 2] = true;
				}
			}
			// Four pixels per tile. Point filtering keeps the fog edges sharp when scaled. The
			// texture starts fully transparent, and CreateRoom then paints room areas opaque grey.
			fowTexture = new Texture2D( ( right - left ) * 4, ( bottom - top ) * 4, TextureFormat.ARGB32, false ) {
				filterMode = FilterMode.Point
			};
			Color32[] clears = new Color32[fowTexture.width * fowTexture.height];
			for( int p = 0; p < fowTexture.width * fowTexture.height; p++ ) {
				clears[p] = new Color32( 0, 0, 0, 0 );
			}
			fowTexture.SetPixels32( clears );
			fowTexture.Apply( false );
			// Only an owned fog texture is revealed as the map opens; a texture passed in is left
			// unchanged.
			mapOpener.onOpenPoint += OnOpenPoint;
			createFow = true;
		}

		RawImage fow = GetElementComponent<RawImage>( "_FOW" );
		fow.texture = fowTexture;
		fow.rectTransform.sizeDelta = new Vector2( fowTexture.width, fowTexture.height );
		// A top-left pivot placed at (left*4, -top*4) lines the fog up with room images, which use
		// the same pivot and scale.
		fow.rectTransform.pivot = new Vector2( 0, 1 );
		fow.rectTransform.anchoredPosition = new Vector2( left * 4, -top * 4 );
		foreach( var room in map.rooms ) {
			if( room.disableForMiniMap ) {
				continue;
			}
			CreateRoom( room );
		}
		if( createFow ) {
			// Uploads all room paint in one Apply after the loop instead of once per room.
			fowTexture.Apply( false );
		}
		// The fog is moved last, then the marker after it, so the marker ends up drawn after the
		// fog among their siblings.
		fow.rectTransform.SetAsLastSibling();
		marker.SetAsLastSibling();
		SetCenterMap( mainCharacter.GetPosition() );
	}

	/// <summary>
	/// Room sprites are loaded by room id. Each room is placed top-left at (x*4, -y*4) in _Content.
	/// </summary>
	private void CreateRoom( Room room ) {
		Sprite tex = Resources.Load<Sprite>( "texture/miniMap/" + room.roomData.id );
		GameObject vis = new GameObject( room.roomData.id );
		Image mi = vis.AddComponent<Image>();
		mi.sprite = tex;
		mi.SetNativeSize();
		vis.transform.SetParent( content.transform, false );
		RectTransform rt = vis.RectTransform();
		rt.pivot = new Vector2( 0, 1 );
		rt.anchoredPosition = new Vector2( room.x * 4, -room.y * 4 );

		int sx = ( room.x - left ) * 4, sy = ( room.y - top ) * 4, sw = room.width * 4, sh = room.height * 4;
		// Paints the room rectangle opaque grey so it stays hidden until opened. The y offset is
		// flipped because texture row 0 is the bottom: a room at sy 0 with sh 16 fills the top 16
		// rows.
		if( createFow ) {
			Color32[] clears = new Color32[sw * sh];
			for( int i = 0; i < sw * sh; i++ ) {
				clears[i] = new Color32( 99, 99, 99, 255 );
			}
			fowTexture.SetPixels32( sx, fowTexture.height - sh - sy, sw, sh, clears );
		}

		// Registers icons for chests and pedestals that already exist in the room, since their add
		// events only cover objects created later.
		foreach( ChestLayer layer in room.FindLayers<ChestLayer>() ) {
			if( layer.chestObj != null ) {
				AddChestObj( layer.chestObj );
			}
		}

		foreach( PedestalLayer layer in room.FindLayers<PedestalLayer>() ) {
			if( layer.pedestal != null ) {
				AddPedestalObj( layer.pedestal );
			}
		}
	}

	private void OnUpdate() {
		if( center ) {
			SetCenterMap( mainCharacter.GetPosition() );
		} else {
			if( InputManager.useJoystick ) {
				Vector2 joystickHor = InputManager.UseAimAxis();
				// Pans at 500 units per second using unscaled time, so panning still works when
				// the game's time scale is changed.
				content.anchoredPosition += joystickHor * 500 * Time.unscaledDeltaTime;
			}
		}
	}

	public void SetCenterMap() {
		SetCenterMap( mainCharacter.GetPosition() );
	}
	
	/// <summary>
	/// Places the marker at the character's minimap position and shifts the content by the opposite
	/// amount, so the character sits at the parent's origin.
	/// </summary>
	private void SetCenterMap( Vector2 charPosition ) {
		float tileSize = SpriteUtil.GetTileSize();
		marker.anchoredPosition =
			new Vector2( charPosition.x / tileSize * 4, charPosition.y / tileSize * 4 );
		content.anchoredPosition = new Vector2( charPosition.x / tileSize * -4, charPosition.y / tileSize * -4 );
	}

	/// <summary>
	/// The dropped guard makes repeated calls harmless. Only a fog texture this instance created is
	/// destroyed.
	/// </summary>
	public override void Drop() {
		if( dropped ) {
			return;
		}
		mapOpener.onOpenPoint -= OnOpenPoint;
		if( createFow ) {
			Object.Destroy( fowTexture );
		}
		base.Drop();
	}
}
}
