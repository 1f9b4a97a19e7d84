/*
 * An enemy view that reacts to its parent's death. It hides its object, spawns a fire explosion at
 * its position, and kills each character from AIUtils.GetAllWithHealth(21) whose id equals this
 * champion's summon id. The handler unsubscribes itself first, so it runs once, and Drop
 * unsubscribes too for champions that never die. OnDeath is virtual so derived champions can
 * extend it.
 */
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.description.character;
using Assets.game.description.skills;
using Assets.game.manager;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Assets.game.character.subCharacter.character.champion
{
    class ChampionSubCharacterView : RegularEnemySubCharacterView
    {
        public ChampionSubCharacterView(SubCharacter subCharacter) : base(subCharacter) {
            subCharacter.parent.onDeath += OnDeath;
        }

        protected virtual void OnDeath(SubCharacter self, string dType)
        {
            this.subCharacter.parent.onDeath -= OnDeath;

            mainObj.SetActive(false);

            GameObject instPrefab = GameObject.Instantiate(Resources.Load<GameObject>("prefab/ammo/explosion/AmmoFireExplosion"));
            // The position is still readable after SetActive(false), so the explosion appears
            // where the champion stood.
            instPrefab.transform.position = mainObj.transform.position;

            // With no summon id, nothing else is killed.
            if (!string.IsNullOrEmpty(self.characterData.summon)) {
                foreach (var ally in AIUtils.GetAllWithHealth(21)) {
                    if (ally.character.subCharacter.characterData.id == self.characterData.summon) {
                        ally.character.subCharacter.health.Kill();
                    }
                }
            }
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            this.subCharacter.parent.onDeath -= OnDeath;
            base.Drop();
        }
    }
}
