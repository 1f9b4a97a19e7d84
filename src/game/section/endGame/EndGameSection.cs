/*
 * Shows the ending comic, then the credits, then returns to the start screen. Init switches the
 * section, makes sure a game exists, starts looping music and launches EndGameCoroutine. The
 * coroutine chooses the ending from Player.prevGameDifficulty, which GamePlaySection sets on the
 * last level just before switching here. It plays that ending, waits half a second, and shows the
 * credits until they are dropped. Finally it switches to the Start section, and Drop releases the
 * music player made in Init.
 */
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.common.ui.comix;
using Assets.game.description;
using Assets.game.future;
using Assets.game.section._base;
using Assets.game.section.endGame.ui;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.section.endGame
{
    public class EndGameSection : SectionBase
    {
        AudioPlayer audioPlayer;

        public EndGameSection() : base()
        {

        }

        public override void Init()
        {
            SectionSwitcher.Switch(Section.EndGame);

            // Entering this section with no game loaded first creates a new game at difficulty 0,
            // as GamePlaySection also does.
            if (Player.character == null)
                Player.CreateNewGame(0);

            audioPlayer = new AudioPlayer("music");

            AudioSource src = audioPlayer.AddNewSimpleSource("0");
            src.loop = true;

            // If this clip is missing, Load returns null and the endings play in silence rather
            // than failing.
            AudioClip clip = Resources.Load<AudioClip>("audio/music/Shotgun_Time_(Stealth Moving)");
            if (clip != null)
            {
                audioPlayer.Play("0", clip);
            }

            FutureUtils.Coroutine(EndGameCoroutine).Run();
        }

        private IEnumerator<IFuture> EndGameCoroutine()
        {
            CompositeComix comix = new CompositeComix();

            // Each previous difficulty, 0 to 2, maps to its own prefab, Comics_fin_1 to
            // Comics_fin_3. Any other value adds no page.
            if (Player.prevGameDifficulty == 0)
            {
                List<ComixFrame> comics = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_end_1_text_0"),
                    new ComixFrame("_comics_2", "_comics_field_2", "_comics_text_2", "story_end_1_text_1"),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_end_1_text_2"),
                    new ComixFrame("_comics_4", "_comics_field_4", "_comics_text_4", "story_end_1_text_3")
                        .AddPhrase("_comics_field_5", "_comics_text_5", "story_end_1_text_4"),
                };

                Comix c = new Comix(comics, "prefab/comics/Comics_fin_1", Assets.game.common.CurrentCanvas.CanvasRect());

                comix.AddPage(c);
            }
            else if (Player.prevGameDifficulty == 1)
            {
                List<ComixFrame> comics = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_end_2_text_0"),
                    new ComixFrame("_comics_2", string.Empty, string.Empty, string.Empty),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_end_2_text_2")
                        .AddPhrase("_comics_field_4", "_comics_text_4", "story_end_2_text_1"),
                };

                Comix c = new Comix(comics, "prefab/comics/Comics_fin_2", Assets.game.common.CurrentCanvas.CanvasRect());

                comix.AddPage(c);
            }
            else if (Player.prevGameDifficulty == 2)
            {
                // The last frame of this ending passes empty strings for its field, text and key.
                List<ComixFrame> comics = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_end_3_text_0"),
                    new ComixFrame("_comics_2", "_comics_field_2", "_comics_text_2", "story_end_3_text_1"),
                    new ComixFrame("_comics_3", string.Empty, string.Empty, string.Empty)
                };

                Comix c = new Comix(comics, "prefab/comics/Comics_fin_3", Assets.game.common.CurrentCanvas.CanvasRect());

                comix.AddPage(c);
            }
            yield return comix.Start();
            // Half-second pause between the end of the comic and the credits.
            yield return FutureUtils.Wait(0.5f).Run();

            CreditsUI credits = new CreditsUI(Assets.game.common.CurrentCanvas.CanvasRect());
            credits.Create();
            // CreditsUI drops itself while any key is held, and this step waits on the future
            // built from it before leaving for the start screen.
            yield return new DroppableItemFuture(credits).Run();
            
            SectionSwitcher.Switch(Section.Start, true);
        }

        public override void Drop()
        {
            audioPlayer.Drop();
        }
    }
}
