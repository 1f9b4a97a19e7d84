/*
 * Chooses the view class for a sub character from its parent's layer, its data id and its follower
 * flag. On the Player layer, followers get an ally view (the mannequin view for "clown_manequin"),
 * and other characters get a hero-specific or generic playable view. On the Enemy layer, the id
 * picks a succubus, robot-champion, champion, mannequin or regular enemy view. Any other layer
 * yields null.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter._base;
using Assets.game.character.subCharacter.character;
using Assets.game.character.subCharacter.character.champion;
using Assets.game.data;

namespace Assets.game.factory {
    public class CharacterFactory {
        public static SubCharacterBaseView Build(SubCharacter character) {
            SubCharacterBaseView subCharacterView = null;
            switch(character.parent.layer) {
                case (int)LayerEnum.Player:
                    // Followers are sorted out before the id switch, so a follower keeps an ally
                    // view even if its id is one of the hero ids below.
                    if(character.characterData.follower) {
                        if(character.characterData.id == "clown_manequin") {
                            return new ClownMannequinSubCharacterView(character);
                        }
                        return new RegularAllySubCharacterView(character);
                    }
                    switch(character.characterData.id) {
                        case "clown":
                            return new ClownSubCharacterView(character);
                        case "robot":
                            return new RobotSubCharacterView(character);
                        case "knight":
                            return new KnightSubCharacterView(character);
                        case "samurai":
                            return new SamuraiSubCharacterView(character);
                        default:
                            return new PlayableSubCharacterView(character);
                    }
                case (int)LayerEnum.Enemy:
                    switch(character.characterData.id) {
                        case "sukub_true":
                        case "sukub_rokurokubi":
                            return new SuccubusSubCharacterView(character);
                        // Specific ids are tested before the prefix check, so "champion_robot"
                        // gets RobotChampionSubCharacterView even though it also starts with
                        // "champion_".
                        case "champion_robot":
                        case "organic":
                            return new RobotChampionSubCharacterView(character);
                        default:
                            if(character.characterData.id.StartsWith("champion_")) {
                                return new ChampionSubCharacterView(character);
                            }
                            // Enemy-layer followers whose id contains "_turel" reuse the mannequin
                            // view, for example a follower with id "x_turel". A non-follower with
                            // such an id falls through to the regular enemy view.
                            if(character.characterData.follower && character.characterData.id.Contains("_turel")) {
                                return new ClownMannequinSubCharacterView(character);
                            }
                            subCharacterView = new RegularEnemySubCharacterView(character);
                            break;
                    }
                    break;
            }

            // Only the regular enemy path stores into this variable, so it stays null for any
            // layer other than Player or Enemy.
            return subCharacterView;
        }
    }
}
