/*
 * Drives the game with pad presses to check two things: options chosen on the options screen take
 * effect and are written as XML, and the start copes with saved options and best times that are
 * present, missing, unreadable or under a data folder that cannot be created. SavedFiles writes,
 * reads and removes those XML files at fixed paths under GameDriver.DataHome, so a fixture can lay
 * them out before the game starts and inspect them afterwards. Every fixture clears both files in
 * BeforeStart. Any code that points XDG_DATA_HOME elsewhere restores it to DataHome in a finally
 * block, because the variable is process-wide and would otherwise leak into later tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BizzyBee.Tests
{
    /// <summary>Saved files as the storage stand-in keeps them under GameDriver.DataHome.</summary>
    static class SavedFiles
    {
        /// <summary>
        /// The folder and the file share a name, so the options end up at
        /// DataHome/BizzyBee/Options/Options; the best times follow the same pattern on the next
        /// line.
        /// </summary>
        public static readonly string Options = Path.Combine(GameDriver.DataHome, "BizzyBee", "Options", "Options");
        public static readonly string BestTimes = Path.Combine(GameDriver.DataHome, "BizzyBee", "BestTimes", "BestTimes");

        /// <summary>
        /// Creates the parent folder first because File.Create fails when it is missing; an
        /// existing file is truncated and overwritten with the XmlSerializer form of T, the same
        /// form Read expects.
        /// </summary>
        public static void Write<T>(string path, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        /// <summary>
        /// Throws if the file is absent or its XML does not match T, so every call also asserts
        /// that the file exists and parses.
        /// </summary>
        public static T Read<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        /// <summary>
        /// Removes only the two files and keeps their folders, which puts each fixture in the
        /// no-saved-data case without needing the folders to exist.
        /// </summary>
        public static void Delete()
        {
            foreach (string path in new[] { Options, BestTimes })
                if (File.Exists(path))
                    File.Delete(path);
        }

        /// <summary>A data folder the stand-in cannot make: it lies under a regular file.</summary>
        public static string UnusableDataHome()
        {
            // A regular file at this path makes any folder creation beneath it fail, and that is
            // what makes the returned path unusable.
            string blocker = Path.Combine(GameDriver.DataHome, "not-a-folder");
            // File.WriteAllText does not create folders, so DataHome must exist before the blocker
            // is written.
            Directory.CreateDirectory(GameDriver.DataHome);
            File.WriteAllText(blocker, "");
            return Path.Combine(blocker, "data");
        }

        /// <summary>
        /// The start fixtures use this both for the in-memory table and for the saved file, and
        /// then tell the two apart by the stage 1 time that is shown.
        /// </summary>
        public static BestTimes WithStageOneTime(TimeSpan time)
        {
            var times = new BestTimes();
            times.RecordTime(1, 1, time);
            return times;
        }
    }

    public class OptionsTests : GameDriver
    {
        /// <summary>
        /// Runs before the game starts, so the game loads default options rather than whatever an
        /// earlier test saved.
        /// </summary>
        protected override void BeforeStart()
        {
            SavedFiles.Delete();
        }

        /// <summary>
        /// Start opens the main menu, and two downs followed by A select its third entry.
        /// </summary>
        void StartToOptions()
        {
            AttachPad(PlayerIndex.One);
            Press(Buttons.Start);
            UntilTop<MenuScreen>();
            Press(Buttons.DPadDown);
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            UntilTop<OptionsScreen>();
        }

        [Fact]
        public void OptionsChosenOnTheScreenTakeEffectAndAreSaved()
        {
            StartToOptions();
            Assert.True(On(() => MediaPlayer.Queue.ActiveSong == Game.Content.Load<Song>("Audio/Songs/OptionsScreen") && MediaPlayer.State == MediaState.Playing));
            // The expected values are derived from this snapshot rather than from fixed numbers,
            // so the check holds whatever defaults loaded.
            OptionsState before = On(() => Game.Options);

            Press(Buttons.DPadRight);                                  // player one: Southpaw
            Press(Buttons.DPadDown);
            Press(Buttons.DPadDown);
            Press(Buttons.DPadLeft);                                   // FX one step down
            Press(Buttons.DPadDown);
            Press(Buttons.DPadLeft);
            Press(Buttons.DPadLeft);                                   // music two steps down
            Press(Buttons.DPadDown);
            Press(Buttons.DPadUp);
            Press(Buttons.DPadDown);
            Press(Buttons.DPadRight);                                  // vibration toggled
            // The music row has already moved two steps, yet Game.Options still holds the old
            // level, so choices reach Game.Options only when Exit is pressed below.
            Assert.Equal(before._musicLevel, On(() => Game.Options._musicLevel));
            Press(Buttons.DPadDown);
            Press(Buttons.A);                                          // Exit
            UntilTop<MenuScreen>();

            // Rounding to one decimal removes float drift from the 0.1 steps. With the defaults
            // 0.7 and 0.6, FX one step down gives 0.6 and music two steps down gives 0.4 instead
            // of something like 0.39999998.
            var expected = new OptionsState
            {
                _playerOneInputMode = InputMode.Southpaw,
                _playerTwoInputMode = InputMode.Normal,
                _fXLevel = (float)Math.Round(before._fXLevel - 0.1f, 1),
                _musicLevel = (float)Math.Round(before._musicLevel - 0.2f, 1),
                _useVibration = !before._useVibration,
            };
            Assert.Equal(expected, On(() => Game.Options));
            // The player's volume is compared to three decimal places, not exactly.
            Assert.Equal(expected._musicLevel, On(() => MediaPlayer.Volume), 3);
            Assert.Equal(InputMode.Southpaw, On(() => Game.MainPlayer.Options));
            // The saved file must hold the same values as the in-memory options, which shows that
            // leaving the screen also writes them.
            Assert.Equal(expected, SavedFiles.Read<OptionsState>(SavedFiles.Options));

            // A Southpaw bee steers with the right stick and boosts with the left trigger.
            Press(Buttons.DPadUp);
            // Two ups from the options entry reach the first menu entry, which opens the stage
            // chooser.
            Press(Buttons.DPadUp);
            Press(Buttons.A);
            UntilTop<ChooseStageScreen>();
            ChooseStageScreen chooser = Top<ChooseStageScreen>();
            // _beePlayer is the chooser's own bee, read by field name.
            Bee bee = On(() => Field<Bee>(chooser, "_beePlayer"));
            Vector2 start = On(() => bee.Position);
            Stick(0, -1, 0);
            Frames(10);
            // Under Southpaw the left stick does not move the bee at all, so its position stays
            // exactly equal.
            Assert.Equal(start, On(() => bee.Position));
            // The left stick is released first, so only the right stick acts in the next check.
            Stick(0, 0, 0);
            Stick(1, -1, 0);
            Frames(10);
            // Ten frames of full right stick must carry the bee more than 10 pixels left.
            Assert.True(On(() => bee.Position.X) < start.X - 10);
            Trigger(0, 1);
            Assert.Equal(1f, On(() => bee.GetFloatForTriggerControl(GamePad.GetState(PlayerIndex.One))), 2);
            // The left trigger is released so that the right trigger's reading is tested alone;
            // under Southpaw it must give 0.
            Trigger(0, 0);
            Trigger(1, 1);
            Assert.Equal(0f, On(() => bee.GetFloatForTriggerControl(GamePad.GetState(PlayerIndex.One))), 2);
        }

        [Fact]
        public void AnUnusableDeviceShowsDeviceRemovedAndASavesTheChosenOptionsThenLoads()
        {
            // With the saved files deleted, the loaded music level is the default 0.6, so chosen
            // works out to 0.7.
            StartToOptions();
            OptionsState saved = On(() => Game.Options);
            float chosen = (float)Math.Round(saved._musicLevel + 0.1f, 1);
            // The file is given a level that differs from chosen, so afterwards the file shows
            // whether a save reached it.
            saved._musicLevel = 0.3f;
            SavedFiles.Write(SavedFiles.Options, saved);
            try
            {
                // SavedFiles.Options stays a fixed path under DataHome, so while the game's data
                // folder lies beneath a regular file, its save fails but the old file can still be
                // read.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", SavedFiles.UnusableDataHome());
                // Three downs from the first row reach the music row, and the right press raises
                // it one step.
                for (int i = 0; i < 3; i++)
                    Press(Buttons.DPadDown);
                Press(Buttons.DPadRight);
                Press(Buttons.B);
                UntilTop<BizzyBee.DeviceRemoved>();
                // The options apply at once even though they cannot be written.
                Assert.NotEqual(0.3f, chosen);
                Assert.Equal(chosen, On(() => Game.Options._musicLevel));
                Assert.Equal(chosen, On(() => MediaPlayer.Volume), 3);
                // The write failed, so the file still holds the 0.3 written above.
                Assert.Equal(0.3f, SavedFiles.Read<OptionsState>(SavedFiles.Options)._musicLevel);
            }
            finally
            {
                // Restores the usual folder before the device-removed screen is dismissed, so the
                // save attempt that follows can succeed.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            }
            Press(Buttons.A);
            Until(() => !Game.screenManager.GetScreens().Any(s => s is BizzyBee.DeviceRemoved));
            Assert.Equal(chosen, On(() => Game.Options._musicLevel));
            Assert.Equal(chosen, On(() => MediaPlayer.Volume), 3);
            // Once the folder is usable again, dismissing the screen leaves the chosen level in
            // the file.
            Assert.Equal(chosen, SavedFiles.Read<OptionsState>(SavedFiles.Options)._musicLevel);
        }
    }

    /// <summary>
    /// Each subclass lays out the saved files in one way before the game starts; the start loads
    /// what it can and goes on.
    /// </summary>
    public abstract class SavedDataAtStart : GameDriver
    {
        /// <summary>
        /// Each field differs from the defaults checked below, so a successful load is visible
        /// field by field.
        /// </summary>
        static readonly OptionsState SavedOptions = new OptionsState
        {
            _playerOneInputMode = InputMode.Southpaw, _playerTwoInputMode = InputMode.Southpaw,
            _fXLevel = 0.3f, _musicLevel = 0.2f, _useVibration = true,
        };
        static readonly TimeSpan SavedTime = new TimeSpan(0, 0, 0, 83, 400);
        /// <summary>
        /// The game holds this time in memory before loading. When a load fails, stage 1 still
        /// shows this time, 00:50.00.
        /// </summary>
        static readonly TimeSpan EarlierTime = TimeSpan.FromSeconds(50);

        /// <summary>
        /// Captures console output so the error lines written during a failed load can be counted.
        /// </summary>
        readonly StringWriter _output = new StringWriter();
        /// <summary>
        /// Kept so that the finally block can restore the console the runner uses.
        /// </summary>
        readonly TextWriter _console = Console.Out;

        /// <summary>
        /// Chooses the layout BeforeStart creates: "present", "unreadable" and "unusable device"
        /// get a branch there, while "missing" relies only on the files having been deleted.
        /// </summary>
        protected abstract string Layout { get; }

        protected override void BeforeStart()
        {
            SavedFiles.Delete();
            // What the game held before the load.
            App.GameBestTimes = SavedFiles.WithStageOneTime(EarlierTime);
            // Redirected before the game starts, because the load writes its errors during
            // startup.
            Console.SetOut(_output);
            if (Layout == "present")
            {
                SavedFiles.Write(SavedFiles.Options, SavedOptions);
                SavedFiles.Write(SavedFiles.BestTimes, SavedFiles.WithStageOneTime(SavedTime));
            }
            else if (Layout == "unreadable")
            {
                // Both files get malformed XML, so each of the two loads fails to parse.
                foreach (string path in new[] { SavedFiles.Options, SavedFiles.BestTimes })
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, "<not xml");
                }
            }
            else if (Layout == "unusable device")
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", SavedFiles.UnusableDataHome());
        }

        /// <summary>
        /// Options and best times saved by an earlier run reach the stage chooser: its bee's
        /// input mode and the best times it shows for stage 1.
        /// </summary>
        [Fact]
        public void StartLoadsWhatItCanAndGoesOn()
        {
            // Both the console and XDG_DATA_HOME are process-wide, so they are restored in finally
            // even when an assertion throws.
            try
            {
                Frames(5);
                OptionsState options = On(() => Game.Options);
                // Whatever the layout, the game keeps running on its start screen.
                Assert.False(HasExited);
                Assert.IsType<StartScreen>(Top<GameScreen>());
                // The volume follows the loaded music level in every layout.
                Assert.Equal(options._musicLevel, On(() => MediaPlayer.Volume), 3);
                switch (Layout)
                {
                    case "present":
                        Assert.Equal(SavedOptions, options);
                        break;
                    case "missing":
                        // Defaults when no file exists: FX 0.7 and music 0.6, with every other
                        // field at its default value.
                        Assert.Equal(new OptionsState { _fXLevel = 0.7f, _musicLevel = 0.6f }, options);
                        break;
                    case "unreadable":
                        // Split returns one more piece than there are occurrences, so two "Err: "
                        // lines were written.
                        Assert.Equal(2, _output.ToString().Split("Err: ").Length - 1);
                        // Unlike the missing case, the music level here is 0.7.
                        Assert.Equal(new OptionsState { _fXLevel = 0.7f, _musicLevel = 0.7f }, options);
                        break;
                    case "unusable device":
                        Assert.Equal(new OptionsState { _fXLevel = 0.7f, _musicLevel = 0.7f }, options);
                        break;
                }

                AttachPad(PlayerIndex.One);
                Press(Buttons.Start);
                UntilTop<MenuScreen>();
                // Pinned to set 1 so that stage 1's times are the ones shown.
                On(() => App.ActiveStage = 1);
                Press(Buttons.A);
                UntilTop<ChooseStageScreen>();
                ChooseStageScreen chooser = Top<ChooseStageScreen>();
                Bee bee = On(() => Field<Bee>(chooser, "_beePlayer"));
                // The chooser's bee takes player one's loaded input mode, which is Southpaw only
                // in the present layout.
                Assert.Equal(options._playerOneInputMode, On(() => bee.ControllerInputMode));
                string[] shown = On(() => Enumerable.Range(0, 5).Select(rank => App.GameStageTimeManager.GetBestTimeString(Game.GetActualStageNumber(1, 1), rank)).ToArray());
                // A missing file leaves no best time, while an unreadable file or unusable folder
                // keeps the 50 s held in memory beforehand.
                string best = Layout == "present" ? "01:23.04" : Layout == "missing" ? "--:--.--" : "00:50.00";
                Assert.Equal(new[] { best, "--:--.--", "--:--.--", "--:--.--", "--:--.--" }, shown);
            }
            finally
            {
                Console.SetOut(_console);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            }
        }
    }

    /// <summary>
    /// Each subclass is its own xUnit class, so the inherited fact runs once for each layout.
    /// </summary>
    public class SavedDataPresentAtStart : SavedDataAtStart { protected override string Layout { get { return "present"; } } }
    public class SavedDataMissingAtStart : SavedDataAtStart { protected override string Layout { get { return "missing"; } } }
    public class SavedDataUnreadableAtStart : SavedDataAtStart { protected override string Layout { get { return "unreadable"; } } }
    public class SavedDataOnUnusableDeviceAtStart : SavedDataAtStart { protected override string Layout { get { return "unusable device"; } } }
}
