/*
 * Shows one hub weapon as a shop item. It instantiates the weapon's prefab, keeps its
 * SpriteRenderer, puts the selection mark under the child "Image" and draws it on the high-object
 * sprite layer. The price comes from the item table rather than from the weapon data.
 */
using Assets.game.common;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.description.shooting.weapon;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.hub
{
    ///ghub weapon view.
    public class HubWeaponView : ShopItemBase
    {
        ///gconstructor.
        public HubWeaponView(WeaponData weaponData)
        {
            type = "weapon";
            this.weaponData = weaponData;
            nameTextId = weaponData.textNameId;
            descriptionTextId = weaponData.textDescriptionId;

            // obj must be set before AddSelectMark, which parents the mark to
            // obj.transform.Find("Image").
            obj = Object.Instantiate(ResCache.objects.Load(weaponData.prefab));
            renderer = obj.GetComponent<SpriteRenderer>();
            AddSelectMark("Image");

            SpriteUtil.SetLayerAndOrder(obj, SpriteUtil.LAYER_HIGH_OBJECT, 150, true);
        }

        ///gweapon data.
        public WeaponData weaponData { get; private set; }

        ///grenderer.
        public SpriteRenderer renderer { get; private set; }

        ///this method must be called to release all resources held by this instance.
        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            Object.Destroy(obj);

            base.Drop();
        }

        /// <summary>
        /// Returns the price of the first item entry whose weaponId matches and whose hub flag is
        /// set. It returns 0 when no entry matches.
        /// </summary>
        public override int GetPrice()
        {
            foreach (var keyValuePair in DataRepo.itemCollection)
            {
                if (keyValuePair.Value.weaponId == weaponData.id && keyValuePair.Value.hub)
                {
                    return keyValuePair.Value.price;
                }
            }

            return 0;
        }
    }
}
