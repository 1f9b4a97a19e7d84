/*
 * Fires a skill weapon from a character's hand for one skill use. The constructor builds the
 * weapon and its view and listens for the owner's death. Initialization either fires once and
 * drops after a delay, or keeps firing while following the hand and facing each frame. Continuous
 * firing stops when the weapon reports its shot end, the item is unequipped or the owner dies, and
 * Drop then removes every subscription and the weapon view.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.description.shooting.weapon;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.shooting.model;
using Assets.game.shooting.weapon._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;

namespace Assets.game.skills.weapon {
    internal class ShootingSkillAction : ControlLoopBehaviour {
        
        private SubCharacter subCharacter;
        private WeaponViewBase weaponView;
        private readonly WeaponData weaponData;
        private CharacterView charView;

        public ShootingSkillAction(SubCharacter subCharacter, WeaponData weaponData) {
            this.subCharacter = subCharacter;
            this.weaponData = weaponData;
            subCharacter.parent.onDeath += OnDeath;
            
            charView = CharacterManager.GetView(subCharacter.parent);
            var weapon = new Weapon(weaponData);
            weapon.SetParent(subCharacter);
            weaponView = WeaponFactory.Build(weapon);
        }
        
        private void SetPositionAndDirection() {
            // Folds the facing into 0..360 degrees counterclockwise from +x before passing it to
            // the weapon.
            var angleVar = UnityEngine.Vector2.SignedAngle(charView.subCharacterView.currentDirection, UnityEngine.Vector2.right);
            var convertedAngleVar = angleVar <= 0 ? -angleVar : 360 - angleVar;
            weaponView.main.transform.position = charView.subCharacterView.hand0.transform.position;
            weaponView.SetWeaponAngle(convertedAngleVar);
        }


        protected override void OnInitialize() {
            SetPositionAndDirection();
            weaponView.FireDown();
            // A queue range of zero to zero means a single burst: one update between FireDown and
            // FireUp, then Drop after multishotRandomize seconds.
            if (weaponData.queueAmountRange[0] == 0 && weaponData.queueAmountRange[1] == 0) {
                weaponView.Update();
                weaponView.FireUp();
                Timer.Create(weaponData.multishotRandomize, Drop, this, true);
            } else {
                // These two subscriptions are made only on this branch. On the other branch Drop's
                // matching -= does nothing, because removing an absent handler from a C# event is
                // a no-op.
                subCharacter.parent.subCharacters.onUnEquipItem += OnUnEquipItem;
                weaponView.weapon.onShotEnd += OnShotEnd;
                LoopOn(TalteRel.unityEngine.loop.Loops.UPDATE, Update);
                Play();
            }
        }

        private void OnShotEnd(Weapon weapon) {
            weaponView.FireUp();
            Drop();
        }

        private void Update() {
            SetPositionAndDirection();
            weaponView.Update();
        }

        private void OnUnEquipItem(SubCharacter subChar) {
            if (weaponView != null) weaponView.FireUp();
            Drop();
        }
        
        private void OnDeath(SubCharacter subChar, string dType) {
            // weaponView is null once the action has been dropped.
            if (weaponView != null) weaponView.FireUp();
            Drop();
        }

        public override void Drop() {
            if (dropped) return;
            // Unsubscribes through subCharacter before nulling it, and reads weaponView.weapon
            // before nulling weaponView.
            subCharacter.parent.onDeath -= OnDeath;
            subCharacter.parent.subCharacters.onUnEquipItem -= OnUnEquipItem;
            subCharacter = null;
            weaponView.weapon.onShotEnd -= OnShotEnd;
            weaponView.Drop();
            weaponView = null;
            charView = null;
            base.Drop();
        }
    }
}
