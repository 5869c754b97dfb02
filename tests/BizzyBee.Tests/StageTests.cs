/*
 * Plays stage 1 through pad presses and by placing bees directly, checking the stage chooser, the
 * run clock, the best-time tables, pausing, a second player, petal and stigma touches, power-up
 * flowers and particle systems. Helpers turn petal transforms into screen points for the bee's
 * probe, read private fields by name and wait on the frame loop through Until. Step underlies the
 * sound checks: it snapshots the audio manager's _sounds queue, runs an action and, one frame
 * later, names each newly queued instance by matching its SoundEffect against the audio manager's
 * fields. BeforeStart deletes the saved best times and options, and OpenChooser sets ActiveStage
 * to 1 and empties the in-memory best times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XmlContentFlower;
using Xunit;

namespace BizzyBee.Tests
{
    public class StageTests : GameDriver
    {
        /// <summary>
        /// Same folder as SavedFiles uses, so both fixtures delete and read the same files.
        /// </summary>
        static readonly string SaveFolder = Path.Combine(DataHome, "BizzyBee");
        /// <summary>The bee's collision probe sits 5 pixels up and left of it.</summary>
        static readonly Vector2 Probe = new Vector2(5, 5);
        /// <summary>A point clear of every stage 1 flower.</summary>
        static readonly Vector2 Clear = new Vector2(640, 650);

        protected override void BeforeStart()
        {
            foreach (string file in new[] { "BestTimes/BestTimes", "Options/Options" })
                if (File.Exists(Path.Combine(SaveFolder, file)))
                    File.Delete(Path.Combine(SaveFolder, file));
        }

        /// <summary>
        /// Index 1 exists only after a second pad has joined.
        /// </summary>
        static Bee Bee(int index = 0) => App.BeePlayerList[index];

        /// <summary>
        /// The stage's own list, not a copy, so later reads see its current contents.
        /// </summary>
        static List<Flower> Flowers(StageScreen stage) => Field<List<Flower>>(stage, "_flowerList");

        static FlowerCurrentState[] States(StageScreen stage) => Flowers(stage).Select(f => f.State.GetState()).ToArray();

        /// <summary>A bee position whose probe lies on the petal's axis, 7/8 of the way out.</summary>
        static Vector2 PetalPoint(Petal petal)
        {
            // Maps a local point on the petal texture through PetalTransform to screen space, then
            // adds Probe so the probe lands on it; a 64 by 32 texture gives the local point (56,
            // 16).
            return Vector2.Transform(new Vector2(petal.PetalTexture.Width * 7 / 8f, petal.PetalTexture.Height / 2f), petal.PetalTransform) + Probe;
        }

        static Vector2 StigmaPoint(Flower flower) => flower.Position + Probe;

        static int ActiveParticles(ParticleSystem system) => Field<Particle[]>(system, "_particles").Count(p => p.Active);

        static string SoundName(SoundEffectInstance instance)
        {
            // The effect is found as the instance's first private field of type SoundEffect, and
            // First throws if there is none.
            object effect = typeof(SoundEffectInstance).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(f => f.FieldType == typeof(SoundEffect)).GetValue(instance);
            foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                object value = field.GetValue(App.GameAudioManager);
                // A field matches when it holds that effect itself or a list that contains it.
                if (value == effect || (value is List<SoundEffect> list && list.Contains((SoundEffect)effect)))
                    return field.Name;
            }
            // An effect not held by any of the audio manager's fields is reported as null.
            return null;
        }

        static string LastSound() => SoundName(Field<SoundEffectInstance>(App.GameAudioManager, "_effectInstance"));

        /// <summary>Runs act on the game thread, lets one frame pass and returns the sounds started.</summary>
        List<string> Step(Action act)
        {
            // Both variables are captured by the predicate and survive between its calls on
            // successive frames.
            HashSet<SoundEffectInstance> before = null;
            List<string> played = null;
            Until(() =>
            {
                var sounds = Field<Queue<SoundEffectInstance>>(App.GameAudioManager, "_sounds");
                if (before == null)
                {
                    // The first call takes the snapshot and runs act, then returns false so the
                    // diff waits a frame.
                    before = new HashSet<SoundEffectInstance>(sounds);
                    act();
                    return false;
                }
                // Only instances queued since the snapshot count, in queue order; an instance that
                // leaves the queue within that frame is not seen.
                played = sounds.Where(s => !before.Contains(s)).Select(SoundName).ToList();
                return true;
            });
            return played;
        }

        List<string> Touch(Vector2 at, int bee = 0) => Step(() => Bee(bee).Position = at);

        /// <summary>Touches every petal of the given flowers and returns the last touch's sounds.</summary>
        List<string> Harvest(IEnumerable<Flower> flowers, int bee = 0)
        {
            List<string> sounds = null;
            // The sequence is copied first, so it is enumerated only once.
            foreach (Flower flower in flowers.ToList())
                foreach (Petal petal in flower.PetalList)
                    sounds = Touch(PetalPoint(petal), bee);
            return sounds;
        }

        Vector2 Travel(int frames, int bee = 0)
        {
            var seen = new List<Vector2>();
            // seen holds frames + 1 positions, so the difference covers exactly frames frames; at
            // 6 pixels a frame, Travel(10) returns (60, 0).
            Until(() => { seen.Add(Bee(bee).Position); return seen.Count > frames; });
            return seen[frames] - seen[0];
        }

        void OpenChooser(int players)
        {
            On(() => { App.ActiveStage = 1; App.GameBestTimes = new BestTimes(); });
            AttachPad(PlayerIndex.One);
            Press(Buttons.Start);
            UntilTop<MenuScreen>();
            if (players == 2)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
            UntilTop<ChooseStageScreen>();
        }

        /// <summary>Puts the chooser's bee on a flower and selects it with A.</summary>
        StageScreen EnterStage(int flower)
        {
            ChooseStageScreen chooser = Top<ChooseStageScreen>();
            ChooseStageFlower target = On(() => Field<List<ChooseStageFlower>>(chooser, "_flowerList")[flower]);
            // Placing the bee on the first petal selects the flower, and A is pressed only once
            // the selection shows.
            On(() => Field<Bee>(chooser, "_beePlayer").Position = PetalPoint(target.PetalList[0]));
            Until(() => target.StageSelected);
            Press(Buttons.A);
            UntilTop<StageScreen>();
            return Top<StageScreen>();
        }

        static BestTimes SavedBestTimes()
        {
            // Throws if the game has not written the file, which asserts that a save happened.
            using (FileStream stream = File.OpenRead(Path.Combine(SaveFolder, "BestTimes", "BestTimes")))
                return (BestTimes)new XmlSerializer(typeof(BestTimes)).Deserialize(stream);
        }

        [Fact]
        public void ChooserShowsStageSetsAndOpensTheStageTheBeeTouches()
        {
            OpenChooser(1);
            // Leaves and re-enters, so the chooser checked below is a second instance.
            Press(Buttons.B);
            UntilTop<MenuScreen>();
            Press(Buttons.A);
            UntilTop<ChooseStageScreen>();
            ChooseStageScreen chooser = Top<ChooseStageScreen>();
            List<ChooseStageFlower> flowers = On(() => Field<List<ChooseStageFlower>>(chooser, "_flowerList"));
            // The chooser's flowers follow StageMap1 in order.
            Assert.Equal(On(() => Game.Content.Load<List<FlowerXml>>("Stages/StageMap1").Select(f => f.FlowerDesc)), flowers.Select(f => f.FlowerDesc));

            // The stick flies the bee.
            Vector2 start = On(() => Field<Bee>(chooser, "_beePlayer").Position);
            Stick(0, 0, -1);
            Frames(15);
            Stick(0, 0, 0);
            Vector2 moved = On(() => Field<Bee>(chooser, "_beePlayer").Position) - start;
            // A straight-down stick moves only Y, by more than 30 pixels in 15 frames.
            Assert.True(moved.Y > 30 && moved.X == 0, "bee moved " + moved);

            // Touching a flower lights its petals and speaks once.
            int voice = On(() => Field<int>(App.GameAudioManager, "_lastSoundFlowerVoice"));
            On(() => Field<Bee>(chooser, "_beePlayer").Position = PetalPoint(flowers[2].PetalList[0]));
            var voices = new List<int>();
            // Samples the voice index over eight frames after the touch.
            Until(() => { voices.Add(Field<int>(App.GameAudioManager, "_lastSoundFlowerVoice")); return voices.Count == 8; });
            // A single distinct value, one past the old voice with wrap at 10 (9 becomes 0), shows
            // the flower spoke once and not once per frame.
            Assert.Equal(new[] { (voice + 1) % 10 }, voices.Distinct());
            On(() =>
            {
                // Only the touched flower, index 2, is selected.
                Assert.Equal(new[] { false, false, true, false, false, false }, flowers.Select(f => f.StageSelected));
                Assert.All(flowers[2].PetalList, p => Assert.Equal(p.HitColor, p.DrawColor));
                Assert.All(flowers[1].PetalList, p => Assert.Equal(p.PetalColor, p.DrawColor));
            });

            // A trial stays on set 1.
            Press(Buttons.RightShoulder);
            // Without a purchase the right shoulder neither opens a new chooser nor changes
            // ActiveStage.
            Assert.Same(chooser, Top<ChooseStageScreen>());
            Assert.Equal(1, On(() => App.ActiveStage));

            // Reset in finally, so the purchased flag cannot leak into later tests.
            Guide.MarkPurchasedForTest(true);
            try
            {
                Press(Buttons.RightShoulder);
                Assert.Equal("_beeBuzzes", On(LastSound));
                Press(Buttons.LeftShoulder);
                // The left shoulder does not take ActiveStage below 1.
                Assert.Equal(1, On(() => App.ActiveStage));
                Press(Buttons.RightShoulder);
                UntilTop<ChooseStageScreen>();
                Assert.Equal(2, On(() => App.ActiveStage));
                ChooseStageScreen second = Top<ChooseStageScreen>();
                Assert.Equal(2, On(() => Field<int>(second, "_stageSet")));
                StageScreen stage = EnterStage(2);
                // In set 2, the third flower opens stage 9, whose flowers come from FlowersStage9.
                Assert.Equal(9, On(() => Field<int>(stage, "_stageNumber")));
                Assert.Equal(On(() => Game.Content.Load<List<FlowerXml>>("Stages/FlowersStage9").Count), On(() => Flowers(stage).Count));
                Assert.Equal("Textures/Background/Stage3_Background", On(() => Field<Texture2D>(stage, "_background").Name));
            }
            finally
            {
                Guide.MarkPurchasedForTest(false);
            }
        }

        [Fact]
        public void StageTimesTheRunAndSavesBestTimesOnContinueAndReplay()
        {
            OpenChooser(1);
            StageScreen stage = EnterStage(0);
            Assert.Equal("Textures/Background/Stage1_Background", On(() => Field<Texture2D>(stage, "_background").Name));
            Frames(10);
            // The clock stays at zero until the bee moves.
            Assert.Equal(TimeSpan.Zero, On(() => App.GameStageTimeManager.GetTime()));

            // Boost doubles the speed while the gauge has reserve.
            Stick(0, 1, 0);
            Trigger(1, 1);
            float reserve = On(() => Bee().BoostReserve);
            // With boost the bee covers 60 pixels in ten frames, twice the 30 it covers once the
            // reserve is emptied below.
            Assert.Equal(new Vector2(60, 0), Travel(10));
            Assert.True(On(() => Bee().BoostReserve) < reserve);
            On(() => Bee().BoostReserve = 0);
            Assert.Equal(new Vector2(30, 0), Travel(10));
            // Without reserve the boost stays at zero and does not go negative.
            Assert.Equal(0f, On(() => Bee().BoostReserve));
            Trigger(1, 0);
            Stick(0, 0, 0);
            Assert.True(On(() => App.GameStageTimeManager.GetTime()) > TimeSpan.Zero);
            Assert.True(On(() => Field<int>(Bee().BeeLine, "_existingParticles")) > 0);

            Harvest(On(() => Flowers(stage)));
            long first = On(() => App.GameStageTimeManager.GetTime().Ticks);
            Assert.True(On(() => Field<bool>(stage, "_stageComplete")));
            // The first run fills rank 0 of the one-player table for index 1, leaving the other
            // four ranks at 0.
            Assert.Equal(new long[] { first, 0, 0, 0, 0 }, On(() => App.GameBestTimes.BestTimeArrayOnePlayer[1]));

            Press(Buttons.Y);
            // Y replays on the same screen instance, with flowers and clock reset.
            Assert.Same(stage, Top<StageScreen>());
            Assert.False(On(() => Field<bool>(stage, "_stageComplete")));
            Assert.All(On(() => States(stage)), s => Assert.Equal(FlowerCurrentState.Ready, s));
            Assert.Equal(TimeSpan.Zero, On(() => App.GameStageTimeManager.GetTime()));
            // The file already holds the first time, so replaying saves the best times.
            Assert.Equal(new long[] { first, 0, 0, 0, 0 }, SavedBestTimes().BestTimeArrayOnePlayer[1]);

            Harvest(On(() => Flowers(stage)));
            long second = On(() => App.GameStageTimeManager.GetTime().Ticks);
            // The replay skips the boost checks and so finishes faster than the first run.
            Assert.True(second > 0 && second < first);
            Press(Buttons.A);
            UntilTop<ChooseStageScreen>();
            // A continues to the chooser and saves again; the table stays sorted, so the faster
            // second time comes first.
            Assert.Equal(new long[] { second, first, 0, 0, 0 }, SavedBestTimes().BestTimeArrayOnePlayer[1]);
        }

        [Fact]
        public void PauseMenuFreezesPlayAndResumesRestartsOrLeaves()
        {
            OpenChooser(1);
            StageScreen stage = EnterStage(0);
            Vector2 start = On(() => Bee().Position);
            Stick(0, 1, 0);
            Frames(5);

            Press(Buttons.Start);
            UntilTop<GatherPollenScreenMenu>();
            // The game and the audio manager pause together, and so does the media player below.
            Assert.True(On(() => Game.IsPaused && App.GameAudioManager.IsPaused));
            Assert.Equal(MediaState.Paused, On(() => MediaPlayer.State));
            TimeSpan held = On(() => App.GameStageTimeManager.GetTime());
            // The stick is still held, yet the bee does not move and the clock stays put while
            // paused.
            Assert.Equal(Vector2.Zero, Travel(10));
            Assert.Equal(held, On(() => App.GameStageTimeManager.GetTime()));

            Press(Buttons.B);
            UntilTop<StageScreen>();
            Assert.False(On(() => Game.IsPaused));
            Assert.Equal(MediaState.Playing, On(() => MediaPlayer.State));
            Assert.True(Travel(5).X > 0);
            Assert.True(On(() => App.GameStageTimeManager.GetTime()) > held);

            Press(Buttons.Start);
            UntilTop<GatherPollenScreenMenu>();
            // The menu's first entry also resumes, like B above.
            Press(Buttons.A);
            UntilTop<StageScreen>();
            Assert.True(Travel(5).X > 0);
            Stick(0, 0, 0);

            // One petal is touched so that restarting has a hit to clear.
            Touch(PetalPoint(On(() => Flowers(stage)[0].PetalList[0])));
            Press(Buttons.Start);
            UntilTop<GatherPollenScreenMenu>();
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            UntilTop<StageScreen>();
            On(() =>
            {
                // Restart puts the bee back where it entered, zeroes the clock and readies every
                // flower and petal.
                Assert.Equal(start, Bee().Position);
                Assert.Equal(TimeSpan.Zero, App.GameStageTimeManager.GetTime());
                Assert.All(States(stage), s => Assert.Equal(FlowerCurrentState.Ready, s));
                Assert.All(Flowers(stage).SelectMany(f => f.PetalList), p => Assert.False(p.PetalHit));
            });

            Stick(0, 1, 0);
            Frames(5);
            Press(Buttons.Start);
            UntilTop<GatherPollenScreenMenu>();
            Press(Buttons.DPadDown);
            Press(Buttons.DPadDown);
            // The third entry leaves for the chooser, and the clock stops at its last value rather
            // than resetting.
            Press(Buttons.A);
            UntilTop<ChooseStageScreen>();
            TimeSpan stopped = On(() => App.GameStageTimeManager.GetTime());
            Frames(10);
            Assert.Equal(stopped, On(() => App.GameStageTimeManager.GetTime()));
            Assert.True(stopped > TimeSpan.Zero);
        }

        [Fact]
        public void SecondPadJoinsWithItsOwnBeeAndTimesGoToTheTwoPlayerTable()
        {
            OpenChooser(2);
            Assert.Equal(2, On(() => App.BeePlayerCount));
            StageScreen stage = EnterStage(0);
            // One tick is smaller than any real run, so the new time must land at rank 1 of the
            // two-player table.
            On(() => App.GameBestTimes.BestTimeArrayTwoPlayer[1][0] = 1);
            AttachPad(PlayerIndex.Two);
            // Attaching the pad alone adds no bee; pad two's Start adds one without leaving the
            // stage.
            Assert.Equal(1, On(() => App.BeePlayerList.Count));
            Press(Buttons.Start, PlayerIndex.Two);
            Assert.Same(stage, Top<StageScreen>());

            On(() =>
            {
                Assert.Equal(2, App.BeePlayerList.Count);
                Bee one = Bee(0), two = Bee(1);
                Assert.Equal(PlayerIndex.Two, two.PlayerGamePadIndex);
                // The second bee starts 80 pixels right of the first, and its boost gauge sits 40
                // pixels lower.
                Assert.Equal(one.Position + new Vector2(80, 0), two.Position);
                Assert.Equal("Textures/Bee/BizzyBeePlayerTwo", two.SpriteTexture.Name);
                Assert.Equal(Field<Vector2>(one.BoostGauge, "_boostGaugeOrigin") + new Vector2(0, 40), Field<Vector2>(two.BoostGauge, "_boostGaugeOrigin"));
                Assert.NotEqual(Field<Color>(one.BoostGauge, "_combSingleColor"), Field<Color>(two.BoostGauge, "_combSingleColor"));
            });

            Stick(0, 0, -1, PlayerIndex.Two);
            Assert.True(Travel(5, 1).Y > 0);
            // Pad two steers only bee 1.
            Assert.Equal(Vector2.Zero, Travel(5, 0));
            Stick(0, 0, 0, PlayerIndex.Two);

            List<string> sounds = Harvest(On(() => Flowers(stage)), 1);
            Assert.Contains("_stageComplete", sounds);
            // Every petal records pad two as the one that touched it.
            Assert.All(On(() => Flowers(stage)).SelectMany(f => f.PetalList), p => Assert.Equal(PlayerIndex.Two, p.WhoTouched));
            long time = On(() => App.GameStageTimeManager.GetTime().Ticks);
            Assert.Equal(new long[] { 1, time, 0, 0, 0 }, On(() => App.GameBestTimes.BestTimeArrayTwoPlayer[1]));
            // A two-player run leaves the one-player table untouched.
            Assert.Equal(new long[5], On(() => App.GameBestTimes.BestTimeArrayOnePlayer[1]));
        }

        [Fact]
        public void StageClockLeavesOutPausedTimeAndHoldsItsFinalTime()
        {
            StageTimeManager clock = On(() => App.GameStageTimeManager);
            long step = On(() => Game.TargetElapsedTime.Ticks);
            var read = new List<long>();
            int frame = 0;
            // frame counts the predicate's calls, one per frame.
            Until(() =>
            {
                switch (frame++)
                {
                    case 0: clock.Restart(); clock.Start(); break;
                    // Ten frames after Start the clock reads nine steps, and the pause then
                    // begins.
                    case 10: read.Add(clock.GetTime().Ticks); Game.BeginPause(); break;
                    // Still nine steps after 30 paused frames, so paused time is left out.
                    case 40: read.Add(clock.GetTime().Ticks); Game.EndPause(); break;
                    // 30 running frames later the clock reads 9 + 30 = 39 steps; Final then fixes
                    // it at 40.
                    case 70: read.Add(clock.GetTime().Ticks); clock.Final(); break;
                    // The reads at frames 71 and 90 both give 40 steps, so the final time holds.
                    case 71: case 90: read.Add(clock.GetTime().Ticks); break;
                    // Restart sets the time to zero immediately, and returning true ends the loop.
                    case 91: clock.Restart(); read.Add(clock.GetTime().Ticks); return true;
                }
                return false;
            });
            Assert.Equal(new[] { 9 * step, 9 * step, 39 * step, 40 * step, 40 * step, 0 }, read);
        }

        [Fact]
        public void PetalTouchesMarkOnceAndCompletedFlowersPuffAndHarvest()
        {
            OpenChooser(1);
            StageScreen stage = EnterStage(0);
            List<Flower> flowers = On(() => Flowers(stage));
            Flower flower = flowers[0];

            Assert.Equal(new[] { "_petalHit" }, Touch(PetalPoint(flower.PetalList[0])));
            // The petal sound plays with a raised pitch.
            Assert.True(On(() => Field<SoundEffectInstance>(App.GameAudioManager, "_effectInstance").Pitch) > 0);
            On(() =>
            {
                Petal petal = flower.PetalList[0];
                Assert.True(petal.PetalHit);
                Assert.Equal(petal.HitColor, petal.DrawColor);
                Assert.Equal(PlayerIndex.One, petal.WhoTouched);
                Assert.Equal(1, flower.GetPetalHitCount());
            });
            Touch(Clear);
            // Leaving and touching the same petal again plays nothing and keeps the count at 1.
            Assert.Empty(Touch(PetalPoint(flower.PetalList[0])));
            Assert.Equal(1, On(() => flower.GetPetalHitCount()));

            List<string> sounds = Harvest(new[] { flower });
            Assert.Equal(new[] { "_petalHit", "_flowerComplete" }, sounds);
            // Stage 1 holds two flowers, and only the first is harvested.
            Assert.Equal(new[] { FlowerCurrentState.Harvest, FlowerCurrentState.Ready }, On(() => States(stage)));
            Assert.True(On(() => ActiveParticles(flower.PollenPuff)) > 0);
            // The smiley's scale starts at zero, grows, and its animation then ends with the face
            // over the flower's position.
            Assert.Equal(0f, On(() => Field<float>(flower.FlowerSmileyFace, "_scale")));
            Until(() => Field<float>(flower.FlowerSmileyFace, "_scale") > 0, 300);
            Until(() => !Field<bool>(flower.FlowerSmileyFace, "_drawAnimation"), 300);
            Assert.True(On(() => flower.FlowerSmileyFace.SmileyFaceRectangle.Contains(flower.Position)));

            // The last flower leaves its sound to the stage-complete one.
            sounds = Harvest(flowers.Skip(1));
            Assert.DoesNotContain("_flowerComplete", sounds);
            // The best times were emptied, so completing the stage plays the high-score version.
            Assert.Contains("_stageCompleteHighScore", sounds);

            // The explosion and smoke systems work once a caller adds them.
            var systems = new ParticleSystem[] { new ExplosionParticleSystem(Game, 2), new ExplosionSmokeParticleSystem(Game, 2) };
            Vector2 at = new Vector2(640, 360);
            On(() =>
            {
                foreach (ParticleSystem system in systems)
                {
                    Game.Components.Add(system);
                    system.AddParticles(at);
                }
                Assert.InRange(ActiveParticles(systems[0]), 20, 25);
                Assert.InRange(ActiveParticles(systems[1]), 10, 20);
            });
            Frames(3);
            // After three frames each system has an active particle that has moved away from where
            // it was emitted.
            Assert.All(systems, s => Assert.Contains(Field<Particle[]>(s, "_particles"), p => p.Active && p.Position != at));
            Until(() => systems.All(s => ActiveParticles(s) == 0), 300);
        }

        [Fact]
        public void StigmaTouchResetsTheFlowerWhichIsReadyAgainOnceTheBeeLeaves()
        {
            OpenChooser(1);
            StageScreen stage = EnterStage(0);
            List<Flower> flowers = On(() => Flowers(stage));
            Flower flower = flowers[0];

            Touch(PetalPoint(flower.PetalList[0]));
            // Touching the stigma after a petal puts the flower Inbetween, turns the stigma black
            // and clears its petal count.
            Assert.Equal(new[] { "_stigmaHit" }, Touch(StigmaPoint(flower)));
            On(() =>
            {
                Assert.Equal(FlowerCurrentState.Inbetween, flower.State.GetState());
                Assert.Equal(Color.Black, flower.FlowerStigma.StigmaColor);
                Assert.Equal(0, flower.GetPetalHitCount());
            });
            // Moving 3 pixels along the stigma plays nothing more.
            Assert.Empty(Touch(StigmaPoint(flower) + new Vector2(3, 0)));
            // A petal touched while the flower is Inbetween is not counted.
            Assert.Empty(Touch(PetalPoint(flower.PetalList[1])));
            On(() =>
            {
                Assert.Equal(FlowerCurrentState.Inbetween, flower.State.GetState());
                Assert.Equal(0, flower.GetPetalHitCount());
            });
            // Leaving the flower plays the reset sound, and it becomes Ready with its initial
            // stigma color.
            Assert.Equal(new[] { "_flowerReset" }, Touch(Clear));
            On(() =>
            {
                Assert.Equal(FlowerCurrentState.Ready, flower.State.GetState());
                Assert.Equal(flower.FlowerStigma.StigmaInitailColor, flower.FlowerStigma.StigmaColor);
            });

            // A flower waiting Inbetween leaves the next flower to the moving bee's own probe.
            Touch(StigmaPoint(flower));
            Rectangle tip = On(() => flowers[1].PetalList.Select(p => p.PetalRectangle).OrderBy(r => r.Top).First());
            // The point lies 2 pixels above the topmost petal's rectangle of the second flower,
            // and leaving the first flower there marks none of its petals.
            Assert.Equal(new[] { "_flowerReset" }, Touch(new Vector2(tip.Center.X, tip.Top - 2) + Probe));
            Assert.Equal(0, On(() => flowers[1].GetPetalHitCount()));

            // A harvested flower resets too, until every flower is harvested.
            Harvest(new[] { flower });
            // A harvested flower's stigma still resets it while other flowers remain.
            Assert.Equal(new[] { "_stigmaHit" }, Touch(StigmaPoint(flower)));
            Assert.Equal(new[] { "_flowerReset" }, Touch(Clear));
            Harvest(flowers);
            Assert.True(On(() => Field<bool>(stage, "_stageComplete")));
            // After the stage completes, the stigma plays nothing and the flower stays harvested.
            Assert.Empty(Touch(StigmaPoint(flower)));
            Assert.Equal(FlowerCurrentState.Harvest, On(() => flower.State.GetState()));
        }

        [Fact]
        public void PowerUpFlowersChangeTheBeeUntilTheEffectRunsOut()
        {
            OpenChooser(1);
            StageScreen stage = EnterStage(0);
            // The private handler is invoked by reflection, so each flower type can be applied to
            // the bee without flying to it.
            MethodInfo powerUp = typeof(StageScreen).GetMethod("HandleFlowerPowerUp", BindingFlags.NonPublic | BindingFlags.Instance);
            // A bare flower of the given type, with three petals at a fixed position, is enough
            // for the handler.
            Func<FlowerTypeName, Flower> flowerOf = type => new Flower(new FlowerXml { FlowerType = (int)type, PetalCount = 3, DrawPosition = new Vector2(100, 600) });
            // Used as a second power-up while another effect is active.
            Flower shrink = On(() => flowerOf(FlowerTypeName.Shrink));
            // type, effect, ticks, scale, speed
            var cases = new (FlowerTypeName, BeePowerUps, int, float, float)[]
            {
                (FlowerTypeName.Plain, BeePowerUps.None, 0, 0.25f, 3f),
                (FlowerTypeName.ThickPetal, BeePowerUps.None, 0, 0.25f, 3f),
                (FlowerTypeName.Pointy, BeePowerUps.None, 0, 0.25f, 3f),
                (FlowerTypeName.Shrink, BeePowerUps.Shrink, 300, 0.1f, 3f),
                (FlowerTypeName.Enlarge, BeePowerUps.Enlarge, 300, 0.5f, 3f),
                (FlowerTypeName.SlowDown, BeePowerUps.SlowDown, 300, 0.25f, 0.75f),
                (FlowerTypeName.SpeedUp, BeePowerUps.SpeedUp, 300, 0.25f, 9f),
                (FlowerTypeName.FillBoost, BeePowerUps.FillBoost, 300, 0.25f, 3f),
                (FlowerTypeName.Invisible, BeePowerUps.Invisible, 180, 0.25f, 3f),
            };
            foreach (var (type, effect, ticks, scale, speed) in cases)
            {
                Flower flower = On(() => flowerOf(type));
                // The reserve is set to 10 so that FillBoost's 100 shows up and every other type
                // is seen to leave it at 10.
                On(() => { Bee().Reset(); Bee().BoostReserve = 10; });
                int granted = -1;
                // The ticks are read inside the same step, before any frame can count them down.
                List<string> sounds = Step(() => { powerUp.Invoke(stage, new object[] { flower, Bee() }); granted = Bee().EffectTicksRemaining; });
                Assert.Equal(ticks, granted);
                On(() =>
                {
                    Bee bee = Bee();
                    Assert.Equal((int)effect, bee.EffectActive);
                    Assert.Equal((scale, speed), (bee.Scale, bee.SpeedFactor));
                    Assert.Equal(type == FlowerTypeName.Invisible, bee.SpriteInvisible);
                    Assert.Equal(type == FlowerTypeName.FillBoost ? 100f : 10f, bee.BoostReserve);
                    // Only types that grant an effect play the power-up sound.
                    Assert.Equal(effect == BeePowerUps.None ? new string[0] : new[] { "_powerUpHit" }, sounds);
                });
                if (effect == BeePowerUps.None)
                    continue;
                // While an effect runs, a second power-up plays nothing and leaves the effect
                // unchanged.
                Assert.Empty(Step(() => powerUp.Invoke(stage, new object[] { shrink, Bee() })));
                Assert.Equal((int)effect, On(() => Bee().EffectActive));
                // With one tick left, two frames let the effect end, returning the bee to scale
                // 0.25, speed 3 and visible.
                On(() => Bee().EffectTicksRemaining = 1);
                Frames(2);
                On(() =>
                {
                    Bee bee = Bee();
                    Assert.Equal((0, 0.25f, 3f, false), (bee.EffectActive, bee.Scale, bee.SpeedFactor, bee.SpriteInvisible));
                });
            }
        }
    }
}
