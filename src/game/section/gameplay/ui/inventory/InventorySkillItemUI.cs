/*
 * Inventory entry for a passive effect or an active skill. The constructor chooses the
 * PassiveSkillItem or ActiveSkillItem prefab. OnInitialize fills in the image and the localized
 * name, then attaches a localized tooltip to _Button. Button clicks are passed to onClick when it
 * is set, and Drop releases the tooltip and clears onClick.
 */
using System;
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.common.ui.tooltip;
using Assets.game.description.effect;
using Assets.game.description.skills;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.inventory {
    public class InventorySkillItemUI : GUIBehaviour {
        public Action<InventorySkillItemUI> onClick;
        private Button button;

        private readonly EffectData effectData;
        private readonly SkillData skillData;

        public InventorySkillItemUI(EffectData effectData, RectTransform parent) : base("prefab/ui/inventory/PassiveSkillItem", parent) {
            this.effectData = effectData;
        }

        public InventorySkillItemUI(SkillData skillData, RectTransform parent) : base("prefab/ui/inventory/ActiveSkillItem", parent) {
            this.skillData = skillData;
        }

        private void SetData(Sprite spr, string text) {
            GetElementComponent<Image>("_Image").sprite = spr;
            GetElementComponent<Text>("_Text").text = text;
        }

        protected override void OnInitialize() {
            CreateElementsMap("_");

            button = GetElementComponent<Button>("_Button");
            // onClick is read and null-checked at click time, so clicks before a listener is
            // assigned are ignored.
            button.onClick.AddListener(() => {
                if (onClick != null) {
                    onClick(this);
                }
            });

            // Each constructor sets only one of effectData and skillData, so only one of these two
            // branches runs.
            if (effectData != null) {
                SetData(SpriteAtlasCache.GetSprite(effectData.icon), Locale.GetString(effectData.textNameId));
                tooltipEffect = new Tooltip<EffectData>(effectData, CurrentCanvas.CanvasRect());
                tooltipEffect.Create();
                tooltipEffect.Attach(GetElement("_Button"));
                tooltipEffect.onPreShow += (self) => {
                    tooltipEffect.SetText(Locale.GetString(effectData.textNameId), Locale.GetString(effectData.textDescriptionId));
                };
            }

            if (skillData != null) {
                SetData(SpriteAtlasCache.GetSprite(skillData.icon), Locale.GetString(skillData.textNameId));
                tooltipSkill = new Tooltip<SkillData>(skillData, CurrentCanvas.CanvasRect());
                tooltipSkill.Create();
                tooltipSkill.Attach(GetElement("_Button"));
                tooltipSkill.onPreShow += (self) => {
                    tooltipSkill.SetText(Locale.GetString(skillData.textNameId), Locale.GetString(skillData.textDescriptionId));
                };
            }
        }

        /// <summary>
        /// The field for the kind that was not used stays null, hence the null checks in Drop.
        /// </summary>
        private Tooltip<EffectData> tooltipEffect;
        private Tooltip<SkillData> tooltipSkill;

        public override void Drop() {
            if (dropped) {
                return;
            }

            if (tooltipSkill != null) {
                tooltipSkill.Drop();
            }

            if (tooltipEffect != null) {
                tooltipEffect.Drop();
            }

            // The listener is released so the dropped entry holds no reference to its owner.
            onClick = null;

            base.Drop();
        }
    }
}
