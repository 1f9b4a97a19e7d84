/*
 * Builds and drives the scene object for one sub-character. It loads the prefab named by the data
 * and looks up optional parts: weapon mounts, hands and shadow. It makes the root collider a
 * trigger and adds a same-shaped body collider. Bullet hits go to the ammo's pointer, and health
 * drops show damage numbers, blood, sounds, a hit animation and a flash. Each look call turns the
 * aim direction into an angle, picks a state for facing, flip and sort order, then places hands
 * and rotates the weapon with recoil. customAnimator is never assigned here, and derived views
 * must set it before hits or look calls.
 */
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.component;
using Assets.game.description.character;
using Assets.game.future;
using Assets.game.shooting.model;
using Assets.game.shooting.weapon._base;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Color = UnityEngine.Color;
using UnityEngine.Rendering;
using Assets.game.component.pointer;
using Assets.game.common;
using Assets.game.util;
using Assets.game.manager;
using Assets.game.description.shooting.ammo;
using Assets.game.description.items;
using Assets.game.factory;
using Assets.game.component.destroy;
using Assets.game.component.animation;
using Assets.game.component.text;
using Assets.game.description.effect;
using Assets.game.description.skills;

namespace Assets.game.character.subCharacter._base {
    public abstract class SubCharacterBaseView : DroppableItemBase {
        /// <summary>
        /// Nullable so it doubles as the lazy-init flag: both static colors are filled on the first
        /// health drop.
        /// </summary>
        private static Color32? normalDamage;
        private static Color32 criticalDamage;
        /// <summary>
        /// Set from View/Weapon2 in the constructor; it stays the zero vector when that child is
        /// missing, yet two-handed range weapons are still placed at it.
        /// </summary>
        private readonly Vector3 weapon2Pos;


        public GameObject mainObj { get; private set; }
        public GameObject bodyObj { get; private set; }
        public GameObject bodyColliderObj { get; private set; }

        public GameObject weaponRoot { get; private set; }
        public Vector3 weapon1Pos { get; set; }

        /// <summary>
        /// Base sorting order (Y order plus addition). The shadow sits one below it, and the weapon
        /// and hands are offset from it.
        /// </summary>
        private int initOrder;
        /// <summary>
        /// Damage taken since the last floor blood decal; it resets once it passes a sixth of max
        /// health.
        /// </summary>
        private int accumulateDamage;
        public GameObject hand0 { get; private set; }
        public GameObject hand1 { get; private set; }

        public Vector3 hand0Initial { get; private set; }
        public Vector3 hand1Initial { get; private set; }

        public CapsuleCollider2D collider { get; protected set; }
        public Rigidbody2D rigidbody { get; protected set; }

        public ICustomAnimator customAnimator { get; protected set; }
        public SpriteRenderer bodySpriteRenderer { get; protected set; }
        public SpriteRenderer hand0SpriteRenderer { get; protected set; }
        public SpriteRenderer hand1SpriteRenderer { get; protected set; }
        public SpriteRenderer shadowRenderer { get; protected set; }
        public CharacterData characterData { get; private set; }
        public SubCharacter subCharacter { get; private set; }

        public Vector2 currentDirection { get; private set; }
        public Vector2 movingDirection { get; set; }
        public WeaponViewBase weaponView { get; private set; }

        public AudioPlayer audioPlayer { get; private set; }
        public bool wasFlip { get; private set; }

        private IFuture colorSplash;

        protected SubCharacterBaseView(SubCharacter subCharacter) {
            this.subCharacter = subCharacter;
            this.characterData = subCharacter.characterData;

            mainObj = Object.Instantiate(Resources.Load<GameObject>(characterData.prefab));

            // The Body child is required: Find returns null when it is missing, and reading
            // gameObject then throws.
            bodyObj = mainObj.transform.Find("View/Body").gameObject;

            Transform t;

            t = mainObj.transform.Find("WallCollider");
            if (t != null) {
                t.gameObject.layer = Layers.WALL_WALKER;
            }

            
            t = mainObj.transform.Find("View/Weapon");
            if (t != null) {
                weaponRoot = t.gameObject;
                // Remembered so one-handed weapons can return the mount to this spot after a
                // two-handed one moved it.
                weapon1Pos = t.localPosition;
            }

            t = mainObj.transform.Find("View/Weapon2");
            if (t != null) {
                weapon2Pos = t.localPosition;
            }

            t = mainObj.transform.Find("View/Hand0");
            if (t != null) {
                hand0 = t.gameObject;
                hand0Initial = hand0.transform.localPosition;
                hand0SpriteRenderer = hand0.GetComponent<SpriteRenderer>();
            }

            t = mainObj.transform.Find("View/Shadow");
            if (t != null) {
                shadowRenderer = t.GetComponent<SpriteRenderer>();
            }

            t = mainObj.transform.Find("View/Hand1");
            if (t != null) {
                hand1 = t.gameObject;
                hand1Initial = hand1.transform.localPosition;
                hand1SpriteRenderer = hand1.GetComponent<SpriteRenderer>();
            }

            bodySpriteRenderer = bodyObj.GetComponent<SpriteRenderer>();

            collider = mainObj.GetComponent<CapsuleCollider2D>();
            // The root collider becomes a trigger so bullets reach OnTriggerEnter2D. A newly added
            // collider is not a trigger, so the BodyCollider copy keeps solid contact with the
            // same shape.
            collider.isTrigger = true;
            rigidbody = mainObj.GetComponent<Rigidbody2D>();

            // create body collider
            bodyColliderObj = new GameObject("BodyCollider");
            bodyColliderObj.transform.SetParent(mainObj.transform, false);
            CapsuleCollider2D bodyCollider = bodyColliderObj.AddComponent<CapsuleCollider2D>();
            bodyCollider.direction = collider.direction;
            bodyCollider.offset = collider.offset;
            bodyCollider.size = collider.size;

            var collisionTransit = mainObj.AddComponent<CollisionTransit>();
            collisionTransit.onTriggerEnter2D = OnTriggerEnter2D;

            // listen on health change
            subCharacter.health.onHealthChange += OnHealthChange;

            // create audio player
            this.audioPlayer = new AudioPlayer("audio_player", mainObj.transform);
            this.audioPlayer.AddNewSimpleSource("steps", 0);
            // "steps" carries footsteps, while "0" is shared by the select, pain and death sounds,
            // so each new voice clip goes to the same source.
            this.audioPlayer.AddNewSimpleSource("0", 0);

            // select
            audioPlayer.Play("0", AudioClipHelper.RepoFind(this.characterData.selectSound), true);
        }

        /// <summary>
        /// Only colliders with an AmmoPointer count. Because &amp;&amp; binds tighter than ||, the
        /// shared BULLET layer hits any character, while side-specific bullets hit only the
        /// opposite side.
        /// </summary>
        private void OnTriggerEnter2D(GameObject gameObject, Collider2D collider2D) {
            AmmoPointer ammoPointer = collider2D.GetComponent<AmmoPointer>();
            if (ammoPointer == null) {
                return;
            }

            if (this.subCharacter.parent.layer == Layers.ENEMY_COLLIDER && collider2D.gameObject.layer == Layers.ALLY_BULLET
                || collider2D.gameObject.layer == Layers.BULLET) {
                ammoPointer.pointer.HitCharacter(this);
            }
            else if (this.subCharacter.parent.layer == Layers.ALLY_COLLIDER && collider2D.gameObject.layer == Layers.ENEMY_BULLET
           || collider2D.gameObject.layer == Layers.BULLET) {
                ammoPointer.pointer.HitCharacter(this);
            }
        }

        /// <summary>
        /// Even with enable set, the marker shows only for characters on the ally layer.
        /// </summary>
        public void ShowMark(bool enable) {
            var obj = bodyObj.transform.Find("Point");
            if (obj != null) {
                if (!enable) {
                    obj.gameObject.SetActive(false);
                }
                else {
                    obj.gameObject.SetActive(this.subCharacter.parent.layer == Layers.ALLY_COLLIDER);
                }
            }
        }

        /// <summary>
        /// A plain cast, so asking for the wrong animator type throws InvalidCastException.
        /// </summary>
        public T GetAnimator<T>() where T : ICustomAnimator {
            return (T) customAnimator;
        }

        public IFuture PlayStepsSound() {
            return audioPlayer.Play("steps", AudioClipHelper.GetRandom(this.characterData.stepsSound), true);
        }

        /// <summary>
        /// Increases and unchanged values are ignored. Example: 30 → 18 is 12 damage. With max
        /// health 60, the floor threshold is 60 / 6 = 10, so an accumulated 12 spawns a decal and
        /// resets the counter.
        /// </summary>
        private void OnHealthChange(SubCharacter sCharacter, int oldAmount, int newAmount, string damageType, bool isCritical) {
            if (normalDamage == null) {
                normalDamage = ColorUtils.GetColor("#f59f60");
                criticalDamage = ColorUtils.GetColor("#a92d0b");
            }

            if (newAmount >= oldAmount) {
                return;
            }

            int damage = oldAmount - newAmount;


            if (GameSettings.showDamage) {
                if (isCritical) {
                    FloatingTextUtil.Create(damage + "", criticalDamage, 200, 1, mainObj);
                }
                else {
                    FloatingTextUtil.Create(damage + "", normalDamage.Value, 200, 1, mainObj);
                }
            }
            

            if (!string.IsNullOrEmpty(characterData.bloodPrefab)) {
                var source = Resources.Load<GameObject>(characterData.bloodPrefab);
                var uniq = GameObject.Instantiate(source);
                uniq.name = source.name;
                uniq.transform.SetParent(bodyObj.transform, false);

                uniq.AddComponent<AutoChildOrder>();
                uniq.AddComponent<DestroyAfterParticleEnd>();
            }

            this.accumulateDamage += damage;
            if (!string.IsNullOrEmpty(characterData.floorBlood) && this.accumulateDamage > this.subCharacter.health.GetMaxHealth() / 6) {
                this.accumulateDamage = 0;

                // Random.Range with ints excludes the top, so the decal suffix is 1 to 14, and its
                // sort order is 30 to 79.
                GameObject tileBlood = ResCache.fx.Load("prefab/FX/blood/" + characterData.floorBlood + Random.Range(1, 15));
                GameObject instTileBlood = Object.Instantiate(tileBlood);
                instTileBlood.transform.position = mainObj.transform.position;
                SpriteUtil.SetLayerAndOrder(instTileBlood, SpriteUtil.LAYER_TILE, 30 + Random.Range(0, 50), false);

                DroppableObjectManager.Add(new DroppableGameObject(instTileBlood));
            }


            Color flashColor = Color.white;
            bool needFlash = false;
            // Only "any" and "explosive" damage flash red; any other type leaves needFlash false.
            switch (damageType)
            {
                case "any":
                case "explosive":
                    flashColor = new Color(1, 0, 0);
                    needFlash = true;
                    break;
            }

            // A running flash is cancelled before a new one starts, so flashes never stack on the
            // sprite.
            if (colorSplash != null) {
                colorSplash.Cancel();
            }
            colorSplash = null;

            if (oldAmount > newAmount) {
                // Plays a pain sound while health stays above zero, otherwise a death sound.
                audioPlayer.Play("0",
                    newAmount > 0 ?
                    AudioClipHelper.GetRandom(characterData.painsSound) :
                    AudioClipHelper.GetRandom(characterData.deathsSound), true);

                customAnimator.SetHitAnimation();

                if (needFlash) {
                    colorSplash = new SpriteColorFlashFuture(bodySpriteRenderer, flashColor, 0.2f).Run();
                } 
            }
        }

        public void SetCharacterLight()
        {
            var light = Resources.Load<GameObject>("prefab/character/light/PlayableCharacterLight");
            var l = Object.Instantiate(light);
            l.transform.SetParent(bodyObj.transform, false);
        }

        /// <summary>
        /// The shadow is placed one below the body so it always draws underneath; the weapon takes
        /// the same base order.
        /// </summary>
        public void SetInitOrder(int order, int addition) {
            this.initOrder = order + addition;
            SpriteUtil.SetLayerAndOrder(bodySpriteRenderer, SpriteUtil.LAYER_OBJECT, initOrder, false);

            if (this.shadowRenderer != null) {
                // set lower than
                SpriteUtil.SetLayerAndOrder(shadowRenderer, SpriteUtil.LAYER_OBJECT, initOrder - 1, false);
            }

            if (weaponView != null) {
                weaponView.SetInitOrder(initOrder);
            }
        }

        public virtual void WeaponKeyDown(Vector2 crosshairPoint) {
            if (weaponView != null) {
                weaponView.FireDown(crosshairPoint);
            }
        }

        public virtual void WeaponKeyDown() {
            if (weaponView != null) {
                weaponView.FireDown();
            }
        }

        public virtual void WeaponUpdate() {
            if (weaponView != null) {
                weaponView.Update();
            }
        }

        public virtual void WeaponKeyUp() {
            if (weaponView != null) {
                weaponView.FireUp();
            }
        }

        /// <summary>
        /// Unhooks and drops the previous weapon view before building the new one, so shot events
        /// never reach a dropped view; a null weapon clears weaponView.
        /// </summary>
        public void UpdateWeapon(Weapon current) {
            // -1 marks "no previous weapon", so the old aim angle carries over only when one was
            // replaced.
            float oldAngle = -1;
            if (weaponView != null) {
                weaponView.weapon.onShot -= ShotEnd;
                weaponView.weapon.onMultiShot -= ShotEnd;

                oldAngle = weaponView.weaponAngle;
                weaponView.Drop();
            }

            if (current == null) {
                weaponView = null;
                return;
            }

            weaponView = WeaponFactory.Build(current);
            weaponView.weapon.onShot += ShotEnd;
            weaponView.weapon.onMultiShot += ShotEnd;

            // Characters given a weapon need a View/Weapon child, since weaponRoot is used here
            // without a check.
            weaponView.main.transform.SetParent(weaponRoot.transform);
            weaponView.Reset();
            weaponView.SetInitOrder(initOrder);

            if (oldAngle > -1) {
                weaponView.weaponAngle = oldAngle;
            }

            // melee1 and range1 make the animator one-armed and range2 two-armed; any other hand
            // type leaves it as it was.
            if (current.weaponData.handType == "range1" || current.weaponData.handType == "melee1") {
                customAnimator.oneArm = true;
            } else if (current.weaponData.handType == "range2")
            {
                customAnimator.oneArm = false;
            }

            // Re-runs the look with the current direction so the new weapon and hands are placed
            // and ordered immediately.
            SetRenderOrderAndLook(currentDirection, 1);
        }

        private bool recoil;
        private float recoilTime;

        /// <summary>
        /// Every shot restarts the recoil clock, but recoil only turns on when the weapon's
        /// recoilPower is above zero; SetRenderOrderAndLook consumes it.
        /// </summary>
        private void ShotEnd(Weapon weap, AmmoData ammoData) {
            if (weap.weaponData.recoilPower > 0) {
                recoil = true;
            }

            recoilTime = 0;
        }

        public void ShowHandsAndWeapon(bool show) {
            if (hand0 != null)
            {
                hand0.gameObject.SetActive(show);
            }

            if (hand1 != null)
            {
                hand1.gameObject.SetActive(show);
            }

            if (weaponView != null)
            {
                weaponView.main.SetActive(show);
            }
        }

        public void SetPosition(Vector3 position) {
            mainObj.transform.position = position;
        }

        public Vector3 GetPosition() {
            return mainObj.transform.position;
        }

        /// <summary>
        /// States cover consecutive arcs starting at startDegrees, each spanning its degrees value
        /// and wrapping at 360. Example: start 315 and degrees 90 give final (315 + 89) % 360 = 44,
        /// so the first state matches angles ≥ 315 or ≤ 44, and the next starts at 45. It returns
        /// null when no arc covers the angle.
        /// </summary>
        public CharacterStateData FindState(int angle) {
            int accume = characterData.startDegrees;

            int i = 0;
            for (; i < characterData.states.Count; i++) {
                CharacterStateData state = characterData.states[i];

                int final = (accume + state.degrees - 1) % 360;
                if (accume > final) {
                    if (angle >= accume || angle <= final) {
                        return state;
                    }
                }
                else {
                    if (angle >= accume && angle <= final) {
                        return state;
                    }
                }

                accume = final + 1;
            }

            return null;
        }

        public virtual void SetRenderOrderAndLook(Vector2 direction, int addition = 0) {
            Vector3 pos = mainObj.transform.position;
            SetInitOrder(SpriteUtil.GetYOrder(pos.y), addition);

            currentDirection = direction;

             
            // calculate angle
            float signedAngle = Vector2.SignedAngle(direction, Vector2.right);

            float angle;
            if (signedAngle > 0) {
                angle = 360 - signedAngle;
            } else {
                angle = -signedAngle;
            }

            // find state
            var state = FindState((int) angle);

            // Without a matching state the scale, weapon and wasFlip stay as before, though the
            // sort order and currentDirection have already been updated.
            if (state == null) {
                return;
            }


            customAnimator.direction = state.direction;
            
            Vector3 less;

            if (state.flipX) {
                less = new Vector3(-1, 1, 1);
            }
            else {
                less = Vector3.one;
            }

            // Facing is mirrored by a negative X scale on the whole object, which also mirrors the
            // weapon and hands.
            mainObj.transform.localScale = less;

            // weapon
            if (weaponRoot != null && weaponView != null) {
                // Particles are flipped only when the flip state changes, not on every call.
                if ((!wasFlip && state.flipX) || (wasFlip && !state.flipX)) {
                    weaponView.FlipParticles(less);
                }

                // Hand positions come from the weapon's grips, and state order offsets are
                // multiplied by 3. These paths use hand0 and hand1 without checks, so armed
                // characters need both children.
                if (weaponView.weapon.weaponData.handType == "melee1") {
                    weaponRoot.transform.localPosition = weapon1Pos;
                    hand0.transform.position = weaponView.GetHand0();
                    hand1.SetActive(false);

                    SpriteUtil.SetLayerAndOrder(hand0SpriteRenderer, SpriteUtil.LAYER_OBJECT, initOrder + state.addHand0OrderW1Melee * 3, false);
                } else if (weaponView.weapon.weaponData.handType == "range1") {
                    weaponRoot.transform.localPosition = weapon1Pos;
                    hand0.transform.position = weaponView.GetHand0();
                    hand1.SetActive(false);

                    SpriteUtil.SetLayerAndOrder(hand0SpriteRenderer, SpriteUtil.LAYER_OBJECT, initOrder + state.addHand0OrderW1 * 3, false);
                } else if (weaponView.weapon.weaponData.handType == "range2") {
                    weaponRoot.transform.localPosition = weapon2Pos;
                    hand0.transform.position = weaponView.GetHand0();
                    hand1.transform.position = weaponView.GetHand1();
                    if (state.hideHand1) {
                        hand1.SetActive(false);
                    } else {
                        hand1.SetActive(true);
                    }
                    SpriteUtil.SetLayerAndOrder(hand0SpriteRenderer, SpriteUtil.LAYER_OBJECT, initOrder + state.addHandsOrderW2 * 3, false);
                    SpriteUtil.SetLayerAndOrder(hand1SpriteRenderer, SpriteUtil.LAYER_OBJECT, initOrder + state.addHandsOrderW2 * 3, false);
                }

                // Under mirrored scale the angle is shifted by 180 so the weapon still points at
                // the target; for example, aiming at 180 becomes 0 locally.
                float stateAngle;
                if (!state.flipX) {
                    stateAngle = angle;
                }
                else {
                    stateAngle = angle - 180;
                }


                // Recoil decays linearly, and it advances only while this method runs each frame.
                // Example: power 10 and recoilTime 0.2 after 0.05 s give fraction 0.25 and a 7.5
                // degree kick, subtracted when flipped.
                if (recoil) {
                    recoilTime += Time.deltaTime;

                    float fraction = recoilTime / weaponView.weapon.weaponData.recoilTime;
                    float recoilSlash = weaponView.weapon.weaponData.recoilPower * (1 - fraction);

                    if (fraction >= 1) {
                        recoil = false;
                    }
                    else {
                        stateAngle += (!state.flipX ? recoilSlash : -recoilSlash);
                    }
                }


                weaponRoot.transform.rotation = Quaternion.AngleAxis(stateAngle, Vector3.forward);
                weaponView.CalcOrder(state);
                // The weapon receives the unshifted world angle, while the mount rotation above
                // uses the flip-adjusted one.
                weaponView.SetWeaponAngle(angle);
            }

            wasFlip = state.flipX;
        }

        /// <summary>
        /// After the given time the character dies through Health.Kill, which does nothing if it is
        /// already dead.
        /// </summary>
        public void Lifetime(float time) {
            Timer.Create(time, new Timer.OnTimeUpVoid(delegate {
                this.subCharacter.health.Kill();
            }), this, true);
        }

        /// <summary>
        /// The dropped check keeps repeat calls harmless. Events are unhooked before the object is
        /// destroyed, so later shots or health changes never reach a dead view.
        /// </summary>
        public override void Drop() {
            if (dropped) {
                return;
            }


            if (weaponView != null) {
                weaponView.weapon.onShot -= ShotEnd;
                weaponView.weapon.onMultiShot -= ShotEnd;
                weaponView.Drop();
            }

            if (colorSplash != null) {
                colorSplash.Cancel();
            }

            colorSplash = null;

            subCharacter.health.onHealthChange -= OnHealthChange;
            audioPlayer.Drop();

            Object.Destroy(mainObj);

            base.Drop();
        }
    }
}
