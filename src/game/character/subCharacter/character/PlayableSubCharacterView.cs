/*
 * Drives the player's interaction prompt and interact action through a trigger circle attached to
 * the character. Trigger enter and exit add chests, pedestals, wheels and dropped items to lists
 * and set the portal flags. Each change then broadcasts SHOW_E with a ButtonEFlags snapshot.
 * PickUp uses these lists in priority order. Some dropped item types are picked up on contact
 * instead of being listed. Drop detaches the trigger callbacks before the base view is dropped.
 */
using System.Collections.Generic;
using Assets.game.audio;
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.component.pointer;
using Assets.game.component.text;
using Assets.game.items.floor;
using Assets.game.items.floor._base;
using Assets.game.manager;
using Assets.game.map.chest;
using Assets.game.map.pedestal;
using Assets.game.map.wheel;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.character.subCharacter.character
{
    public class PlayableSubCharacterView : RegularAllySubCharacterView
    {
        /// <summary>
        /// Forwards the child collider's trigger events to this view; null after Drop.
        /// </summary>
        private CollisionTransit dropTransit;
        private bool usePortal;
        private bool useHubPortal;
        /// <summary>
        /// Kept in the order the items were entered, so PickupFloorObj always takes the earliest
        /// one still in range.
        /// </summary>
        private readonly List<FloorObjBase> floorObjectsNear = new List<FloorObjBase>();
        private readonly List<ChestObj> chests = new List<ChestObj>();
        private readonly List<PedestalObj> pedestals = new List<PedestalObj>();
        private readonly List<WheelObj> wheels = new List<WheelObj>();
        protected AudioPlayer audioPlayer;

        public PlayableSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            // A child GameObject on the DROP_COLLIDER layer. It is parented with
            // worldPositionStays false, so the circle (radius 0.17) sits 0.116 units above
            // mainObj's origin.
            var dropCollider = new GameObject("DropCollider");
            dropCollider.transform.SetParent(mainObj.transform, false);
            dropCollider.layer = Layers.DROP_COLLIDER;
            var collider = dropCollider.AddComponent<CircleCollider2D>();
            collider.radius = 0.17f;
            collider.offset = Vector2.up * 0.116f;
            collider.isTrigger = true;
            dropTransit = dropCollider.AddComponent<CollisionTransit>();
            dropTransit.onTriggerEnter2D = OnTriggerEnter2D;
            dropTransit.onTriggerExit2D = OnTriggerExit2D;
        }

        /// <summary>
        /// Each layer is tested separately, and ShowE runs after every exit, even when no layer
        /// matched.
        /// </summary>
        private void OnTriggerExit2D(GameObject go, Collider2D testCollider)
        {
            if (testCollider.gameObject.layer == Layers.CHEST)
            {
                var pointer = testCollider.GetComponent<ChestPointer>();
                chests.Remove(pointer.pointer);
            }

            if (testCollider.gameObject.layer == Layers.PEDESTAL)
            {
                var pointer = testCollider.GetComponent<PedestalPointer>();
                pedestals.Remove(pointer.pointer);
            }

            if (testCollider.gameObject.layer == Layers.WHEEL)
            {
                var pointer = testCollider.GetComponent<WheelPointer>();
                wheels.Remove(pointer.pointer);
            }

            // The portals use a single bool each rather than a count, so leaving any portal of
            // that layer clears the flag.
            if (testCollider.gameObject.layer == Layers.PORTAL)
            {
                usePortal = false;
            }

            if (testCollider.gameObject.layer == Layers.PORTAL_HUB)
            {
                useHubPortal = false;
            }

            // Only dropped items check for a missing FloorObjectPointer before reading it.
            if (testCollider.gameObject.layer == Layers.DROPPED_ITEM)
            {
                var pointer = testCollider.GetComponent<FloorObjectPointer>();
                if (pointer != null)
                {
                    floorObjectsNear.Remove(pointer.pointer);
                }
            }

            ShowE();
        }

        /// <summary>
        /// Rebuilds every flag from the current lists and portal bools, so listeners always get the
        /// full state rather than a change.
        /// </summary>
        private void ShowE()
        {
            var flags = new ButtonEFlags
            {
                chest = chests.Count > 0,
                pedestal = pedestals.Count > 0,
                portal = usePortal,
                hubPortal = useHubPortal,
                floorObj = floorObjectsNear.Count > 0,
                wheel = wheels.Count > 0,
            };
            GEvent.Call(GEventCaterories.SHOW_E, flags);
        }

        /// <summary>
        /// Acts on one category per press, in the order chests, pedestals, wheels, then floor item
        /// and portals. For example, near both a chest and a dropped item, the first press opens
        /// the chest and returns; a second press picks up the item.
        /// </summary>
        public void PickUp()
        {
            bool usedChest = false;
            // Loops over a copy, so the loop is unaffected if the list changes while objects are
            // used. Every chest in range opens at once.
            foreach (var chest in new List<ChestObj>(chests))
            {
                chest.Open();
                usedChest = true;
            }

            // Clearing means these objects are only offered again after their trigger is entered
            // anew.
            chests.Clear();
            if (usedChest)
            {
                ShowE();
                return;
            }

            {
                bool usedPedestal = false;
                foreach (var pedestal in new List<PedestalObj>(pedestals))
                {
                    pedestal.Use(subCharacter.parent);
                    usedPedestal = true;
                }

                pedestals.Clear();
                if (usedPedestal)
                {
                    ShowE();
                    return;
                }

                {
                    bool usedWheel = false;
                    foreach (var wheel in new List<WheelObj>(wheels))
                    {
                        wheel.Use(subCharacter.parent);
                        usedWheel = true;
                    }

                    wheels.Clear();
                    if (usedWheel)
                    {
                        ShowE();
                        return;
                    }

                    // Reached only when no chest, pedestal or wheel was used. One floor object is
                    // picked up, and both portal events can still fire in the same press if both
                    // flags are set.
                    PickupFloorObj();
                    if (usePortal)
                    {
                        usePortal = false;
                        GEvent.Call(GEventCaterories.ENTER_PORTAL);
                    }

                    if (useHubPortal)
                    {
                        useHubPortal = false;
                        GEvent.Call(GEventCaterories.ENTER_HUB_PORTAL);
                    }

                    ShowE();
                }
            }
        }

        /// <summary>
        /// Returns true when item.Pickup accepts this character. On success it shows the use text
        /// and FX, drops the item, removes it from the list and plays its pick-up sound. On failure
        /// the item stays listed and the cannot-use text is shown instead.
        /// </summary>
        private bool PickupCurrentFloorObj(FloorObjBase item)
        {
            if (item.Pickup(subCharacter.parent))
            {
                if (!string.IsNullOrEmpty(item.showUseText))
                {
                    FloatingTextUtil.Create(Locale.GetString(item.showUseText), Color.white, 200, 1, mainObj);
                }

                item.ApplyFX(mainObj);
                // The "you_got" weapon message appears only when the character has a special
                // weapon and the item is a WeaponFloorObj carrying a weaponId.
                if (subCharacter.characterData.specialWeapon != null)
                {
                    if (!string.IsNullOrEmpty(item.itemData.weaponId))
                    {
                        if (item is WeaponFloorObj weaponFloorObj)
                        {
                            FloatingTextUtil.Create(
                                Locale.GetString("you_got") + " " +
                                Locale.GetString(weaponFloorObj.weapon.weaponData.textNameId), Color.white, 200, 1,
                                mainObj);
                        }
                    }
                }

                item.Drop();
                floorObjectsNear.Remove(item);

                var clip = AudioClipHelper.RepoFind(item.itemData.pickUpSound);
                GlobalAudioPlayer.Play(clip);
                return true;
            }

            if (!string.IsNullOrEmpty(item.showCantUseText))
            {
                FloatingTextUtil.Create(Locale.GetString(item.showCantUseText), Color.white, 200, 1, mainObj);
            }

            return false;
        }

        private void PickupFloorObj()
        {
            if (floorObjectsNear.Count > 0)
            {
                PickupCurrentFloorObj(floorObjectsNear[0]);
            }
        }

        /// <summary>
        /// Adds each object at most once. Null chest, pedestal and wheel pointers are ignored.
        /// </summary>
        private void OnTriggerEnter2D(GameObject go, Collider2D testCollider)
        {
            if (testCollider.gameObject.layer == Layers.CHEST)
            {
                var pointer = testCollider.GetComponent<ChestPointer>();
                if (pointer.pointer != null)
                {
                    if (!chests.Contains(pointer.pointer))
                    {
                        chests.Add(pointer.pointer);
                    }
                }
            }

            if (testCollider.gameObject.layer == Layers.PEDESTAL)
            {
                var pointer = testCollider.GetComponent<PedestalPointer>();
                if (pointer.pointer != null)
                {
                    if (!pedestals.Contains(pointer.pointer))
                    {
                        pedestals.Add(pointer.pointer);
                    }
                }
            }

            if (testCollider.gameObject.layer == Layers.WHEEL)
            {
                var pointer = testCollider.GetComponent<WheelPointer>();
                if (pointer.pointer != null)
                {
                    if (!wheels.Contains(pointer.pointer))
                    {
                        wheels.Add(pointer.pointer);
                    }
                }
            }

            if (testCollider.gameObject.layer == Layers.PORTAL)
            {
                usePortal = true;
            }

            if (testCollider.gameObject.layer == Layers.PORTAL_HUB)
            {
                useHubPortal = true;
            }

            if (testCollider.gameObject.layer == Layers.DROPPED_ITEM)
            {
                var pointer = testCollider.GetComponent<FloorObjectPointer>();
                if (pointer != null)
                {
                    if (!floorObjectsNear.Contains(pointer.pointer))
                    {
                        // Items of these six types are picked up on contact. If that pickup fails,
                        // or the type is any other, the item is listed so a later PickUp can take
                        // it.
                        bool pickuped = false;
                        if (pointer.pointer.itemData.itemType == "bullet_box")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (pointer.pointer.itemData.itemType == "health_potion")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (pointer.pointer.itemData.itemType == "invulnerability")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (pointer.pointer.itemData.itemType == "invisibility")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (pointer.pointer.itemData.itemType == "soul_stone")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (pointer.pointer.itemData.itemType == "double_damage")
                        {
                            pickuped = PickupCurrentFloorObj(pointer.pointer);
                        }

                        if (!pickuped)
                        {
                            floorObjectsNear.Add(pointer.pointer);
                        }
                    }
                }
            }

            ShowE();
        }

        /// <summary>
        /// Idempotent through dropped. The callbacks are cleared and the component destroyed first,
        /// so no trigger reaches this view once the base Drop has run.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            dropTransit.onTriggerEnter2D = null;
            dropTransit.onTriggerExit2D = null;
            UnityEngine.Object.Destroy(dropTransit);
            dropTransit = null;
            base.Drop();
        }
    }

    /// <summary>
    /// Payload of SHOW_E. IsSet is true when any prompt should be shown.
    /// </summary>
    internal class ButtonEFlags
    {
        public bool wheel;
        public bool chest;
        public bool pedestal;
        public bool portal;
        public bool hubPortal;
        public bool floorObj;

        public bool IsSet()
        {
            return chest || pedestal || portal || hubPortal || floorObj || wheel;
        }
    }
}
