/*
 * Models one player's bee on screen. The constructor places it, creates its particle trail and
 * boost gauge, and reads that player's input mode from the game options. LoadContent must run
 * before Draw, because it loads the texture, SpriteCenter and the per-pixel collision colors. Each
 * Update reads the pad, moves, boosts and rotates the bee, then runs the power-up countdown that
 * callers start with EffectActive and StartEffectCountDown. Draw renders the trail, then the
 * sprite, then the gauge.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    public class Bee
    {
        /// <summary>
        /// Movement in pixels per Update at full stick deflection. The trigger boost adds up to the
        /// same amount again, and SlowDown or SpeedUp replace it while they last.
        /// </summary>
        private const float DefaultSpeedFactor = 3f;
        /// <summary>
        /// Draw scale that Update restores whenever no power-up is counting down.
        /// </summary>
        private const float DefaultScale = 0.25f;

        private AppDataSingle _myAppDataSingle;

        /// <summary>
        /// Counts Update calls, not time. StartEffectCountDown converts seconds at 60 per second,
        /// and Update lowers it by one per call while an effect is active.
        /// </summary>
        public Int32 EffectTicksRemaining { get; set; }
        public InputMode ControllerInputMode { get; set; }
        public enum BoostGaugeState { Active, Inactive };
        /// <summary>
        /// Only while Active can the trigger boost speed, drain the reserve or let it refill.
        /// SetBoostGaugeState switches it.
        /// </summary>
        private BoostGaugeState _boostGaugeState = BoostGaugeState.Active;
        private BoostGaugeVisibility _boostGaugeVisibility;
        /// <summary>
        /// Holds a BeePowerUps value cast to int, with 0 meaning no effect. Update reads it to
        /// choose scale and speed.
        /// </summary>
        private int _effectActive;
        public int EffectActive
        {
            get { return _effectActive; }
            set { _effectActive = value; }
        }
        /// <summary>
        /// While true, the trigger gives no boost and the reserve neither drains nor refills.
        /// </summary>
        private bool _makeStageSelection;
        public bool MakingStageSelection
        {
            get { return _makeStageSelection; }
            set { _makeStageSelection = value; }
        }

        public Vector2 Position { get; set; }
        private Vector2 _lastPosition;
        public Vector2 LastPosition
        {
            get { return _lastPosition; }
            set { _lastPosition = value; }
        }
        public Boolean MovedFirstTime { get; set; }
        private Vector2 _directionOfMovement;
        public float SpeedFactor { get; set; }
        public float Scale { get; set; }
        /// <summary>
        /// Boost fuel, kept between 0 and 100 by the clamps in UpdateInputGamePad.
        /// </summary>
        public float BoostReserve { get; set; }

        private BeeLineParticles _beeLine;
        public BeeLineParticles BeeLine
        {
            get { return _beeLine; }
        }
        /// <summary>
        /// Stays null until LoadContent fills it.
        /// </summary>
        private Color[] _spriteColorData;
        public Color[] SpriteColorData
        {
            get { return _spriteColorData; }
        }

        private PlayerIndex _playerGamePadIndex;
        public PlayerIndex PlayerGamePadIndex
        {
            get { return _playerGamePadIndex; }
            set { _playerGamePadIndex = value; }
        }
        private BoostGauge _boostGauge;
        public BoostGauge BoostGauge
        {
            get { return _boostGauge; }
        }

        public Texture2D SpriteTexture { get; set; }
        public float SpriteRotation { get; set; }
        public Vector2 SpriteCenter { get; set; }
        public Color SpriteColor { get; set; }
        public Boolean SpriteInvisible { get; set; }
        private Rectangle _lastCollision;
        public Rectangle LastCollision
        {
            get { return _lastCollision; }
            set { _lastCollision = value; }
        }
        private Texture2D _lastCollisionPixel;
        public Texture2D LastCollisionPixel
        {
            get { return _lastCollisionPixel; }
            set { _lastCollisionPixel = value; }
        }


        // Constructors

        public Bee(PlayerIndex newPlayerIndex, BoostGaugeVisibility boostGaugeVisibility)
        {
            SpriteColor = Color.White;

            // Set before SetAvatarToStartPosition and the main-player checks below, because they
            // reach the game through it.
            _myAppDataSingle = AppDataSingle.GetSingle();

            _playerGamePadIndex = newPlayerIndex;

            Rectangle uiBounds = _myAppDataSingle.TheGame.GetTitleSafeArea();
            SetAvatarToStartPosition(uiBounds, _playerGamePadIndex);
            _beeLine = new BeeLineParticles(_myAppDataSingle.TheGame);
            _boostGauge = new BoostGauge(this._playerGamePadIndex, uiBounds);
            this._boostGaugeVisibility = boostGaugeVisibility;

            // The main player's controller takes player one's input mode. Any other index takes
            // player two's.
            if (newPlayerIndex == _myAppDataSingle.TheGame.MainPlayer.Controller)
            {
                ControllerInputMode = _myAppDataSingle.TheGame.Options._playerOneInputMode;
            }
            else
            {
                ControllerInputMode = _myAppDataSingle.TheGame.Options._playerTwoInputMode;
            }

            // A new bee starts with a full reserve and the same rotation UpdateThumbStickAngle
            // gives for a stick pushed straight down.
            Reset();
        }

        public void Reset()
        {
            BoostReserve = 100;
            this.SpriteRotation = MathHelper.ToRadians(90);
            this.SpeedFactor = DefaultSpeedFactor;
            this.Scale = DefaultScale;
            EffectTicksRemaining = 0;
            EffectActive = 0;
            SpriteInvisible = false;
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public void LoadContent(ContentManager theContentManager)
        {
            // Loads textures.
            if (_playerGamePadIndex == _myAppDataSingle.TheGame.MainPlayer.Controller)
            {
                SpriteTexture = theContentManager.Load<Texture2D>("Textures/Bee/BizzyBeePlayerOne");
            }
            else
            {
                SpriteTexture = theContentManager.Load<Texture2D>("Textures/Bee/BizzyBeePlayerTwo");
            }

            // Used as the draw origin so rotation and scale pivot about the middle. Integer
            // division means a 65-pixel-wide texture gives 32.
            SpriteCenter = new Vector2(SpriteTexture.Width / 2, SpriteTexture.Height / 2);

            _lastCollisionPixel = theContentManager.Load<Texture2D>("whitepixel");

            // Extract collision data
            _spriteColorData = new Color[SpriteTexture.Width * SpriteTexture.Height];
            // Row-major colors, indexed x + y * Width, the layout CollisionHelper.IntersectPixels
            // reads.
            SpriteTexture.GetData(_spriteColorData);

            _beeLine.LoadContent(_playerGamePadIndex, theContentManager);
            _boostGauge.LoadContent();
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        /// <summary>
        /// Update the Avatar.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public void Update(GameTime gameTime)
        {
            // Update the input for the Avatar.
            UpdateInputGamePad(gameTime);

            if (gameTime != null)
            {
                // An effect applies only while both the tick count and the effect code are
                // nonzero. Example: EffectActive = SpeedUp after StartEffectCountDown(5) gives 300
                // Updates at speed 9.
                if ((EffectTicksRemaining != 0) && (EffectActive != 0))
                {
                    // On the Update that brings the count to 0 the effect still applies. The next
                    // Update takes the else branch.
                    EffectTicksRemaining--;

                    switch (EffectActive)
                    {
                        // FillBoost and Invisible, and any code not listed, leave scale and speed
                        // at their current values.
                        case (int)BeePowerUps.FillBoost:
                            break;
                        case (int)BeePowerUps.Invisible:
                            break;
                        case (int)BeePowerUps.Enlarge:
                            this.Scale = 0.5f;
                            break;
                        case (int)BeePowerUps.Shrink:
                            this.Scale = 0.1f;
                            break;
                        case (int)BeePowerUps.SlowDown:
                            this.SpeedFactor = 0.75f;
                            break;
                        case (int)BeePowerUps.SpeedUp:
                            this.SpeedFactor = 9f;
                            break;
                    }
                }
                else
                {
                    // Clears every power-up result at once, including invisibility, and zeroes
                    // EffectActive so a stale code cannot restart with a new countdown.
                    this.Scale = DefaultScale;
                    this.SpeedFactor = DefaultSpeedFactor;
                    EffectActive = 0;
                    this.SpriteInvisible = false;
                }
            }

            // Runs after movement so the trail follows this frame's position.
            _beeLine.Update(this.Position);
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        protected void UpdateInputGamePad(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();
            GamePadState gamePadState = GamePad.GetState(_playerGamePadIndex);

            // With no pad connected nothing changes, vibration included.
            if (gamePadState.IsConnected)
            {
                // A centred stick stops vibration and skips movement. The reserve also does not
                // refill while the bee stands still.
                if (GetVectorForDirectionalControl(gamePadState) != Vector2.Zero)
                {
                    float additionalSpeedFactor;

                    if ((BoostReserve > 0) && (_boostGaugeState == BoostGaugeState.Active) && !_makeStageSelection)
                    {
                        // Example: a fully pulled trigger (1.0) adds 3, so speed becomes 6. The
                        // reserve check uses the value before this frame's drain, so 0.3 left
                        // still boosts once.
                        additionalSpeedFactor = GetFloatForTriggerControl(gamePadState) * DefaultSpeedFactor;
                    }
                    else
                    {
                        additionalSpeedFactor = 0.0f;
                    }

                    if ((_boostGaugeState == BoostGaugeState.Active) && !_makeStageSelection)
                    {
                        if ((GetFloatForTriggerControl(gamePadState) > 0))
                        {
                            if (BoostReserve > 0)
                            {
                                if (_myAppDataSingle.TheGame.Options._useVibration)
                                {
                                    GamePad.SetVibration(_playerGamePadIndex, GetFloatForTriggerControl(gamePadState) / 2, GetFloatForTriggerControl(gamePadState) / 2);
                                }
                                // Holding the trigger drains 100 to 0 in 200 Updates.
                                BoostReserve -= 0.5f;
                                BoostReserve = MathHelper.Clamp(BoostReserve, 0, 100);
                            }
                            else
                            {
                                GamePad.SetVibration(_playerGamePadIndex, 0.0f, 0.0f);
                            }
                        }
                        else
                        {
                            GamePad.SetVibration(_playerGamePadIndex, 0.0f, 0.0f);
                            
                            // With the trigger released while moving, the reserve refills from 0
                            // to 100 in 500 Updates.
                            BoostReserve += 0.2f;
                            BoostReserve = MathHelper.Clamp(BoostReserve, 0, 100);
                        }
                    }
                    else
                    {
                        GamePad.SetVibration(_playerGamePadIndex, 0.0f, 0.0f);
                    }

                    _directionOfMovement = GetVectorForDirectionalControl(gamePadState);
                    // Stick Y grows upward but screen Y grows downward, so the sign is flipped.
                    _directionOfMovement.Y = (-_directionOfMovement.Y);
                    Position = Position + (_directionOfMovement * (SpeedFactor + additionalSpeedFactor));
                    // Keeps the bee's centre at least 20 pixels inside the viewport edges.
                    Position = OtherHelper.ClampToViewport(this._myAppDataSingle.TheGame.GraphicsDevice, Position);

                    // Recomputed only while the stick is deflected, so the bee keeps its last
                    // heading when the stick is released.
                    SpriteRotation = UpdateThumbStickAngle(GetVectorForDirectionalControl(gamePadState));
                }
                else
                {
                    GamePad.SetVibration(_playerGamePadIndex, 0.0f, 0.0f);
                }
            }
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public float UpdateThumbStickAngle(Vector2 stick)
        {
            float angle = 0;
            stick.Normalize();

            // A zero stick fails all four comparisons, so the angle stays 0.
            if (stick.X < 0 || stick.X>0 || stick.Y<0 || stick.Y>0 )
            {
                // Acos returns 0 to pi. Example: stick right (1,0) gives 0, and stick down (0,-1)
                // gives pi/2. Stick up (0,1) also gives pi/2, negated to -pi/2 below because
                // screen rotation turns clockwise.
                angle = (float)Math.Acos(stick.X);
                
                if (stick.Y > 0)
                {
                    angle = -angle;
                }
            }


            return angle;
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public Vector2 GetVectorForDirectionalControl(GamePadState theState)
        {
            // Southpaw moves with the right stick and boosts with the left trigger. Normal mode
            // swaps both.
            if (ControllerInputMode == InputMode.Southpaw)
            {
                return theState.ThumbSticks.Right;
            }
            else
            {
                return theState.ThumbSticks.Left;
            }
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public float GetFloatForTriggerControl(GamePadState theState)
        {
            if (ControllerInputMode == InputMode.Southpaw)
            {
                return theState.Triggers.Left;
            }
            else
            {
                return theState.Triggers.Right;
            }
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            _beeLine.Draw(gameTime);

            // Invisibility hides only the sprite. The trail above and the gauge below are still
            // drawn.
            if (SpriteInvisible == false)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(SpriteTexture, Position, null, SpriteColor, this.SpriteRotation, SpriteCenter, this.Scale, SpriteEffects.None, 0f);
                spriteBatch.End();
            }
            if (_boostGaugeVisibility == BoostGaugeVisibility.Show)
            {
                _boostGauge.Draw(this, gameTime);
            }
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public Vector2 SetAvatarToStartPosition(Microsoft.Xna.Framework.Rectangle uiBounds, PlayerIndex thePlayerIndex)
        {
            int offset;
            // The main player starts 40 pixels left of centre, the other 40 right. On a 1280-wide
            // viewport that is X = 600 or 680, 100 pixels below the safe area's top.
            if (thePlayerIndex == this._myAppDataSingle.TheGame.MainPlayer.Controller) { offset = -40; } else { offset = 40; }
            Position = new Vector2(_myAppDataSingle.TheGame.GraphicsDevice.Viewport.Width / 2 + offset, uiBounds.Y + 100);

            return Position;
        }
        public void SetBoostGaugeState(BoostGaugeState theState)
        {
            _boostGaugeState = theState;
        }
        //————————————————————————————————————————————————————————————————————————————————————————————————————
        public void StartEffectCountDown(int seconds)
        {
            // Assumes 60 Updates per second: 5 seconds becomes 300 ticks.
            EffectTicksRemaining = seconds * 60;
        }
        public void StopEffectCountDown()
        {
            EffectTicksRemaining = 0;
        }
    }
}
