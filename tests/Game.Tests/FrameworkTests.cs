/*
 * Checks the frame-driven framework: coroutine futures, game-time and real-time timers, loop
 * callbacks, GEvent listeners and the StateMachine. Each test first calls EngineHost.Reset, then
 * advances time only through EngineHost.RunFrames, with TestGame.Frames turning seconds into a
 * frame count. Tests that change Time.timeScale set it back to 1 at their end.
 */
using System;
using System.Collections.Generic;
using Assets.game;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class FrameworkTests {
        [Fact]
        public void CoroutineWaitsForNestedFuturesAndGameTime() {
            EngineHost.Reset();
            var log = new List<string>();

            IEnumerator<IFuture> Inner() {
                yield return FutureUtils.Wait(1f).Run();
                log.Add("inner");
            }

            IEnumerator<IFuture> Outer() {
                yield return FutureUtils.Coroutine(Inner).Run();
                log.Add("outer");
            }

            // Outer waits on Inner's future, and Inner waits one second of game time, so "inner"
            // must be logged before "outer".
            IFuture future = FutureUtils.Coroutine(Outer).Run();
            Time.timeScale = 0.5f;
            // At timeScale 0.5, 1.5 s of frames is 0.75 s of game time, short of the 1 s wait; the
            // next 1 s brings the total to 1.25 s.
            EngineHost.RunFrames(TestGame.Frames(1.5f));
            Assert.Empty(log);

            EngineHost.RunFrames(TestGame.Frames(1f));
            Assert.Equal(new[] { "inner", "outer" }, log);
            Assert.True(future.isDone);
            Time.timeScale = 1f;
        }

        [Fact]
        public void TimerFiresOnceInGameOrRealTimeAndNotAfterOwnerDrop() {
            EngineHost.Reset();
            int game = 0, real = 0, owned = 0;
            var owner = new DroppableItemBase();
            Timer.Create(1f, () => game++, null, true);
            Timer.CreateRealtime(1f, () => real++, null, true);
            // This timer has an owner, dropped before any frame runs.
            Timer.Create(1f, () => owned++, owner, true);
            owner.Drop();

            Time.timeScale = 0.5f;
            // 1.2 s of frames is 0.6 s of game time: only the real-time timer has fired.
            EngineHost.RunFrames(TestGame.Frames(1.2f));
            Assert.Equal((0, 1), (game, real));

            // Another 3 s makes 2.1 s of game time; the game timer has fired exactly once, and the
            // owned timer never.
            EngineHost.RunFrames(TestGame.Frames(3f));
            Assert.Equal((1, 1, 0), (game, real, owned));
            Time.timeScale = 1f;
        }

        [Fact]
        public void LoopCallbackRunsEachFrameUntilPausedOrDropped() {
            EngineHost.Reset();
            int count = 0;
            var transit = new LoopTransit();
            transit.LoopOn(Loops.UPDATE, () => count++);

            // One call per frame; the two paused frames add nothing, so 3 + 1 = 4, and after Drop
            // the count stays put.
            EngineHost.RunFrames(3);
            Assert.Equal(3, count);

            transit.Pause();
            EngineHost.RunFrames(2);
            transit.Play();
            EngineHost.RunFrames(1);
            Assert.Equal(4, count);

            transit.Drop();
            EngineHost.RunFrames(2);
            Assert.Equal(4, count);
        }

        [Fact]
        public void GEventDeliversToAttachedListenersUntilDetached() {
            EngineHost.Reset();
            string category = GEvent.GetUniqueCategory();
            var got = new List<object>();
            Action<object> listener = o => got.Add(o);
            var owner = new DroppableItemBase();
            GEvent.Attach(category, listener);
            GEvent.Attach(category, o => got.Add("owned"), owner);

            // The first call reaches both listeners; the second comes after one is detached and
            // the other's owner dropped, so it reaches neither.
            GEvent.Call(category, 1);
            GEvent.Detach(category, listener);
            owner.Drop();
            GEvent.Call(category, 2);

            Assert.Equal(new object[] { 1, "owned" }, got);
        }

        [Fact]
        public void StateMachineRunsLeaveThenEnterAfterTheLeaveFutureAndStaysInTheStateSetAgain() {
            EngineHost.Reset();
            var log = new List<string>();
            var machine = new StateMachine<string>("menu");
            machine.Add("menu", o => log.Add("enter menu"), () => {
                log.Add("leave menu");
                return FutureUtils.Wait(0.5f).Run();
            });
            machine.Add("level", o => log.Add("enter level " + o), null);

            // Setting the current state again does not leave it.
            machine.SetState("menu");
            Assert.Equal(new[] { "enter menu" }, log);
            log.Clear();

            // The leave callback runs at once, and entering level waits for the future it returns,
            // 0.5 s, so after 0.6 s the enter runs with the argument 3.
            machine.SetState("level", 3);
            Assert.Equal(new[] { "leave menu" }, log);

            EngineHost.RunFrames(TestGame.Frames(0.6f));
            Assert.Equal(new[] { "leave menu", "enter level 3" }, log);
            Assert.True(machine.Check("level"));
        }
    }
}
