/*
 * Runs the game. The constructor sets a 1280x720 window, seeds an OptionsState from
 * OptionSettingsManager, and registers the screen, gamer-services, audio, input and stage-timer
 * components. Initialize publishes the shared managers through the AppDataSingle singleton, starts
 * loading options and best times, and pushes the start screen. Every load and save goes through
 * GetStorageDevice, which either reuses a cached connected StorageDevice or shows the device
 * selector and runs the callback when it completes. The static storage methods reach the game only
 * through AppDataSingle.TheGame, so they depend on Initialize having set it first.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using GameStateManagement;

using System.IO;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
#endregion

namespace BizzyBee
{
    public class nameofclass
    {
    }


    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class BizzyBee : Microsoft.Xna.Framework.Game
    {
        #region Data
        const int PlayerMax = 2;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Grows only while the game is unpaused and StartNewGame has set bStateReady.
        /// </summary>
        public float TotalGameSeconds = 0;

        public Player MainPlayer;
        public Player GuestPlayer;
        public ScreenManager screenManager;

        /// <summary>
        /// Set and cleared only through BeginPause and EndPause.
        /// </summary>
        bool bPaused;
        /// <summary>
        /// Set by StartNewGame; until then Update skips the game-time and presence work.
        /// </summary>
        bool bStateReady;
        /// <summary>
        /// The live options object, replaced wholesale by SaveGameOptions and by
        /// FinishLoadGameOptions when a saved file deserializes.
        /// </summary>
        OptionsState options;
        public OptionSettingsManager OptionsSettings;
        public AudioManager GameAudio;
        InputManager _input;
        InputHelper _inputHelper;
        StageTimeManager _stageTimer;
        AppDataSingle _myAppDataSingle;
        DialogManager _gameDialog;
        SafeArea.SafeAreaOverlay _safeAreaOverlay;

        #endregion

        #region Properties
        public OptionsState Options { get { return options; } }
        #endregion
        #region Constructor

        public BizzyBee()
        {
            

            // Fetched first so that Initialize can store this instance in the singleton.
            _myAppDataSingle = AppDataSingle.GetSingle();

            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.IsFullScreen = false;
            

            Content.RootDirectory = "Content";

            options = new OptionsState();
            OptionsSettings = new OptionSettingsManager();
           
            // These values are only a starting point; FinishLoadGameOptions may replace the whole
            // object later with saved or default options.
            options._fXLevel = OptionsSettings.FxAudioLevel;
            options._musicLevel = OptionsSettings.MusicAudioLevel;
            options._useVibration = OptionsSettings.UseControllerVibration;
         
            options._playerOneInputMode = (InputMode)OptionsSettings.PlayerOneInputMode;
            options._playerTwoInputMode = (InputMode)OptionsSettings.PlayerTwoInputMode;


            // Create the screen manager component.
            screenManager = new ScreenManager(this);

            // Once added, the Game base class initializes, updates and draws the component along
            // with the others.
            Components.Add(screenManager);

            screenManager.TraceEnabled = false;

            // Trial mode is not simulated, so the Guide reports a full version.
            Guide.SimulateTrialMode = false;

            // Provides the gamer services behind the Guide and SignedInGamer calls used below.
            Components.Add(new GamerServicesComponent(this));

           
            GameAudio = new AudioManager( this );
            Components.Add ( GameAudio );
            // The buzz sounds load here, before Initialize runs.
            GameAudio.LoadBeeBuzzSounds();

          


            _input = new InputManager( this );
            Components.Add( _input );
           
            _stageTimer = new StageTimeManager( this );
            Components.Add( _stageTimer );
   
            // Not a game component; other code reaches it only through AppDataSingle, set in
            // Initialize.
            _gameDialog = new DialogManager();

            
            

            _inputHelper = new InputHelper(this);
            // The lowest UpdateOrder makes this helper update before every other component in each
            // frame, so input is current when the others read it.
            _inputHelper.UpdateOrder = int.MinValue;
            Components.Add(_inputHelper);

            MainPlayer = new Player();
            GuestPlayer = new Player();

            

            _safeAreaOverlay = null;
         
        }
        #endregion

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Set before base.Initialize so that component initialization can already find the
            // game through the singleton.
            _myAppDataSingle.TheGame = this;

            base.Initialize();
            _myAppDataSingle.GameScreenManager = screenManager;
            _myAppDataSingle.GameAudioManager = GameAudio;
            // base.Initialize calls LoadContent, which creates the SpriteBatch, so this assignment
            // must follow it or it would store null.
            _myAppDataSingle.GameSpriteBatch = this.spriteBatch;
            _myAppDataSingle.GameContentManager = Content;
            _myAppDataSingle.GameDialogManager = _gameDialog;
            _myAppDataSingle.GameStageTimeManager = _stageTimer;

            // The storage selector is asynchronous, so the load may finish after the start screen
            // appears.
            LoadData();

            screenManager.AddScreen(new StartScreen(this));
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
      
        }

        protected override void Update(GameTime gameTime)
        {
            if (!bPaused && bStateReady)
            {
                TotalGameSeconds += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Index 0 requires at least one screen; both players get that screen's presence
                // mode.
                GamerPresenceMode presence = screenManager.GetScreens()[0].PresenceMode;
                MainPlayer.SetPresence(presence);
                GuestPlayer.SetPresence(presence);
            }

            base.Update(gameTime);
        }

        public void InitializeMain(PlayerIndex index)
        {
            // Does nothing for a player who is already playing. With no signed-in gamer on that
            // controller, a local player named "Player One" is created. Only the signed-in branch
            // calls LoadData, so saved data is reloaded when a profile is attached.
            if( !MainPlayer.IsPlaying )
            {
                SignedInGamer Gamer = NetworkManager.FindGamer( index );
                if( Gamer == null )
                    MainPlayer.InitLocal( index, "Player One",  InputMode.Normal);
                else
                {
                    MainPlayer.InitFromGamer( Gamer );
                    LoadData();
                }
            }
        }

        public void InitializeGuest( PlayerIndex index )
        {
            // Same as InitializeMain, but names the local player "Player Two" and never reloads
            // data.
            if( !GuestPlayer.IsPlaying )
            {
                SignedInGamer Gamer = NetworkManager.FindGamer( index );
                if( Gamer == null )
                    GuestPlayer.InitLocal( index, "Player Two", InputMode.Normal);
                else
                    GuestPlayer.InitFromGamer( Gamer );
            }
        }

        public void StartNewGame(int PlayerCount)
        {
           
            // Starts the per-frame time and presence updates, then opens the stage chooser at the
            // singleton's ActiveStage.
            bStateReady = true;

            screenManager.AddScreen(new ChooseStageScreen(this, _myAppDataSingle.ActiveStage));

        }

        public void TrySignIn(ScreenFinished handler)
        {
            // With nobody signed in, the handler runs when the sign-in screen finishes; otherwise
            // it runs at once, before this method returns.
            if( Gamer.SignedInGamers.Count == 0 )
            {
                SignInScreen screen = new SignInScreen( 1, true );
                screen.ScreenFinished += handler;
                screenManager.AddScreen( screen );
            }
            else
                handler();
        }

        public void FailToMenu()
        {
            // Removes every screen the manager returns, then pushes a fresh menu on top.
            foreach( GameScreen screen in screenManager.GetScreens() )
                screenManager.RemoveScreen( screen );

            ReturnToMenuScreen();
        }

        public void ReturnToMenuScreen()
        {
            screenManager.AddScreen(new MenuScreen());
        }

        public void GoToStageSetScreen(int NextSet)
        {
            screenManager.AddScreen(new ChooseStageScreen(this,NextSet));

        }

        public int GetActualStageNumber(int TheSet, int TheStage)
        {
            // Six stages per set, both numbers 1-based: set 3, stage 2 gives 2*6+2 = 14.
            return (TheSet - 1) * 6 + TheStage;
        }

        /// <summary>
        /// Inverts GetActualStageNumber: 14 gives 14 % 6 = 2, and 12 gives 0, which maps to 6.
        /// Values of 6 or less, including zero or negatives, come back unchanged.
        /// </summary>
        public int ConvertStageNumberModSix(int stageNumber)
        {
            int stageInSet;

            if (stageNumber > 6)
            {
                stageInSet = stageNumber % 6;
                if (stageInSet == 0)
                    stageInSet = 6;
            }
            else
                stageInSet = stageNumber;

            return stageInSet;
        }


       
        public Boolean IsPaused
        {
            get { return bPaused; }
        }

        public bool BeginPause()
        {
            // A second call while paused changes nothing; audio, input and the main player are
            // paused together, and the return value is true. The guest player is not paused here.
            if( !bPaused )
            {
                bPaused = true;

                GameAudio.PauseAll();

                _input.BeginPause();
                MainPlayer.BeginPause();
            }

            return IsPaused;
        }

        public bool EndPause()
        {
            // Resumes the same parts as BeginPause and clears the flag last; it returns false.
            if( bPaused )
            {
                GameAudio.ResumeAll();

                _input.EndPause();
                MainPlayer.EndPause();

                bPaused = false;
            }

            return IsPaused;
        }

        


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The black clear comes before base.Draw so that components draw over it.
            graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }

        public Rectangle GetTitleSafeArea()
        {
            return graphics.GraphicsDevice.Viewport.TitleSafeArea;
        }

        public Rectangle GetTitleSafeRect(Rectangle view)
        {
            // Clips the given rectangle to the title-safe area; with no overlap
            // Rectangle.Intersect returns an empty rectangle.
            return Rectangle.Intersect(view, GetTitleSafeArea());
        }

        public void DisplayGameOptions()
        {
            screenManager.AddScreen(new OptionsScreen(this, options));
        }

        /// <summary>
        /// The callback may run at once with the cached device or later from the selector's
        /// completion.
        /// </summary>
        public static void LoadData()
        {
            // Open a storage container.
            GetStorageDevice(delegate(StorageDevice storageDevice)
            {
                FinishLoadData(storageDevice);
            }); 
        }
        public static void FinishLoadData(StorageDevice storageDevice)
        {
            // Options load before best times; both receive the same device.
            FinishLoadGameOptions(storageDevice);

            FinishLoadBestTimes(storageDevice);

            _storageDeviceLastTime = storageDevice;

        }
        /// <summary>
        /// The new state takes effect in memory first: options, each player's input mode and the
        /// audio levels change even if nothing gets written. It uses the cached device without
        /// showing a selector, and a missing or disconnected device opens DeviceRemoved instead. It
        /// returns false on every path.
        /// </summary>
        public static bool SaveGameOptions(OptionsState state)
        {
            AppDataSingle appData = AppDataSingle.GetSingle();
            appData.TheGame.options = state;
            appData.TheGame.MainPlayer.Options = state._playerOneInputMode;
            appData.TheGame.GuestPlayer.Options = state._playerTwoInputMode;
            appData.GameAudioManager.UpdateGameOptions(state._fXLevel, state._musicLevel);
           
          

            if (_storageDevice == null || !_storageDevice.IsConnected)
            {
                appData.GameScreenManager.AddScreen(new DeviceRemoved(_storageDevice));

            }
            else
                FinishSaveGameOptions(_storageDevice);



            return false;
            
        }
        /// <summary>
        /// Overwrites the "Options" file with the game's current options, which SaveGameOptions has
        /// already replaced. Any exception is written to the console and not rethrown.
        /// </summary>
        private static void FinishSaveGameOptions(StorageDevice storageDevice)
        {
           
            if (storageDevice == null || !storageDevice.IsConnected)
                return;

            try
            {
                // Open a storage container.
                using (StorageContainer container = storageDevice.OpenContainer(SaveOptionsContainerName))
                {
                    // Get the path of the save game.
                    string path = Path.Combine(container.Path, "Options");

                    // Open the file, creating it if necessary.
                    using (FileStream stream = File.Open(path, FileMode.Create))
                    {
                        // Convert the object to XML data and put it in the stream.
                        XmlSerializer serializer = new XmlSerializer(typeof(OptionsState));

                        AppDataSingle appData = AppDataSingle.GetSingle();
                        serializer.Serialize(stream,appData.TheGame.options);
                    }
                }
            }
            catch (Exception exp)
            {
                System.Console.WriteLine("Err: " + exp.Message);
            }

        }
        public static void FinishLoadGameOptions(StorageDevice storageDevice)
        {
            
            // Without a usable device the defaults apply, and the audio levels are not refreshed.
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                SetOptionDefaults();
                return;
            }

            // Open a storage container.
            using (StorageContainer container = storageDevice.OpenContainer(SaveOptionsContainerName))
            {
                // Get the path of the save game.
                string path = Path.Combine(container.Path, "Options");
                AppDataSingle appData = AppDataSingle.GetSingle();
                // Open the file.
                if (File.Exists(path))
                {
                    try
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            // Read the data from the file.
                            XmlSerializer serializer = new XmlSerializer(typeof(OptionsState));
                            // If deserialization throws, the previous options stay in place; the
                            // audio update below still runs with whatever options are present.
                            appData.TheGame.options = (OptionsState)serializer.Deserialize(stream);
                        }
                    }   
                    catch (Exception exp)
                    {
                        System.Console.WriteLine("Err: " + exp.Message);
                    }
                    
                }
                else
                {
                    SetOptionDefaults();
                }

                appData.GameAudioManager.UpdateGameOptions(appData.TheGame.options._fXLevel, appData.TheGame.options._musicLevel);
            }

        }
        /// <summary>
        /// Sets effect volume 0.7, music 0.6 and Normal input for both players; vibration is left
        /// as it was, and nothing is pushed to the audio manager here.
        /// </summary>
        public static void SetOptionDefaults()
        {
            AppDataSingle appSingle = AppDataSingle.GetSingle();

            appSingle.TheGame.options._fXLevel = .7f;
            appSingle.TheGame.options._musicLevel = .6f;
            appSingle.TheGame.options._playerOneInputMode = InputMode.Normal;
            appSingle.TheGame.options._playerTwoInputMode = InputMode.Normal;
        }

        
        /// <summary>
        /// Without a usable device, GameBestTimes stays unchanged; a missing file resets the
        /// existing object rather than creating a new one.
        /// </summary>
        public static void FinishLoadBestTimes(StorageDevice storageDevice)
        {
           
            if (storageDevice == null || !storageDevice.IsConnected)
                return;

            // Open a storage container.
            using (StorageContainer container = storageDevice.OpenContainer(SaveGameContainerName))
            {
                // Get the path of the save game.
                string path = Path.Combine(container.Path, "BestTimes");
                AppDataSingle appData = AppDataSingle.GetSingle();
                // Open the file.
                if (File.Exists(path))
                {
                    try
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            // Read the data from the file.
                            XmlSerializer serializer = new XmlSerializer(typeof(BestTimes));
                            appData.GameBestTimes = (BestTimes)serializer.Deserialize(stream);
                        }
                    }
                    catch (Exception exp)
                    {
                        System.Console.WriteLine("Err: " + exp.Message);
                    }
                }
                else
                {
                    appData.GameBestTimes.ResetBestTimes();    
                }
            }
            
        }

        /// <summary>
        /// May show the device selector first; the write happens in the callback.
        /// </summary>
        public static void SaveBestTimes()
        {
            GetStorageDevice(delegate(StorageDevice storageDevice)
            {
                SaveBestTimesResult(storageDevice);
            });
            
        }

        /// <summary>
        /// Overwrites the "BestTimes" file in the best-times container; errors are logged to the
        /// console only.
        /// </summary>
        private static void SaveBestTimesResult(StorageDevice storageDevice)
        {
           
            if (storageDevice == null || !storageDevice.IsConnected )
                return;

            AppDataSingle appData = AppDataSingle.GetSingle();

            try
            {

                // Open a storage container.
                using (StorageContainer container = storageDevice.OpenContainer(SaveGameContainerName))
                {
                    // Get the path of the save game.
                    string path = Path.Combine(container.Path, "BestTimes");

                    // Open the file, creating it if necessary.
                    using (FileStream stream = File.Open(path, FileMode.Create))
                    {
                        // Convert the object to XML data and put it in the stream.
                        XmlSerializer serializer = new XmlSerializer(typeof(BestTimes));
                        serializer.Serialize(stream, appData.GameBestTimes);
                    }
                }
            }
            catch (Exception exp)
            {
                System.Console.WriteLine("Err: " + exp.Message);
            }


             
        }

        public delegate void StorageDeviceDelegate(StorageDevice storageDevice);

        /// <summary>
        /// A null callback throws. A cached connected device runs the callback synchronously.
        /// Otherwise the cache is cleared and the selector opens with the callback as its async
        /// state. The catch also swallows exceptions thrown by a synchronous callback.
        /// </summary>
        public static void GetStorageDevice(StorageDeviceDelegate retrievalDelegate)
        {
            if (retrievalDelegate == null)
            {
                throw new ArgumentNullException("retrievalDelegate");
            }
            try
            {
                if (_storageDevice == null || !_storageDevice.IsConnected)
                {
                    _storageDevice = null;
                 
                    Guide.BeginShowStorageDeviceSelector(GetStorageDeviceResult, retrievalDelegate);
                }
                else
                    retrievalDelegate(_storageDevice);
                   
                return;
            }
            catch (Exception exp)
            {
                System.Console.WriteLine("Err: " + exp.Message);
            }
            
        }
        /// <summary>
        /// Device cache shared by every load and save, filled by GetStorageDeviceResult.
        /// </summary>
        static StorageDevice _storageDevice = null;
        static StorageDevice _storageDeviceLastTime = null;

        private static void GetStorageDeviceResult(IAsyncResult result)
        {
            if (result == null || !result.IsCompleted)
                return;

            try
            {

                // When no connected device comes back, the callback is skipped, so nothing is
                // loaded or saved.
                _storageDevice = Guide.EndShowStorageDeviceSelector(result);

                if (_storageDevice != null && _storageDevice.IsConnected)
                {
                    // AsyncState carries the callback that GetStorageDevice passed to the
                    // selector.
                    StorageDeviceDelegate retrievalDelegate = result.AsyncState as StorageDeviceDelegate;
                    if (retrievalDelegate != null)
                        retrievalDelegate(_storageDevice);
                }
            }
            catch (Exception exp)
            {
                System.Console.WriteLine("Err: " + exp.Message);
            }
        }

        /// <summary>
        /// Each container holds a single file of the same name.
        /// </summary>
        public static string SaveGameContainerName = "BestTimes";
        public static string SaveOptionsContainerName = "Options";

        static class Program
        {
            static void Main()
            {
                // The using block disposes the game once Run returns.
                using (BizzyBee game = new BizzyBee())
                {
                    game.Run();
                }
            }
        }

        /// <summary>
        /// Shown when options cannot be saved because the device is missing or disconnected.
        /// Pressing A on the main player's controller closes it, saves the options to the chosen
        /// device and loads the data from it.
        /// </summary>
        public class DeviceRemoved : ErrorScreen
        {
            private StorageDevice _storageDevice;
            /// <summary>
            /// The singleton is read when the screen is constructed, so TheGame must already be
            /// set.
            /// </summary>
            AppDataSingle _myAppSingle = AppDataSingle.GetSingle();

            public DeviceRemoved(StorageDevice storageDevice)
                : base("The storage device selected at startup has been removed.  Please select a different storage device.", TextHelper.TextAlignment.Top, true)
            {
                _storageDevice = storageDevice;
            }

            public override void HandleInput(InputState input)
            {
                // Only a new press of A on the main player's controller counts; any other input
                // goes to ErrorScreen.
                if (input.IsNewButtonPress(Buttons.A, (_myAppSingle.TheGame.MainPlayer.Controller)))
                {
                    ExitScreen();
                    // GetStorageDevice shows the storage selector when the stored device is missing
                    // or disconnected, which is the case that opened this screen.
                    BizzyBee.GetStorageDevice(delegate(StorageDevice storageDevice)
                    {
                        // Saving comes before loading, so the options in memory are written to the
                        // new device before FinishLoadData reads them back and loads best times.
                        FinishSaveGameOptions(storageDevice);
                        FinishLoadData(storageDevice);
                    });
                }
                else
                    base.HandleInput(input);
            }

            public override void Draw(GameTime gameTime)
            {
                base.Draw(gameTime);
            }

            public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
            {
                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            }


        }


    }


}
