/*
 * Shows the stoneskin state: apply freezes the character under the "immobility" lock, swaps the
 * body for a direction-specific stone sprite, hides weapon and hands, shows a draining charge bar
 * and raises FAT_STONE_SKIN_APPLY; cancel reverses these and raises FAT_STONE_SKIN_CANCEL. Update,
 * registered on apply, drives the bar from elapsed time.
 */
using Assets.game.character;
using Assets.game.common;
using Assets.game.common.ui.progressBar;
using Assets.game.effect;
using Assets.game.manager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.fat
{
    public class FatStoneskinEffectView : EffectViewBase
    {
        private readonly CharacterView view;
        private GameObjectProgressBar progressBar;
        private float elapsed;

        public FatStoneskinEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            view = CharacterManager.GetView(effect.target);
        }

        protected override void OnApply(EffectBase obj)
        {
            // The -1 lock taken here is released by the matching Control(true, "immobility", -1)
            // in OnCancel.
            view.controller.Control(false, "immobility", -1);
            view.subCharacterView.bodySpriteRenderer.enabled = false;
            var d = view.subCharacterView.customAnimator.direction;
            // The child named after the animator direction must exist, otherwise Find returns null
            // and this line throws.
            view.subCharacterView.bodyObj.transform.Find("StoneSkin" + d + "+0").gameObject.SetActive(true);
            view.subCharacterView.weaponRoot.SetActive(false);
            view.subCharacterView.hand0.SetActive(false);
            view.subCharacterView.hand1.SetActive(false);
        
            progressBar = new GameObjectProgressBar("prefab/ui/ChargePB", CurrentCanvas.CanvasRect(),
                characterView.subCharacterView.mainObj);
            progressBar.Create();
            
            LoopOn(Loops.UPDATE, Update);
            
            Play();

            GEvent.Call(GEventCaterories.FAT_STONE_SKIN_APPLY, characterView.character);
        }

        private void Update()
        {
            elapsed += Time.deltaTime;
            
            // The bar runs from 1 to 0 over tick time times tick count: with 4 s total, after 1 s
            // it sits at 0.75.
            progressBar.SetPosition(1 - elapsed/(this.effect.effectData.tickTime*effect.effectData.ticksCount));
        }

        protected override void OnTick(EffectBase obj)
        {
            
        }

        protected override void OnCancel(EffectBase obj)
        {
            view.controller.Control(true, "immobility", -1);
            view.subCharacterView.bodySpriteRenderer.enabled = true;
            // Only the direction 1 and 7 stone children are hidden, so OnApply's child is turned
            // off again when the direction was one of those.
            view.subCharacterView.bodyObj.transform.Find("StoneSkin1+0").gameObject.SetActive(false);
            view.subCharacterView.bodyObj.transform.Find("StoneSkin7+0").gameObject.SetActive(false);
            view.subCharacterView.weaponRoot.SetActive(true);
            view.subCharacterView.hand0.SetActive(true);
            view.subCharacterView.hand1.SetActive(true);
            
            progressBar.Drop();
            
            GEvent.Call(GEventCaterories.FAT_STONE_SKIN_CANCEL, characterView.character);
        }
    }
}
