/*
 * The constructor starts the game thread and blocks until the game object exists, then test code
 * hands work to that thread as Func<bool> jobs in a concurrent queue. The Pump component, updated
 * last each frame, runs the front job once a frame until it returns true. Run wraps each step so
 * its result, exception or frame timeout comes back through a TaskCompletionSource, which the test
 * thread polls while checking that the game thread is alive. On, Frames, Until, Top and the pad
 * helpers all go through Run, so game state is only touched on the game thread between updates.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BizzyBee.Tests
{
    /// <summary>
    /// Runs a fresh game, as Main does, on its own thread for each test, and lets the test act on
    /// it between frames and press buttons on an SDL virtual pad.
    /// </summary>
    public abstract class GameDriver : IDisposable
    {
        /// <summary>
        /// Folder name carries the process id; the constructor points XDG_DATA_HOME at it, which
        /// .NET on Linux uses for LocalApplicationData, so saves land here and not in the user's
        /// own data folder.
        /// </summary>
        public static readonly string DataHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bizzybee-tests-" + Environment.ProcessId);

        /// <summary>
        /// Filled from the test thread and drained on the game thread by Pump, one job at a time
        /// and in order.
        /// </summary>
        readonly ConcurrentQueue<Func<bool>> _jobs = new ConcurrentQueue<Func<bool>>();
        readonly Thread _thread;
        /// <summary>
        /// Written by the game thread when it fails, and handed on as the inner exception once Run
        /// sees the thread has died.
        /// </summary>
        Exception _failure;
        /// <summary>
        /// SDL joystick handle of each attached virtual pad, keyed by the player it plays as.
        /// </summary>
        readonly ConcurrentDictionary<PlayerIndex, IntPtr> _pads = new ConcurrentDictionary<PlayerIndex, IntPtr>();

        protected BizzyBee Game { get; private set; }
        protected static AppDataSingle App { get { return AppDataSingle.GetSingle(); } }

        protected GameDriver()
        {
            // Set before the game is made so that its data folder resolves under DataHome.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            BeforeStart();
            // Set once Game is assigned, or in the finally if startup throws, so a failed start
            // doesn't leave the constructor waiting.
            var started = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                try
                {
                    // MonoGame takes the first thread that touches it as its UI thread; each game here runs on a new one.
                    typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading")
                        .GetField("_mainThreadId", BindingFlags.NonPublic | BindingFlags.Static)
                        .SetValue(null, Environment.CurrentManagedThreadId);
                    using (BizzyBee game = new BizzyBee())
                    {
                        Game = game;
                        // Added before Run so the pump is in place from the first update.
                        game.Components.Add(new Pump(game, this));
                        // Game is assigned before this signal, so the test thread sees it once
                        // Wait returns.
                        started.Set();
                        // Blocks until the game exits; the using then disposes it on this same
                        // thread.
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    _failure = e;
                }
                finally
                {
                    // A second game in this process needs the old GL contexts forgotten.
                    var contexts = typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static);
                    (contexts?.GetValue(null) as System.Collections.IList)?.Clear();
                    // Set again so the constructor wakes even when startup threw before the first
                    // Set; setting an already set event does nothing more.
                    started.Set();
                }
            });
            _thread.Start();
            started.Wait();
            // Waits through one update so the game loop is running before the test acts; if the
            // thread already died, this throws with its failure inside.
            Frames(1);
        }

        /// <summary>Runs before the game is made, to lay out saved data.</summary>
        protected virtual void BeforeStart()
        {
        }

        public bool HasExited { get { return !_thread.IsAlive; } }

        public void Dispose()
        {
            // Exit is queued as a job so it runs on the game thread; Join then waits until Run has
            // returned and the game has been disposed.
            if (_thread.IsAlive)
            {
                _jobs.Enqueue(() => { Game.Exit(); return true; });
                _thread.Join();
            }
            foreach (var pad in _pads.Keys)
                SDL_JoystickDetachVirtual(0);
        }

        class Pump : GameComponent
        {
            readonly GameDriver _driver;
            Func<bool> _current;

            public Pump(Game game, GameDriver driver) : base(game)
            {
                _driver = driver;
                // Updates after every other component, so each job sees the state the rest of this
                // frame left.
                UpdateOrder = int.MaxValue;
            }

            public override void Update(GameTime gameTime)
            {
                // Keeps the current job across frames and takes a new one only when none is
                // running; an empty queue makes the frame a no-op.
                if (_current == null && !_driver._jobs.TryDequeue(out _current))
                    return;
                // A job that returns false runs again next frame and holds back every job behind
                // it.
                if (_current())
                    _current = null;
            }
        }

        /// <summary>Runs step once a frame, on the game's thread, until it returns true.</summary>
        void Run(Func<bool> step, int maxFrames = 1200)
        {
            // Carries null on success, or the exception to rethrow on the test thread.
            var done = new TaskCompletionSource<Exception>();
            int frames = 0;
            _jobs.Enqueue(() =>
            {
                try
                {
                    if (step()) { done.SetResult(null); return true; }
                    // With the default 1200, step runs 1200 times; the 1200th false result ends
                    // the job with a timeout.
                    if (++frames < maxFrames) return false;
                    done.SetResult(new TimeoutException("no result after " + maxFrames + " frames"));
                }
                catch (Exception e)
                {
                    done.SetResult(e);
                }
                // Returning true after success, timeout or exception lets the next job start.
                return true;
            });
            // Polls every 100 ms instead of waiting outright, so a game thread that dies mid-job
            // ends the wait with an error rather than hanging the test.
            while (!done.Task.Wait(100))
            {
                if (!_thread.IsAlive)
                    throw new InvalidOperationException("the game stopped", _failure);
            }
            // The step's exception stays as the inner exception, keeping its game-thread stack
            // trace.
            if (done.Task.Result != null)
                throw new Exception("game step failed", done.Task.Result);
        }

        protected T On<T>(Func<T> call)
        {
            T result = default(T);
            // result is written on the game thread and read only after Run has seen the job
            // finish.
            Run(() => { result = call(); return true; });
            return result;
        }

        protected void On(Action call)
        {
            Run(() => { call(); return true; });
        }

        protected void Frames(int count)
        {
            // count is captured and counted down once a frame: Frames(2) finishes on the second
            // frame the job runs.
            Run(() => --count <= 0);
        }

        protected void Until(Func<bool> condition, int maxFrames = 1200)
        {
            Run(condition, maxFrames);
        }

        /// <summary>Reads a private field, declared on the object's class or a base class.</summary>
        protected static T Field<T>(object target, string name)
        {
            // Walks up from the runtime type, since GetField with NonPublic does not return
            // private fields declared on a base class.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        protected T Top<T>() where T : GameScreen
        {
            return On(() =>
            {
                GameScreen[] screens = Game.screenManager.GetScreens();
                // Null when no screen is open or the last one, the top, is not a T.
                return screens.Length == 0 ? null : screens[screens.Length - 1] as T;
            });
        }

        protected void UntilTop<T>() where T : GameScreen
        {
            Until(() =>
            {
                GameScreen[] screens = Game.screenManager.GetScreens();
                return screens.Length > 0 && screens[screens.Length - 1] is T;
            });
        }

        #region Virtual pad

        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickDetachVirtual(int index);

        /// <summary>Plugs in a pad and waits until the game sees it as player.</summary>
        protected void AttachPad(PlayerIndex player)
        {
            On(() =>
            {
                // Attaches a game-controller-type virtual joystick (SDL type 1) with 6 axes, 15
                // buttons and no hats, then opens it by the device index SDL returns.
                IntPtr pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                _pads[player] = pad;
                // Axes 4 and 5 are the triggers; they rest at the minimum, which Trigger's mapping
                // reads as 0, so a fresh pad shows both triggers released.
                SDL_JoystickSetVirtualAxis(pad, 4, short.MinValue);
                SDL_JoystickSetVirtualAxis(pad, 5, short.MinValue);
            });
            // Returns only once MonoGame reports this player's pad as connected.
            Until(() => GamePad.GetState(player).IsConnected);
        }

        static int ButtonNumber(Buttons button)
        {
            switch (button)
            {
                // Numbers follow SDL's game controller button order; 5 (guide), 7 and 8 (stick
                // clicks) have no case, so those buttons throw.
                case Buttons.A: return 0;
                case Buttons.B: return 1;
                case Buttons.X: return 2;
                case Buttons.Y: return 3;
                case Buttons.Back: return 4;
                case Buttons.Start: return 6;
                case Buttons.LeftShoulder: return 9;
                case Buttons.RightShoulder: return 10;
                case Buttons.DPadUp: return 11;
                case Buttons.DPadDown: return 12;
                case Buttons.DPadLeft: return 13;
                case Buttons.DPadRight: return 14;
                default: throw new ArgumentException(button.ToString());
            }
        }

        protected void Hold(Buttons button, bool down, PlayerIndex player = PlayerIndex.One)
        {
            On(() => SDL_JoystickSetVirtualButton(_pads[player], ButtonNumber(button), (byte)(down ? 1 : 0)));
            // Waits until the game's own GamePad state shows the change, so the next step can rely
            // on it.
            Until(() => GamePad.GetState(player).IsButtonDown(button) == down);
        }

        /// <summary>Presses and releases, leaving a frame for the game to see each.</summary>
        protected void Press(Buttons button, PlayerIndex player = PlayerIndex.One)
        {
            Hold(button, true, player);
            Frames(2);
            Hold(button, false, player);
            Frames(2);
        }

        /// <summary>Moves a stick (0 left, 1 right) to x, y in -1..1, y up.</summary>
        protected void Stick(int stick, float x, float y, PlayerIndex player = PlayerIndex.One)
        {
            On(() =>
            {
                // Axes 0 and 1 are the left stick, 2 and 3 the right; y is negated because SDL's y
                // grows downward. For example, x 0.5 gives 16383.
                SDL_JoystickSetVirtualAxis(_pads[player], stick * 2, (short)(x * 32767));
                SDL_JoystickSetVirtualAxis(_pads[player], stick * 2 + 1, (short)(-y * 32767));
            });
            Frames(2);
        }

        /// <summary>Sets a trigger (0 left, 1 right) to 0..1.</summary>
        protected void Trigger(int trigger, float value, PlayerIndex player = PlayerIndex.One)
        {
            // Maps 0..1 onto the whole short range: 0 gives -32768, 1 gives 32767 and 0.5 gives 0.
            On(() => SDL_JoystickSetVirtualAxis(_pads[player], 4 + trigger, (short)(value * 65535 - 32768)));
            Frames(2);
        }

        #endregion
    }
}
