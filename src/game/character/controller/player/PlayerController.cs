/*
 * Reads player input each frame and drives the character's movement, weapon and mask switching,
 * pickup, skills, aiming and shooting. The constructor registers Update on the AI_UPDATE loop and
 * subscribes to death, mask equip and joystick events; death pauses the loop. Update handles input
 * in a fixed order, and each section is gated by a flag from the inherited looseControlHelper, so
 * causes of lost control switch off individual actions. Keyboard and mouse or joystick paths both
 * end in the same subCharacterView calls. Drop unsubscribes from the character's events, cancels
 * the step sound and releases characterView.
 */
using Assets.game.character.controller._base;
using Assets.game.common;
using Assets.game.character.model;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Assets.game.character.subCharacter.character;
using Assets.game.skills;
using Assets.game.character.controller.ai;
using Assets.game.util;
using Assets.game.manager.inputManager;

namespace Assets.game.character.controller.player
{
    public class PlayerController : CharacterControllerBase
    {
        /// <summary>
        /// The step sound currently playing; Control starts a new one only after this one is done
        /// or cancelled, so step sounds never overlap.
        /// </summary>
        IFuture stepSoundFuture;
        /// <summary>
        /// Set after the first frame of a held attack so DROP_SOME_EFFECTS fires once per press;
        /// cleared on release or when shooting control is lost.
        /// </summary>
        bool shootEventLock;

        public PlayerController(CharacterView characterView) : base(characterView)
        {
            this.characterView = characterView;
            // Registers Update on the AI_UPDATE loop; Play starts the loop and OnDeath pauses it.
            this.LoopOn(CustomLoops.AI_UPDATE, this.Update);
            this.Play();

            characterView.character.onDeath += this.OnDeath;
            characterView.character.subCharacters.onEquipItem += this.SubCharactersOnEquipItem;
            characterView.subCharacterView.SetRenderOrderAndLook(Vector2.down, (int)SpriteUtil.SortingLayer.Player);

            GEvent.Attach(GEventCaterories.USE_JOYSTICK, OnUseJoystick, this);
        }

        /// <summary>
        /// When a new mask is equipped under joystick input, it is turned to face the last look
        /// vector.
        /// </summary>
        private void SubCharactersOnEquipItem(SubCharacter subCharacter)
        {
            if (InputManager.useJoystick)
            {
                characterView.subCharacterView.SetRenderOrderAndLook(InputManager.lastLookVector, (int)SpriteUtil.SortingLayer.Player);
            }
        }

        private void OnUseJoystick(object obj)
        {
            if (InputManager.useJoystick)
            {
                characterView.subCharacterView.SetRenderOrderAndLook(InputManager.lastLookVector, (int)SpriteUtil.SortingLayer.Player);
            }
        }

        void OnDeath(SubCharacter subCharacter, string dType)
        {
            // Calls FireUp on the weapon view and then pauses the update loop, so no further input
            // is read after death.
            characterView.subCharacterView.weaponView.FireUp();
            this.Pause();
        }

        void Control()
        {
            var direction = Vector2.zero;
            if (InputManager.useJoystick)
            {
                // The axis value is later normalized and scaled, so any nonzero tilt gives full
                // speed.
                direction = InputManager.UseMovementAxis();
                if (direction.magnitude > 0)
                {
                    // Under joystick input, the facing is refreshed only while the stick is
                    // moving.
                    this.characterView.subCharacterView.SetRenderOrderAndLook(InputManager.lastLookVector, (int)SpriteUtil.SortingLayer.Player);
                }
            }
            else
            {
                // Opposite keys cancel: up plus down sums to zero and the character stands still.
                if (InputManager.CheckControl("up"))
                    direction = Vector2.up;

                if (InputManager.CheckControl("down"))
                    direction += Vector2.down;

                if (InputManager.CheckControl("left"))
                    direction += Vector2.left;

                if (InputManager.CheckControl("right"))
                    direction += Vector2.right;
            }

            // Normalizing keeps diagonals at the same speed: up plus right is (1,1), normalized to
            // about (0.707, 0.707), then scaled by walkSpeed. In any other move mode the direction
            // keeps its raw length.
            if (characterView.character.moveMode == MoveMode.Fly)
                direction = direction.normalized * characterView.subCharacterView.characterData.flySpeed;
            else if (characterView.character.moveMode == MoveMode.Walk)
                direction = direction.normalized * characterView.subCharacterView.characterData.walkSpeed;

            characterView.subCharacterView.customAnimator.run = direction.normalized.magnitude > 0;
            var speed = this.GetSpeed(direction);
            characterView.subCharacterView.rigidbody.velocity = speed;
            // Stores the displacement for this frame rather than a per-second velocity.
            characterView.subCharacterView.movingDirection = speed * Time.deltaTime;

            if (direction.normalized.magnitude > 0)
                if (stepSoundFuture == null || stepSoundFuture.isDone || stepSoundFuture.isCancelled)
                    stepSoundFuture = characterView.subCharacterView.PlayStepsSound();
        }

        void Update()
        {
            #region move
            if (looseControlHelper.moveControl)
                this.Control();
            #endregion

            #region weapon select
            if (looseControlHelper.weaponControl)
            {
                // Cycling is off while a special weapon is set.
                if (characterView.character.weapons.special == null)
                {
                    // prev weapon
                    if (!InputManager.CheckControl("weapons menu") && InputManager.CheckControlDown("prev weapon"))
                    {
                        // Wraps around: from index 0 it goes to the last weapon. If the current
                        // weapon is not in the collection, IndexOf gives -1 and the last weapon is
                        // chosen.
                        int idx = characterView.character.weapons.collection.IndexOf(characterView.character.weapons.current);
                        if (idx > 0)
                            characterView.character.weapons.Equip(characterView.character.weapons.collection[idx - 1]);
                        else
                            characterView.character.weapons.Equip(characterView.character.weapons.collection[characterView.character.weapons.count - 1]);
                    }

                    // next weapon
                    if (!InputManager.CheckControl("weapons menu"))
                    {
                        if (InputManager.CheckControlDown("next weapon") ||
                            InputManager.CheckJoystickControl("next weapon", Keys.KeyNext, 0.8f, 0.2f, 0.2f))
                        {
                            // Wraps from the last index back to 0; an IndexOf result of -1 moves
                            // to index 0.
                            int idx = characterView.character.weapons.collection.IndexOf(characterView.character.weapons.current);
                            if (idx < characterView.character.weapons.collection.Count - 1)
                                characterView.character.weapons.Equip(characterView.character.weapons.collection[idx + 1]);
                            else
                                characterView.character.weapons.Equip(characterView.character.weapons.collection[0]);
                        }
                    }
                }
            }
            #endregion

            #region use
            if (looseControlHelper.useControl)
            {
                if (InputManager.CheckControlDown("use") || InputManager.CheckJoystickControl("use", Keys.KeyNext, 0.8f, 0.2f, 0.2f))
                {
                    // This local shadows the field; this.characterView still refers to the field.
                    var characterView = (PlayableSubCharacterView)this.characterView.subCharacterView;
                    characterView.PickUp();
                    // Drop sets characterView to null, so if the pickup led to Drop the rest of
                    // this frame is skipped.
                    if (this.characterView == null) return;
                }
            }

            #endregion

            #region mask select

            if (looseControlHelper.maskControl)
            {
                // SelectMask uses the number as a collection index, so mask1 equips index 1 and
                // index 0 is never chosen from these keys.
                if (InputManager.CheckControlDown("mask1"))
                    SelectMask(1);

                if (InputManager.CheckControlDown("mask2"))
                    SelectMask(2);

                if (InputManager.CheckControlDown("mask3"))
                    SelectMask(3);

                if (InputManager.CheckControlDown("mask4"))
                    SelectMask(4);

                if (InputManager.CheckControlDown("mask5"))
                    SelectMask(5);

                if (InputManager.CheckControlDown("next mask") || InputManager.CheckJoystickControl("next mask", Keys.KeyNext, 0.8f, 0.2f, 0.2f))
                {
                    // Wraps to index 1, not 0. Example with three masks: from 1 to 2, from 2 back
                    // to 1, and from 0 to 1.
                    if (characterView.character.subCharacters.count > 1)
                    {
                        int idx = characterView.character.subCharacters.collection.IndexOf(characterView.character.subCharacters.current);
                        if (idx < characterView.character.subCharacters.count - 1)
                            SelectMask(idx + 1);
                        else
                            SelectMask(1);
                    }
                }
            }
            #endregion

            #region skill
            if (looseControlHelper.skillControl)
            {
                // Keyboard "skill 1" and joystick "skill 2" both press slot 1; keyboard "skill 2"
                // and joystick "skill 1" press slot 0.
                if (InputManager.CheckControlDown("skill 1") || InputManager.CheckJoystickControl("skill 2", Keys.KeyNext, 0.8f, 0.2f, 0.2f))
                    SkillDown(1);

                if (InputManager.CheckControlDown("skill 2") || InputManager.CheckJoystickControl("skill 1", Keys.KeyNext, 0.8f, 0.2f, 0.2f))
                    SkillDown(0);

                // Runs every frame for both slots while skill control is on, regardless of key
                // state.
                SkillUpdate(0);
                SkillUpdate(1);
            }
            #endregion

            #region rotation

            if (looseControlHelper.aimControl)
            {
                // Aim and weaponView.Update are skipped while the weapon view blocks rotation.
                if (!this.characterView.subCharacterView.weaponView.blockRotation)
                {
                    if (InputManager.useJoystick)
                    {
                        InputManager.UseAimAxis(this.characterView.subCharacterView.currentDirection);
                        // Under joystick input the facing changes only when UseAimAxis reports a
                        // new look vector.
                        if (InputManager.changeLookVector)
                            this.characterView.subCharacterView.SetRenderOrderAndLook(InputManager.lastLookVector, (int)SpriteUtil.SortingLayer.Player);
                    }
                    else
                    {
                        this.characterView.subCharacterView.SetRenderOrderAndLook(this.GetAngle(), (int)SpriteUtil.SortingLayer.Player);
                    }

                    this.characterView.subCharacterView.weaponView.Update();
                }
            }
            #endregion

            #region attack
            if (looseControlHelper.shotControl)
            {
                // Fires every frame the attack input is held, not only on the press.
                if (InputManager.CheckControl("attack") || InputManager.CheckJoystickControl("attack", Keys.KeyAttack, 0.8f, 0.2f, 0.2f))
                {
                    if (CheckFireAvailable())
                    {
                        characterView.subCharacterView.WeaponKeyDown(CursorHelper.crosshairPoint);
                        if (!shootEventLock)
                        {
                            shootEventLock = true;
                            GEvent.Call(GEventCaterories.DROP_SOME_EFFECTS);
                        }
                    }
                }

                if (InputManager.CheckControlUp("attack") || InputManager.CheckJoystickControl("attack", Keys.KeyAttackUp, 0.8f, 0.2f, 0.2f))
                {
                    characterView.subCharacterView.WeaponKeyUp();
                    shootEventLock = false;
                }
            }
            else
            {
                // Losing shooting control releases the trigger so the weapon stops firing, and
                // resets the lock so the next press fires the event again.
                this.characterView.subCharacterView.WeaponKeyUp();
                this.shootEventLock = false;
            }
            #endregion

            // Key-up handling sits outside the skillControl check, so releasing a skill key still
            // ends its pre-use after skill control is lost.
            if (InputManager.CheckControlUp("skill 1") || InputManager.CheckJoystickControl("skill 2", Keys.KeyAttackUp, 0.8f, 0.2f, 0.2f))
                SkillUp(1);

            if (InputManager.CheckControlUp("skill 2") || InputManager.CheckJoystickControl("skill 1", Keys.KeyAttackUp, 0.8f, 0.2f, 0.2f))
                SkillUp(0);
        }

        bool CheckFireAvailable()
        {
            // Shooting is blocked while the character has a "ninja_spirit" effect.
            return !characterView.character.effects.effectValues.ContainsKey("ninja_spirit");
        }

        void SelectMask(int id)
        {
            // Indices at or beyond the mask count are ignored.
            if (characterView.character.subCharacters.count > id)
                characterView.character.subCharacters.Equip(characterView.character.subCharacters.collection[id]);
        }

        void SkillUpdate(int idx)
        {
            // Slots beyond the current mask's skill count are ignored, and the same guard appears
            // in SkillDown and SkillUp.
            if (idx >= characterView.character.subCharacter.skills.collection.Count) return;
            var skill = characterView.character.subCharacter.skills.Get(idx);
            skill.PreuseUpdate();
        }

        void SkillDown(int idx)
        {
            if (idx >= characterView.character.subCharacter.skills.collection.Count) return;
            var skill = characterView.character.subCharacter.skills.Get(idx);
            // A skill with preUseTime starts pre-use on press and is finished by SkillUp;
            // otherwise it is used at once and DROP_SOME_EFFECTS fires only if Use reports
            // success.
            if (skill.skillData.preUseTime > 0)
            {
                skill.PreUse(true);
            }
            else
            {
                if (skill.Use())
                {
                    GEvent.Call(GEventCaterories.DROP_SOME_EFFECTS);
                }
            }
        }

        void SkillUp(int idx)
        {
            if (idx >= characterView.character.subCharacter.skills.collection.Count) return;
            var skill = characterView.character.subCharacter.skills.Get(idx);
            // Ends pre-use and then triggers the key-up use.
            skill.PreUse(false);
            skill.UseOnKeyUp();
        }

        Vector2 GetAngle()
        {
            var tp = CursorHelper.crosshairPoint;

            var p = VectorUtil.ToV3(tp, 0);

            var center = VectorUtil.ToV3(characterView.GetPosition(), 0);

            // When the crosshair lies within one tile of a point half a tile above the character,
            // the current facing is kept. Example with tile size 1 and the character at (0,0): a
            // crosshair at (0.3, 0.6) is about 0.32 from (0, 0.5), so the facing is unchanged.
            if (Vector3.Distance(p, center + Vector3.up * SpriteUtil.GetTileSize() / 2) < SpriteUtil.GetTileSize())
                return characterView.subCharacterView.currentDirection;
            else
            {
                // Returns the raw, unnormalized offset from the character to the crosshair.
                var angle = p - center;
                return VectorUtil.ToV2(angle);
            }
        }

        protected override void OnLooseControl()
        {
            // Control no longer runs once movement is blocked, so velocity and the run animation
            // are reset here to keep the character from sliding.
            if (!looseControlHelper.moveControl)
            {
                characterView.subCharacterView.rigidbody.velocity = Vector2.zero;
                characterView.subCharacterView.customAnimator.run = false;
            }
        }

        protected override void OnEnableControl()
        {
        }

        public override void Drop()
        {
            // Repeated calls return at once after the first drop.
            if (dropped) return;
            characterView.character.onDeath -= this.OnDeath;
            characterView.character.subCharacters.onEquipItem -= this.SubCharactersOnEquipItem;

            if (stepSoundFuture != null)
            {
                stepSoundFuture.Cancel();
            }
            // Cleared after unsubscribing and cancelling the step sound, because both use
            // characterView.
            characterView = null;

            base.Drop();
        }
    }
}
