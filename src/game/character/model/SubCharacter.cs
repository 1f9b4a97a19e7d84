/*
 * Pairs a character's data with the skills built from it at construction, its Health, and the
 * Character it belongs to. Health is created only in SetParent, because its cap depends on the
 * parent's hit die, so health stays null until then. Serialize stores the id and current health,
 * so it needs SetParent to have run.
 */
using System.Collections.Generic;
using Assets.game.description.character;
using Assets.game.factory;

namespace Assets.game.character.model
{

    public class SubCharacter : ISerialize
    {
        public CharacterData characterData { get; private set; }
        public bool initial { get; private set; }
        public Health health { get; private set; }
        public Skills skills { get; private set; }
        public Character parent { get; private set; }
        public bool useForResurrection { get; set; }

        public SubCharacter(CharacterData characterData, bool initial = false)
        {
            this.initial = initial;
            this.characterData = characterData;

            skills = new Skills();
            foreach (var skillDat in characterData.skills)
            {
                skills.collection.Add(SkillFactory.Build(this, skillDat));
            }
        }

        public void SetParent(Character character)
        {
            this.parent = character;

            // Health is built once, so a later SetParent keeps the current value while the cap is
            // then read from the new parent.
            if (health == null)
            {
                health = new Health(this, characterData.hitDicesCount);
            }
        }

        /// <summary>
        /// Scans every item and returns the price of the first whose characterId matches this
        /// character, or 0 when none does.
        /// </summary>
        public int GetPrice()
        {
            foreach (KeyValuePair<string, description.items.ItemData> itemPair in description.DataRepo.itemCollection)
            {
                description.items.ItemData itemData = itemPair.Value;

                if (itemData.characterId == characterData.id) {
                    return itemData.price;
                }
            }

            return 0;
        }

        public object Serialize()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            result.Add("id", this.characterData.id);
            result.Add("health", this.health.Serialize());

            return result;
        }
    }
}
