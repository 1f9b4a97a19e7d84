/*
 * Detonates spider companions. For each spider present when this is constructed, a 0.2-second
 * timer builds an acid radial explosion at the spider's position. The explosion is fired and
 * registered, and then the spider is killed.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.shooting.model;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;

namespace Assets.game.skills.spiderGirl {
    class ExplodeSpiderService : DroppableItemBase {
        public ExplodeSpiderService(SubCharacter ownerSubcharacter) {
            var spiders = new List<CharacterView>(CharacterManager.GetAllWithId("spider_companion"));
            foreach (var spider in spiders) {
                // Copied into a local so that each timer closure keeps its own spider.
                var spider1 = spider;
                Timer.Create(0.2f, () => {
                    var characterData = new CommonCharacterData(ownerSubcharacter);
                    // The explosion takes the owner's data but carries none of its passive or
                    // global passive effects.
                    characterData.globalPassiveEffects.Clear();
                    characterData.passiveEffects.Clear();
                    var explosion = ExplosionFactory.Build(spider1.GetPosition(), description.DataRepo.explosionCollection["radial_explosion_acid_spider"], characterData);
                    explosion.Explode();
                    DroppableObjectManager.Add(explosion);
                    spider1.character.subCharacter.health.Kill();
                }, this);
            }
        }
    }
}
