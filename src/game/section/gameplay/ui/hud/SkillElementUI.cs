/*
 * HUD widget for one skill. It loads the "Skill" prefab, listens to the skill's events to play
 * activation, loop-cancel and refusal sounds, and on every UPDATE loop tick redraws its locked or
 * active look from the skill's CanUse, its cooldown and the owner's mana. The constructor wires
 * the events and audio sources. OnInitialize then maps the prefab elements, places the icon along
 * the parent bar in proportion to cost over the mana limit, starts the update loop and follows
 * joystick toggles. Drop unsubscribes from all four skill events and drops the audio player, while
 * OnUninitialize drops the tooltip.
 */
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.common.ui.tooltip;
using Assets.game.description.skills;
using Assets.game.skills;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.hud {
    public class SkillElementUI : GUIBehaviour {
        private readonly SkillBase skillBase;

        //element
        private Text cooldownText;
        private Image skillActiveImage;

        /// <summary>
        /// True while the locked visuals are shown. BlockSkill and ActivateSkill check it so they
        /// only switch elements, and ActivateSkill only punches the scale, when the state really
        /// changes. It starts false, so the first BlockSkill call in OnInitialize does apply the
        /// locked look.
        /// </summary>
        private bool block;
        private AudioPlayer audioPlayer;

        private Tooltip<SkillData> tooltip;

        /// <summary>
        /// Set by OnUse and cleared on the first update tick where the cooldown is back to zero, so
        /// the rollback sound plays once per use.
        /// </summary>
        private bool wasUse;

        private AudioSource audioSource;
        private IFuture playFuture;
        /// <summary>
        /// Picks the joystick hint: 1 shows the RB marker, any other value shows LB.
        /// </summary>
        private int num = 0;

        public SkillElementUI(int num, SkillBase skillBase, RectTransform parent) : base("prefab/ui/hud/Skill", parent) {
            this.num = num;
            this.skillBase = skillBase;

            skillBase.onCooldown += OnCooldownUse;
            // An attempt without enough mana shares the cooldown handler, so both cases play a
            // random cooldownSound on the "cooldown" source.
            skillBase.onNotEnoughMana += OnCooldownUse;

            skillBase.onUseUp += OnUseKeyUp;
            skillBase.onUse += OnUse;

            this.audioPlayer = new AudioPlayer("skill", null);
            // Source "0" carries the activation and rollback sounds. For loop-sound skills it
            // keeps looping until OnUseKeyUp cancels the playback.
            audioSource = audioPlayer.AddNewSimpleSource("0");
            if (skillBase.useLoopSound) {
                audioSource.loop = true;
            }
            audioPlayer.AddNewSimpleSource("cooldown");
        }

        private void OnUse(SkillBase obj) {
            // The future is kept so that releasing the key can cancel a looping activation sound.
            playFuture = audioPlayer.Play("0", skillBase.skillData.activateSound.GetRandom(), true);
            wasUse = true;
        }

        private void OnUseKeyUp(SkillBase obj) {
            // Only loop sounds are cancelled on release; a one-shot activation sound plays to its
            // end.
            if (playFuture != null && skillBase.useLoopSound) {
                playFuture.Cancel();
            }
        }

        private void OnCooldownUse(SkillBase skill) {
            audioPlayer.Play("cooldown", skill.skillData.cooldownSound.GetRandom(), true);
        }

        protected override void OnInitialize() {
            CreateElementsMap("_");

            cooldownText = GetElementComponent<Text>("_TextCooldown");
            skillActiveImage = GetElementComponent<Image>("_SkillActive");
            var skillLocked = GetElementComponent<Image>("_SkillLocked");

            var skillSprite = SpriteAtlasCache.GetSprite(skillBase.skillData.icon);

            skillActiveImage.sprite = skillSprite;
            skillLocked.sprite = skillSprite;

            LoopOn(Loops.UPDATE, OnUpdate);
            Play();

            tooltip = new Tooltip<SkillData>(skillBase.skillData, CurrentCanvas.CanvasRect());
            tooltip.Create();
            tooltip.Attach(gameObject);
            tooltip.onPreShow += (self) => {
                tooltip.SetText(Locale.GetString(skillBase.skillData.textNameId), Locale.GetString(skillBase.skillData.textDescriptionId));
            };

            var parentRect = RectTransformUtility.PixelAdjustRect(parent, CurrentCanvas.CanvasObj());
            var maxMana = skillBase.character.characterData.manaLimit;
            var skillMana = skillBase.skillData.cost;
            // x = width * cost / manaLimit - width / 2. A cost of 0 gives -width/2 and a cost
            // equal to manaLimit gives +width/2. For example, width 200, cost 25 and limit 100
            // give 50 - 100 = -50.
            rectTransform.anchoredPosition = new Vector2((parentRect.width * skillMana / maxMana) - (parentRect.width / 2), 0);

            // Starts locked; the first OnUpdate decides whether it unlocks.
            BlockSkill();

            EnableJoystick(Assets.game.manager.inputManager.InputManager.useJoystick);
            // Keeps the hints in step whenever the joystick setting changes after start.
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
        }

        private void EnableJoystick(object obj) {
            var useJoystick = (bool) obj;
            GetElement("_JoystickLB").SetActive(false);
            GetElement("_JoystickRB").SetActive(false);
            if (useJoystick) {
                if (num == 1) {
                    GetElement("_JoystickRB").SetActive(true);
                } else {
                    GetElement("_JoystickLB").SetActive(true);
                }
            }
        }

        private bool ManaCheck() {
            // Mana is read from the character's parent, while the bar position uses
            // characterData.manaLimit.
            return skillBase.skillData.cost <= skillBase.character.parent.mana;
        }

        private void BlockSkill() {
            if (block) {
                return;
            }
            block = true;
            GetElement("_SkillLocked").SetActive(true);
            GetElement("_SkillActive").SetActive(false);
            GetElement("_SkillBorderBlack").SetActive(true);
            GetElement("_SkillBorderWhite").SetActive(false);
        }

        private void ActivateSkill() {
            if (!block) {
                return;
            }

            block = false;
            GetElement("_SkillLocked").SetActive(false);
            GetElement("_SkillActive").SetActive(true);
            GetElement("_SkillBorderBlack").SetActive(false);
            GetElement("_SkillBorderWhite").SetActive(true);

            iTween.PunchScale(gameObject, Vector3.one * 1.1f, 1);
        }

        private void OnUpdate() {
            var cooldown = skillBase.cooldown;

            // When the skill can't be used at all, the countdown is hidden and the icon stays
            // locked whatever the cooldown is.
            if (!skillBase.CanUse()) {
                cooldownText.gameObject.SetActive(false);
                BlockSkill();
                return;
            }

            if (cooldown > 0) {
                cooldownText.gameObject.SetActive(true);
                BlockSkill();

                cooldownText.text = cooldown.ToString("F1");
                // The fill grows as the cooldown drains. A cooldown of 3 out of a cooldownTime of
                // 4 gives 1 - 0.75 = 0.25 filled.
                skillActiveImage.fillAmount = 1 - cooldown / skillBase.skillData.cooldownTime;
            } else {
                if (wasUse) {
                    wasUse = false;
                    audioPlayer.Play("0", skillBase.skillData.rollbackSound.GetRandom(), true);
                }

                cooldownText.gameObject.SetActive(false);
                skillActiveImage.fillAmount = 1;

                // Once the cooldown is over, the icon unlocks only if the current mana covers the
                // cost.
                if (ManaCheck()) {
                    ActivateSkill();
                } else {
                    BlockSkill();
                }
            }
        }

        protected override void OnUninitialize() {
            // The tooltip is released here rather than in Drop.
            tooltip.Drop();
            base.OnUninitialize();
        }

        public override void Drop() {
            // The guard keeps a repeated Drop from unsubscribing or dropping the audio player
            // twice.
            if (dropped) {
                return;
            }
            skillBase.onCooldown -= OnCooldownUse;
            skillBase.onNotEnoughMana -= OnCooldownUse;

            skillBase.onUseUp -= OnUseKeyUp;
            skillBase.onUse -= OnUse;

            audioPlayer.Drop();

            base.Drop();
        }
    }
}
