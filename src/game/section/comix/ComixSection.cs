/*
 * Plays the story comic that comes before gameplay, with looping music behind it. Init switches
 * the section, starts the music and launches ComixCoroutine as a future-driven coroutine. The
 * coroutine picks the pages from Player.gameDifficulty and waits for the composite comic to
 * finish. It then switches to the GamePlay section. The audio player created in Init is the only
 * state shared with Drop, so Drop relies on Init having run first.
 */
using Assets.game.common.audio;
using Assets.game.common.ui.comix;
using Assets.game.section._base;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.section.comix
{
    public class ComixSection : SectionBase
    {
        /// <summary>
        /// Created in Init and released in Drop, so it is null until Init has run.
        /// </summary>
        AudioPlayer audioPlayer;

        public ComixSection() : base()
        {
        }

        public override void Init()
        {
            SectionSwitcher.Switch(Section.Comix);

            audioPlayer = new AudioPlayer("music");

            // "0" is also the key the Play call below uses, so the two strings must stay equal.
            AudioSource src = audioPlayer.AddNewSimpleSource("0");
            src.loop = true;

            AudioClip clip = Resources.Load<AudioClip>("audio/music/Slow_Shuffle_(Stealth Moving)");
            // If the clip is missing from Resources, Load returns null and the comic plays without
            // music instead of failing.
            if (clip != null)
            {
                audioPlayer.Play("0", clip);
            }

            // Init returns at once, and the comic and the later switch to GamePlay both run inside
            // the coroutine.
            FutureUtils.Coroutine(ComixCoroutine).Run();
            
        }

        private IEnumerator<IFuture> ComixCoroutine()
        {
            CompositeComix comix = new CompositeComix();

            // Difficulty 0 gets two pages of four frames each, using story_text_0 to story_text_7
            // in order. Any difficulty other than 0, 1 or 2 adds no page at all.
            if (Player.gameDifficulty == 0)
            {
                List<ComixFrame> epilog = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_text_0"),
                    new ComixFrame("_comics_2", "_comics_field_2", "_comics_text_2", "story_text_1"),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_text_2"),
                    new ComixFrame("_comics_4", "_comics_field_4", "_comics_text_4", "story_text_3"),
                };
                List<ComixFrame> ending = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_text_4"),
                    new ComixFrame("_comics_2", "_comics_field_2", "_comics_text_2", "story_text_5"),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_text_6"),
                    new ComixFrame("_comics_4", "_comics_field_4", "_comics_text_4", "story_text_7"),
                };

                Comix e = new Comix(epilog, "prefab/comics/Comics_start_1", Assets.game.common.CurrentCanvas.CanvasRect());
                Comix c = new Comix(ending, "prefab/comics/Comics_start_2", Assets.game.common.CurrentCanvas.CanvasRect());

                comix.AddPage(e);
                comix.AddPage(c);
            }
            else if (Player.gameDifficulty == 1)
            {
                // These frames and the Comics_fin_1 prefab match what EndGameSection shows when
                // the previous difficulty was 0. Here the fourth frame carries a second phrase.
                List<ComixFrame> epilog = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_end_1_text_0"),
                    new ComixFrame("_comics_2", "_comics_field_2", "_comics_text_2", "story_end_1_text_1"),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_end_1_text_2"),
                    new ComixFrame("_comics_4", "_comics_field_4", "_comics_text_4", "story_end_1_text_3").AddPhrase("_comics_field_5", "_comics_text_5", "story_end_1_text_4"),
                };

                Comix e = new Comix(epilog, "prefab/comics/Comics_fin_1", Assets.game.common.CurrentCanvas.CanvasRect());
     
                comix.AddPage(e);
            }
            else if (Player.gameDifficulty == 2)
            {
                // The second frame passes empty strings for its field, text and key, and the third
                // frame carries an extra phrase. EndGameSection uses the same set when the
                // previous difficulty was 1.
                List<ComixFrame> epilog = new List<ComixFrame>() { 
                    new ComixFrame("_comics_1", "_comics_field_1", "_comics_text_1", "story_end_2_text_0"),
                    new ComixFrame("_comics_2", string.Empty, string.Empty, string.Empty),
                    new ComixFrame("_comics_3", "_comics_field_3", "_comics_text_3", "story_end_2_text_2")
                        .AddPhrase("_comics_field_4", "_comics_text_4", "story_end_2_text_1"),
                };

                Comix e = new Comix(epilog, "prefab/comics/Comics_fin_2", Assets.game.common.CurrentCanvas.CanvasRect());

                comix.AddPage(e);
            }
            // The coroutine resumes only after the whole composite comic, with all its pages, has
            // finished.
            yield return comix.Start();


            // Gameplay then starts with the difficulty that chose these pages.
            SectionSwitcher.Switch(Section.GamePlay, true);
        }

        public override void Drop()
        {
            audioPlayer.Drop();
        }
    }
}
