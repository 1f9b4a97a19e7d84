/*
 * Runs the hub shop scene. It places item views for elixirs, weapons and the special counters
 * (weapon sale, mask sale and gamble), shows a speech bubble whenever the character is near one of
 * the fixed NPC points, and turns "use" presses into buys, sales and gamble draws through the Hub
 * model. Tick is scheduled through Timer. It rebuilds the sell counters, selects the nearest item
 * within 0.5 units as currentItem and opens a ShopInfoUI panel for it. Update runs on the UPDATE
 * loop, refreshes the bubbles and acts on currentItem. The panel, the bubbles, hideElixir, every
 * item view and the two equip handlers are released in Drop.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.game.audio;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.items;
using Assets.game.description.shooting.weapon;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.future;
using Assets.game.hub.model;
using Assets.game.hub.ui;
using Assets.game.items.floor._base;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.map;
using Assets.game.shooting.model;
using Assets.game.util;
using Assets.game.character.subCharacter;
using TalteRel.common.future;
using TalteRel.common.future.utils;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.hub
{
    ///ghub view.
    public class HubView : ControlLoopBehaviour
    {
        /// <summary>
        /// Filled by CreateElixirs only when Player.progress is 0. Once elixirLock is set, Tick
        /// stops offering these views, but they stay here until Drop.
        /// </summary>
        private readonly List<HubElixirView> elixirs = new List<HubElixirView>();
        private readonly CharacterView mainCharacter;
        private readonly List<HubWeaponView> weapons = new List<HubWeaponView>();
        /// <summary>
        /// Holds the gamble counter and, while they exist, the weapon and mask sell counters. Tick
        /// treats every entry as a selectable item, and Drop drops each one.
        /// </summary>
        private readonly List<HubSpecialItem> special = new List<HubSpecialItem>();
        private readonly Hub hub;

        /// <summary>
        /// There is at most one panel at a time. ShowInfo returns early while it is set, and Tick
        /// drops it when it belongs to an item other than currentItem.
        /// </summary>
        private ShopInfoUI shopInfo;
        private readonly Vector2 portalPoint = new Vector2(3.332f, -5.877f);
        private readonly Vector2 startPotionPoint = new Vector2(2.602f, -1.865f);
        private readonly Vector2 startWeaponPoint = new Vector2(4.853f, -1.392f);

        /// <summary>
        /// Each speech point is the centre of a 1.6-unit trigger circle in ShowBubble and the
        /// anchor for its bubble. speechGamblePoint is also where the gamble counter stands and
        /// where prizes are built.
        /// </summary>
        private readonly Vector2 speechElixirPoint = new Vector2(3.1598f, -1.0321f);
        private readonly Vector2 speechWeaponPoint = new Vector2(5.562f, -1.027f);
        private readonly Vector2 speechChangerPoint = new Vector2(0.935f, -0.976f);
        private readonly Vector2 speechGamblePoint = new Vector2(6.241f, -4.747f);

        /// <summary>
        /// These stay null until CheckChanger creates them. Weapon and mask are set back to null
        /// when the last spare item is sold, so a later Tick can create them again.
        /// </summary>
        private HubSpecialItem weapon;
        private HubSpecialItem mask;
        private HubSpecialItem gamble;

        ///gcurrent item.
        private ShopItemBase currentItem;

        ///elixir lock.
        private bool elixirLock;

        ///elixir bubble ui.
        private SpeechBubbleUI elixirBubbleUI;

        ///weapon bubble ui.
        private SpeechBubbleUI weaponBubbleUI;

        ///changer bubble ui.
        private SpeechBubbleUI changerBubbleUI;

        ///gamble bubble ui.
        private SpeechBubbleUI gambleBubbleUI;

        ///hide elixir.
        private IFuture hideElixir;

        /// <summary>
        /// Gamble prizes are sent to these points in turn through currentDropPoint. With seven
        /// entries, the index after 6 wraps to 0.
        /// </summary>
        private Vector2[] dropPoints =
        {
            new Vector2(4.702f, -3.777f),
            new Vector2(4.968f, -3.429f),
            new Vector2(5.244444f, -3.594884f),
            new Vector2(5.578262f, -3.543527f),
            new Vector2(5.989679f, -3.543527f),
            new Vector2(5.536266f, -3.268254f),
            new Vector2(5.989679f, -3.281f)
        };

        ///gcurrent drop point.
        private int currentDropPoint;

        ///gconstructor.
        public HubView(Hub hub, CharacterView mainCharacter, Map map)
        {
            this.hub = hub;
            this.mainCharacter = mainCharacter;


            // Runs first so that sell counters already exist if the character enters the hub with
            // spare weapons or masks.
            CheckChanger();

            // The gamble counter is always present and is never removed before Drop.
            gamble = new HubGambleItem("hab_gamble_npc_title");
            gamble.Select(false);
            gamble.SetPosition(speechGamblePoint);
            special.Add(gamble);

            map.SpawnPortal(portalPoint, true);
            // The stock must be generated before CreateWeapons, because the views are built from
            // hub.weapons.
            hub.GenerateWeapons();
            CreateWeapons();

            // Elixirs are only offered at progress 0. At any other progress the elixir NPC starts
            // with the "no elixir" bubble instead.
            if (Player.progress == 0)
            {
                hub.GenerateElixirs();
                CreateElixirs();
            }
            else
            {
                CreateElixirBubble("no_elixir_text");
            }
            
            // Selection and the panel are handled by Tick, which Timer is given with 0.1 as its
            // time argument. Bubbles and input are handled by Update on the UPDATE loop.
            Timer.Create(0.1f, Tick, this, false);
            LoopOn(Loops.UPDATE, Update);
            
            Play();
            
            // Both handlers are removed again in Drop.
            mainCharacter.character.weapons.onEquipItem += CharacterOnOnEquipWeapon;
            mainCharacter.character.subCharacters.onEquipItem += SubCharactersOnOnEquipItem;
        }

        /// <summary>
        /// Keeps the price on an open sale panel in step when the equipped weapon changes while the
        /// weapon counter is selected. The shown value is half the price, truncated: 75 shows
        /// (int)37.5 = 37.
        /// </summary>
        private void CharacterOnOnEquipWeapon(Weapon obj)
        {
            if (currentItem != null && currentItem.type == "sell_weapon" && shopInfo != null)
            {
                int price = mainCharacter.character.weapons.current.GetPrice();
                shopInfo.SetPrice((int)(price * 0.5f), true);
            }
        }

        private void SubCharactersOnOnEquipItem(SubCharacter subCharacter)
        {
            if (currentItem != null && currentItem.type == "sell_mask" && shopInfo != null)
            {
                int price = mainCharacter.character.subCharacters.current.GetPrice();
                shopInfo.SetPrice((int)(price * 0.5f), true);
            }
        }

        /// <summary>
        /// Tick calls this repeatedly. The null checks stop a second counter from being added while
        /// one exists. A counter appears as soon as the character holds more than one weapon, or
        /// more than one mask.
        /// </summary>
        private void CheckChanger()
        {
            if (mainCharacter.character.weapons.count > 1 && weapon == null)
            {
                weapon = new HubSpecialItem("prefab/shop/SpecialWeaponItem", "sell_weapon", "hab_sell_weapon");
                weapon.SetPosition(new Vector2(1.277f, -1.368f));
                weapon.Select(false);
                special.Add(weapon);
            }

            if (mainCharacter.character.subCharacters.count > 1 && mask == null)
            {
                mask = new HubSpecialItem("prefab/shop/SpecialMaskItem", "sell_mask", "hab_sell_mask");
                mask.Select(false);
                mask.SetPosition(new Vector2(0.776f, -1.368f));
                special.Add(mask);
            }
        }

        ///create weapon bubble.
        private void CreateWeaponBubble()
        {
            // The text depends on whether any weapon views remain, so the NPC switches to the
            // second line once every offered weapon has been bought and removed.
            weaponBubbleUI = new SpeechBubbleUI("prefab/ui/shop/SpeechBubble1", weapons.Count <= 0 ? "hab_store_npc_text_2" : "hab_store_npc_text_1", 3, CurrentCanvas.CanvasRect());
            weaponBubbleUI.Create();
            weaponBubbleUI.PinPosition(speechWeaponPoint);
        }

        ///destroy weapon bubble.
        private void DestroyWeaponBubble()
        {
            if (weaponBubbleUI != null)
            {
                weaponBubbleUI.Drop();
            }

            // The reference is cleared in every case, so the next ShowBubble pass can create a
            // fresh bubble.
            weaponBubbleUI = null;
        }

        ///create elixir bubble.
        private void CreateElixirBubble(string textId)
        {
            elixirBubbleUI = new SpeechBubbleUI("prefab/ui/shop/SpeechBubble", textId, 3, CurrentCanvas.CanvasRect());
            elixirBubbleUI.Create();
            elixirBubbleUI.PinPosition(speechElixirPoint);
        }

        ///destroy elixir bubble.
        private void DestroyElixirBubble()
        {
            if (elixirBubbleUI != null)
            {
                elixirBubbleUI.Drop();
                elixirBubbleUI = null;
            }
        }

        ///create changer bubble.
        private void CreateChangerBubble(string textId)
        {
            changerBubbleUI = new SpeechBubbleUI("prefab/ui/shop/SpeechBubble2", textId, 3, CurrentCanvas.CanvasRect());
            changerBubbleUI.Create();
            changerBubbleUI.PinPosition(speechChangerPoint);
        }

        ///destroy changer bubble.
        private void DestroyChangerBubble()
        {
            if (changerBubbleUI != null)
            {
                changerBubbleUI.Drop();
            }

            changerBubbleUI = null;
        }

        ///create gamble bubble.
        private void CreateGambleBubble(string textId)
        {
            gambleBubbleUI = new SpeechBubbleUI("prefab/ui/shop/SpeechBubble2", textId, 3, CurrentCanvas.CanvasRect());
            gambleBubbleUI.Create();
            gambleBubbleUI.PinPosition(speechGamblePoint);
        }

        ///destroy gamble bubble.
        private void DestroyGambleBubble()
        {
            if (gambleBubbleUI != null)
            {
                gambleBubbleUI.Drop();
            }

            gambleBubbleUI = null;
        }

        /// <summary>
        /// Each NPC point owns one bubble. It is created when the character comes within 1.6 units
        /// and dropped when the character moves outside; the null checks stop a bubble from being
        /// recreated every frame. At progress 0, once elixirLock is set, neither elixir branch
        /// runs, so the "good luck" bubble created in Update stays up even after the character
        /// walks away.
        /// </summary>
        private void ShowBubble()
        {
            if (Player.progress != 0)
            {
                // For example, the character at (3.16, -2.5) is about 1.47 from speechElixirPoint,
                // which is under 1.6, so the bubble is shown.
                if (Vector2.Distance(mainCharacter.GetPosition(), speechElixirPoint) < 1.6f)
                {
                    if (elixirBubbleUI == null)
                    {
                        CreateElixirBubble("no_elixir_text");
                    }
                }
                else
                {

                    DestroyElixirBubble();
                }
            }

            if (Player.progress == 0 && !elixirLock)
            {
                if (Vector2.Distance(mainCharacter.GetPosition(), speechElixirPoint) < 1.6f)
                {
                    if (elixirBubbleUI == null)
                    {
                        CreateElixirBubble("elixir_description");
                    }
                }
                else
                {

                    DestroyElixirBubble();
                }
            }

            if (Vector2.Distance(mainCharacter.GetPosition(), speechWeaponPoint) < 1.6f)
            {
                if (weaponBubbleUI == null)
                {
                    CreateWeaponBubble();
                }
            }
            else
            {

                DestroyWeaponBubble();
            }

            if (Vector2.Distance(mainCharacter.GetPosition(), speechChangerPoint) < 1.6f)
            {
                if (changerBubbleUI == null)
                {
                    CreateChangerBubble("hab_buyer_npc_text_1");
                }
            }
            else
            {

                DestroyChangerBubble();
            }

            if (Vector2.Distance(mainCharacter.GetPosition(), speechGamblePoint) < 1.6f)
            {
                if (gambleBubbleUI == null)
                {
                    CreateGambleBubble("hab_gamble_npc");
                }
            }
            else
            {

                DestroyGambleBubble();
            }
        }


        ///update.
        private void Update()
        {
            // Bubbles are refreshed on every pass, whether or not an item is selected.
            ShowBubble();

            if (currentItem != null)
            {
                // The control is accepted either as a "use" key-down or through the joystick
                // check, so both input styles act alike.
                if (InputManager.CheckControlDown("use") ||
                    InputManager.CheckJoystickControl("use", 1, 0.8f, 0.2f, 0.2f))
                {
                    // CanBuy compares soulStones with the item's GetPrice. When it fails, only the
                    // reject sound plays and nothing changes.
                    if (currentItem.CanBuy())
                    {
                        // An elixir can be bought once per hub. elixirLock removes the elixirs
                        // from Tick's candidates, blocks their panels and freezes the elixir
                        // bubble. The weapon chain below is a separate if, and no branch of it
                        // matches the type "elixir".
                        if (currentItem.type == "elixir" && !elixirLock)
                        {
                            ElixirData data = ((HubElixirView)currentItem).elixirData;
                            hub.BuyItem("elixir", data.id, data.price);
                            elixirLock = true;
                            GlobalAudioPlayer.Play(AudioClipHelper.Load("audio/Ancient_Game_Fantasy_Bell_UI_Touch_2_Long"));
                            // Kept so that Drop can cancel the fade if the view is dropped while
                            // it is still running.
                            hideElixir = FutureUtils.Coroutine(Hide).Run();
                            DestroyShowInfo();
                            DestroyElixirBubble();
                            CreateElixirBubble("goodluck_text");
                        }

                        if (currentItem.type == "weapon")
                        {
                            GlobalAudioPlayer.Play(AudioClipHelper.Load("audio/Ancient_Game_Fantasy_Bell_UI_Touch_1"));
                            WeaponData data = ((HubWeaponView)currentItem).weaponData;
                            // BuyItem deducts the price, adds the weapon id to openWeapons and
                            // saves the hub.
                            hub.BuyItem("weapon", data.id, currentItem.GetPrice());
                            DestroyShowInfo();
                            // The view leaves the list before it is dropped, so neither Tick nor
                            // Drop touches it again. Clearing currentItem ends the selection.
                            weapons.Remove((HubWeaponView)currentItem);
                            currentItem.Drop();
                            currentItem = null;
                        }
                        else if (currentItem.type == "sell_weapon")
                        {
                            GlobalAudioPlayer.Play(AudioClipHelper.Load("audio/Ancient_Game_Gear_Switch"));
                            DestroyShowInfo();
                            // The panel is destroyed before the sale because ShowInfo only builds
                            // a panel while shopInfo is null. When spares remain, the rebuilt
                            // panel shows the price of the weapon equipped after the sale.
                            hub.SellCurrentWeapon();

                            // Once one weapon is left there is nothing more to sell, so the
                            // counter is removed and the buyer NPC switches to its second line.
                            if (mainCharacter.character.weapons.count == 1)
                            {
                                DestroyChangerBubble();
                                CreateChangerBubble("hab_buyer_npc_text_2");
                                weapon.Drop();
                                special.Remove(weapon);
                                weapon = null;
                                currentItem = null;
                            }
                            else
                            {

                                ShowInfo();
                            }
                        }
                        else if (currentItem.type == "sell_mask")
                        {
                            GlobalAudioPlayer.Play(AudioClipHelper.Load("audio/Ancient_Game_Gear_Switch"));

                            DestroyShowInfo();
                            hub.SellCurrentMask();

                            // Mirrors the weapon case: the counter is removed when one mask
                            // remains, and otherwise the panel is rebuilt for the current mask.
                            if (mainCharacter.character.subCharacters.count == 1)
                            {
                                DestroyChangerBubble();
                                CreateChangerBubble("hab_buyer_npc_text_2");
                                mask.Drop();
                                special.Remove(mask);
                                mask = null;
                                currentItem = null;
                            }
                            else
                            {

                                ShowInfo();
                            }
                        }
                        else if (currentItem.type == "gamble")
                        {
                            DestroyShowInfo();
                            DestroyGambleBubble();
                            // PlayGamble deducts the price before drawing. A null result, or a
                            // prize rejected below, therefore still costs the stones.
                            ItemData data = hub.PlayGamble(currentItem.GetPrice());
                            if (data != null)
                            {
                                // The prize is built from the gamble point and the current drop
                                // point. It is only added to DropManager when it meets its
                                // requirement and can drop for the character; the drop index
                                // advances only in that case.
                                FloorObjBase floorObj = FloorObjFactory.Build(data, speechGamblePoint, dropPoints[currentDropPoint]);
                                if (floorObj.CheckRequirement() && floorObj.CanDrop(mainCharacter.character))
                                {
                                    floorObj.Initialize();
                                    DropManager.Add(floorObj);
                                    CreateGambleBubble("hab_gamble_npc_win");
                                    currentDropPoint++;
                                    currentDropPoint %= dropPoints.Length;
                                }
                                else
                                {
                                    CreateGambleBubble("hab_gamble_npc_loose");
                                }
                            }
                            else
                            {
                                CreateGambleBubble("hab_gamble_npc_loose");
                            }

                            // The panel was destroyed above, and currentItem is still the gamble
                            // counter, so this rebuilds it for the next draw.
                            ShowInfo();
                        }
                    }
                    else
                    {
                        GlobalAudioPlayer.Play(AudioClipHelper.Load("audio/Ancient_Game_Eject_Game_Button_Repeat"));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one SpriteAlphaFuture for each elixir renderer and runs them together as a
        /// CompositeFuture, yielding until all are done. The views are not dropped here.
        /// </summary>
        private IEnumerator<IFuture> Hide()
        {
            CompositeFuture cf = new CompositeFuture();

            foreach (HubElixirView view in elixirs)
            {
                SpriteAlphaFuture alphaFuture = new SpriteAlphaFuture(view.renderer, 1, 0, 1);
                cf.AddFuture(alphaFuture);
            }

            yield return cf.Run();
        }

        ///destroy show info.
        private void DestroyShowInfo()
        {
            // SHOW_E1 is raised with false on every call, even when no panel exists. ShowInfo
            // raises it with true.
            GEvent.Call(GEventCaterories.SHOW_E1, false);
            if (shopInfo != null)
            {
                shopInfo.Drop();
                shopInfo = null;
            }
        }

        ///tick.
        private void Tick()
        {
            // Checked on every tick because the weapon and mask counts can change while the
            // character is in the hub.
            CheckChanger();

            if (currentItem != null)
            {
                // The previous selection is cleared first, so at most one selection mark is active
                // after this pass.
                currentItem.Select(false);
            }

            currentItem = null;
            List<ShopItemBase> list = new List<ShopItemBase>();
            List<ShopItemBase> found = new List<ShopItemBase>();


            if (!elixirLock)
            {
                for (int i = 0; i < elixirs.Count; i++)
                {
                    list.Add(elixirs[i]);
                }
            }

            for (int i = 0; i < weapons.Count; i++)
            {
                list.Add(weapons[i]);
            }

            for (int i = 0; i < special.Count; i++)
            {
                list.Add(special[i]);
            }

            // Only items closer than 0.5 units are candidates.
            for (int i = 0; i < list.Count; i++)
            {
                float distance = Vector2.Distance(list[i].GetPosition(), mainCharacter.GetPosition());

                if (distance < 0.5f)
                {
                    found.Add(list[i]);
                }
            }

            // The nearest candidate wins, and a tie keeps the earlier entry. For example,
            // candidates at 0.3 and 0.2 select the second one.
            if (found.Count > 0)
            {
                float curDist = Vector2.Distance(found[0].GetPosition(), mainCharacter.GetPosition());
                int nearestIndex = 0;

                for (int i = 1; i < found.Count; i++)
                {
                    float dist = Vector2.Distance(found[i].GetPosition(), mainCharacter.GetPosition());
                    if (dist < curDist)
                    {
                        curDist = dist;
                        nearestIndex = i;
                    }
                }

                currentItem = found[nearestIndex];
                currentItem.Select(true);
                // If the panel of a different item is still open, ShowInfo returns early and the
                // panel is only destroyed below. Switching items therefore takes two ticks: one to
                // drop the old panel and one to build the new one.
                ShowInfo();
            }

            // When nothing is in range, currentItem stays null and any open panel is destroyed
            // here.
            if (shopInfo != null && shopInfo.item != currentItem)
            {
                DestroyShowInfo();
            }
        }

        ///show info.
        private void ShowInfo()
        {
            // currentItem must be set before this is called. A locked elixir never gets a panel.
            if (shopInfo != null)
            {
                return;
            }
            if (currentItem.type == "elixir" && elixirLock)
            {
                return;
            }

            // Weapons use ShopInfo1, the three special counters use ShopInfo2, and any other type,
            // such as elixirs, keeps ShopInfo.
            string path = "prefab/ui/shop/ShopInfo";
            if (currentItem.type == "weapon")
            {
                path = "prefab/ui/shop/ShopInfo1";
            }else if (currentItem.type == "sell_weapon" || currentItem.type == "sell_mask" || currentItem.type == "gamble")
            {
                path = "prefab/ui/shop/ShopInfo2";
            }

            GEvent.Call(GEventCaterories.SHOW_E1, true);
            shopInfo = new ShopInfoUI(path, currentItem, CurrentCanvas.CanvasRect());
            shopInfo.Create();
            shopInfo.SetNameText(currentItem.nameTextId);
            shopInfo.SetDescriptionText(currentItem.descriptionTextId);

            if (currentItem.type == "weapon")
            {
                WeaponData w = ((HubWeaponView)currentItem).weaponData;
                // The shown DPS is the weapon's dps scaled by the character's base damage and
                // truncated. For example, 12.5 × 1.2 shows 15.
                shopInfo.SetDPS((int)(w.dps * mainCharacter.character.GetBaseDamage()));
            }
            else if (currentItem.type == "sell_weapon")
            {
                int price = mainCharacter.character.weapons.current.GetPrice();
                // This is the same half-price, truncated figure that Hub.SellCurrentWeapon
                // credits.
                shopInfo.SetPrice((int)(price * 0.5f), true);
            }
            else if (currentItem.type == "sell_mask")
            {
                int price = mainCharacter.character.subCharacters.current.GetPrice();
                shopInfo.SetPrice((int)(price * 0.5f), true);
            }
            else if (currentItem.type == "gamble")
            {
                // The gamble shows its own price with the flag false, while the sale counters pass
                // true.
                shopInfo.SetPrice(currentItem.GetPrice(), false);
            }
        }

        ///create elixirs.
        private void CreateElixirs()
        {
            for (int i = 0; i < hub.elixirs.Count; i++)
            {
                HubElixirView view = new HubElixirView(hub.elixirs[i]);
                elixirs.Add(view);

                view.Select(false);

                // Elixirs are spaced 0.26 units apart along x. Index 3 sits at x = 2.602 + 0.78 =
                // 3.382.
                view.SetPosition(startPotionPoint + Vector2.right * 0.26f * i);
            }
        }

        ///create weapons.
        private void CreateWeapons()
        {
            for (int i = 0; i < hub.weapons.Count; i++)
            {
                HubWeaponView view = new HubWeaponView(hub.weapons[i]);
                weapons.Add(view);

                view.Select(false);

                // Weapons are spaced 0.5 units apart. Index 2 sits at x = 4.853 + 1.0 = 5.853.
                view.SetPosition(startWeaponPoint + Vector2.right * 0.5f * i);
            }
        }

        ///this method must be called to release all resources held by this instance.
        public override void Drop()
        {
            // The dropped flag makes any repeated call a no-op.
            if (dropped)
            {
                return;
            }

            DestroyShowInfo();
            
            // The fade is cancelled before the elixir views it animates are dropped below.
            if (hideElixir != null)
            {
                hideElixir.Cancel();
            }

            DestroyGambleBubble();
            DestroyChangerBubble();
            DestroyElixirBubble();
            DestroyWeaponBubble();

            foreach (HubElixirView view in elixirs)
            {
                view.Drop();
            }
            
            foreach (HubWeaponView view in weapons)
            {
                view.Drop();
            }

            foreach (HubSpecialItem view in special)
            {
                view.Drop();
            }

            // Unsubscribes so the character's equip events no longer call into this dropped view.
            mainCharacter.character.weapons.onEquipItem -= CharacterOnOnEquipWeapon;
            mainCharacter.character.subCharacters.onEquipItem -= SubCharactersOnOnEquipItem;
            
            base.Drop();
        }
    }
}
