/*
 * Holds seven permission flags for one cause of lost control, where true means that control stays
 * usable while the cause is active.
 */
namespace Assets.game.character.controller.looseControl
{
    public struct LooseControlStruct
    {
        public bool moveControl;
        public bool aimControl;
        public bool shotControl;
        public bool skillControl;
        public bool weaponControl;
        public bool maskControl;
        public bool useControl;
        /// <summary>
        /// Parameter order is move, aim, shot, skill, weapon, mask, use; the cause table in
        /// LooseControlHelper passes its values in this order.
        /// </summary>
        public LooseControlStruct(bool moveControl, bool aimControl, bool shotControl,
            bool skillControl, bool weaponControl, bool maskControl, bool useControl)
        {
            this.useControl = useControl;
            this.moveControl = moveControl;
            this.aimControl = aimControl;
            this.shotControl = shotControl;
            this.skillControl = skillControl;
            this.weaponControl = weaponControl;
            this.maskControl = maskControl;
        }
    }
}
