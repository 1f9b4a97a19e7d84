/*
 * Turns an explosion into a ring of projectiles. The constructor reads the shot count and ammo ids
 * from the explosion node. It also prepares character data with passive effects removed and the
 * ally layer replaced by 0. Explode fires, at each of ammo_amount evenly spaced angles, one
 * projectile of every listed ammo type starting initialRadius from the centre, then drops itself.
 */
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.description.shooting.ammo;
using Assets.game.description.shooting.explosion;
using Assets.game.factory;
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.explosion._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.shooting.explosion
{
    public class RadialExplosion : ExplosionBase
    {
        private readonly CommonCharacterData copyCommonCharacterData;

        public RadialExplosion(Vector2 position, ExplosionData explosionData, CommonCharacterData commonCharacterData,
            int finalDamage) : base(position, explosionData, commonCharacterData, finalDamage)
        {
            ammoAmount = explosionData.node.GetInt("ammo_amount");
            exploAmmos = new System.Collections.Generic.List<AmmoData>();
            foreach (string et in explosionData.node.GetStringArray("ammo"))
                exploAmmos.Add(DataRepo.ammoCollection[et]);

            // Projectiles are built from this data. With the ally layer replaced by 0, AmmoBase
            // keeps them on the generic BULLET layer. With the passive lists empty, no appearance
            // swap or ammo_hit effect applies to them.
            copyCommonCharacterData = new CommonCharacterData(commonCharacterData);

            if (copyCommonCharacterData.layer == Layers.ALLY_COLLIDER)
                copyCommonCharacterData.layer = 0;

            copyCommonCharacterData.globalPassiveEffects.Clear();
            copyCommonCharacterData.passiveEffects.Clear();
        }

        public int ammoAmount { get; private set; }
        public System.Collections.Generic.List<AmmoData> exploAmmos { get; private set; }


        public override void Explode()
        {
            // Integer division: 8 shots are 45 degrees apart, while 7 shots are 51 degrees apart
            // and leave a wider gap before 360. ammo_amount must be at least 1.
            int delta = 360 / ammoAmount;

            GEvent.Call("CAMERA_SHAKE", explosionData.shakePower);

            SoundPlay(AudioClipHelper.GetRandom(explosionData.soundExplosion));

            for (int i = 0; i < ammoAmount; i++)
            {
                float angle = delta * i;
                foreach (var ammoData in exploAmmos)
                {
                    var ammoBase = AmmoFactory.Build(ammoData, copyCommonCharacterData);
                    ammoBase.LightPhysics();


                    var q = Quaternion.Euler(0, 0, angle);
                    var v3 = q * Vector3.right.normalized;
                    var startPoint = position + v3.ToV2() * explosionData.initialRadius;
                    // Fire point and shot point are the same, so hideShotDistance is zero and each
                    // projectile becomes visible on its first update.
                    ammoBase.SetPoints(startPoint, startPoint,
                        startPoint * 2);

                    // The direction reaches the movement behaviour through the vector argument;
                    // the behaviour is assigned right after construction, before any update runs.
                    var args = new System.Collections.Generic.Dictionary<string, object>();
                    args.Add("vector", v3);
                    ammoBase.ammoBehaviour =
                        AmmoBehaviourFactory.Build(ammoBase, ammoData.moveBehaviourNode, args);
                }
            }

            Drop();
        }
    }
}
