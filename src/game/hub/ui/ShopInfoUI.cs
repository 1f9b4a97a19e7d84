using Assets.game.common.locale;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.hub.ui {
    /// <summary>
    /// Info panel of the shop item in reach: name, description, the weapon's DPS or a price.
    /// </summary>
    public class ShopInfoUI : GUIBehaviour {
        public ShopItemBase item { get; private set; }

        public ShopInfoUI(string prefabPath, ShopItemBase item, RectTransform parent) : base(prefabPath, parent) {
            this.item = item;
        }

        public override void Create() {
            base.Create();
            CreateElementsMap("_");
        }

        public void SetNameText(string textId) {
            GetElementComponent<Text>("_Name").text = Locale.GetString(textId);
        }

        /// <summary>
        /// An empty id (special items) leaves the description blank.
        /// </summary>
        public void SetDescriptionText(string textId) {
            GetElementComponent<Text>("_Description").text = string.IsNullOrEmpty(textId) ? string.Empty : Locale.GetString(textId);
        }

        public void SetDPS(int dps) {
            GetElementComponent<Text>("_DPS").text = dps.ToString();
        }

        /// <summary>
        /// A sell price is what the player gets and is shown with a plus sign.
        /// </summary>
        public void SetPrice(int price, bool sell) {
            GetElementComponent<Text>("_Price").text = sell ? "+" + price : price.ToString();
        }
    }
}
