using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    /// <summary>
    /// A flower made of petals, a stigma and a smiley face. Five state objects are created once and
    /// reused, and Draw, Update and KillGraphics forward to the current one.
    /// </summary>
    public class Flower
    {
        #region Private Variables

        /// <summary>
        /// Singleton instance of AppDataSingle to get all shared/common app wide components like content, spritebatch, etc.
        /// </summary>
        private AppDataSingle _myAppDataSingle;

        /// <summary>
        /// The current state of the flower
        /// </summary>
        private IFlowerState _flowerState;

        /// <summary>
        /// The petals of the flower
        /// </summary>
        private List<Petal> _petalList;
        /// <summary>
        /// The stigma of the flower
        /// </summary>
        private Stigma _theStigma;

        /// <summary>
        /// The sprite batch used to draw the flower
        /// </summary>
        private SpriteBatch _batch;

        #endregion Private Variables

        #region Flower State Variables

        /// <summary>
        /// Represents the current state of the flower as chosen by the Flower Manager class
        /// </summary>
        public IFlowerState State
        {
            // The setter accepts any IFlowerState, not only the five objects this flower created.
            get { return _flowerState; }
            set { _flowerState = value; }
        }

        /// <summary>
        /// FLOWER ANIMATION STATE:  Start Up
        /// This is the first stage of the flower animation pattern.  It draws in the petals at the beginning
        /// of game play.
        /// </summary>
        private IFlowerState _stateStartUp;

        /// <summary>
        /// FLOWER ANIMATION STATE:  Ready
        /// This is the middle state of the flower animation pattern.  It is called after startup succeeds.
        /// </summary>
        private IFlowerState _stateReady;

        /// <summary>
        /// FLOWER ANIMATION STATE:  Harvest
        /// This is the last state of the flower animation pattern.
        /// </summary>
        private IFlowerState _stateHarvest;

        /// <summary>
        /// FLOWER ANIMATION STATE:  Complete
        /// This is the ending state.
        /// </summary>
        private IFlowerState _stateComplete;

        /// <summary>
        /// FLOWER ANIMATION STATE:  Inbetween
        /// This is state is used between Ready and Harvest
        /// </summary>
        private IFlowerState _stateInbetween;

        #endregion Flower State Variables

        #region Properties

        /// <summary>
        /// Unique key identifying this flower
        /// </summary>
        public Guid Id { get; set; }

        private Vector2 _position;

        /// <summary>
        /// The position of the flower relative to upper left of screen.  Not flower itself.
        /// </summary>
        public Vector2 Position
        {
            get { return _position; }
        }

        private float _scale;

        /// <summary>
        /// Scaling value for the flower object
        /// </summary>
        public float Scale
        {
            get { return _scale; }   
        }        

        private int _flowerType;

        public int FlowerType
        {
            get { return _flowerType; }
        }

        private string _flowerDesc;

        public string FlowerDesc
        {
            get { return _flowerDesc; }
        }

        /// <summary>
        /// The drawing sprite batch for this Flower
        /// </summary>
        public SpriteBatch Batch
        {
            get { return _batch; }   
        }

        /// <summary>
        /// List of petals for this Flower, private member 
        /// </summary>
        public List<Petal> PetalList
        {
            get { return _petalList; }
        }

        /// <summary>
        /// The Stigma object the represents the animated scale that orbits the flower
        /// </summary>
        public Stigma FlowerStigma
        {
            get { return _theStigma; }
        }
        
        /// <summary>
        /// Property to track the last petal clicked by player
        /// </summary>
        public Guid LastPetal { get; set; }

        private SmileyFace _smileyFace;

        public SmileyFace FlowerSmileyFace
        {
            get { return _smileyFace; }
        }

        /// <summary>
        /// Pollen burst that is trigger when petal is hit
        /// </summary>
        public PollenPuffParticleSystem PollenPuff { get; set; }

        #endregion Properties

        #region Public Class Methods

        /// <summary>
        /// Changes flower state to StartUp
        /// </summary>
        public void SetStateToStartUp()
        {
            _flowerState = _stateStartUp;
        }

        /// <summary>
        /// Changes flower state to Ready
        /// </summary>
        public void SetStateToReady()
        {
            _flowerState = _stateReady;
        }

        /// <summary>
        /// Changes flower state to Harvest
        /// </summary>
        public void SetStateToHarvest()
        {
            _flowerState = _stateHarvest;
        }

        /// <summary>
        /// Changes flower state to Complete
        /// </summary>
        public void SetStateToComplete()
        {
            _flowerState = _stateComplete;
        }

        /// <summary>
        /// Changes flower state to InBetween Ready and Harvest
        /// </summary>
        public void SetStateToInbetween()
        {
            _flowerState = _stateInbetween;
        }
        
        /// <summary>
        /// Resets petals, states and smiley face, then goes straight to Ready, skipping the StartUp
        /// frame.
        /// </summary>
        public void ResetFlowerReadyState()
        {
            //reset all of the petals
            foreach (Petal thePetal in _petalList)
            {
                thePetal.ResetPetal();
            }
            //Call the initialize for all of the states
            _stateStartUp.Initialize();
            _stateReady.Initialize();
            _stateHarvest.Initialize();
            _stateComplete.Initialize();
            _stateInbetween.Initialize();
            _smileyFace.Reset();
            //change state to ready
            SetStateToReady();
        }

        #endregion Class Methods

        #region Monogame Routines

        /// <summary>
        /// Flower Constructor
        /// </summary>
        /// <param name="FlowerXmlSettings">The flower settings loaded from XML content</param>
        public Flower(XmlContentFlower.FlowerXml FlowerXmlSettings)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            this.Id = Guid.NewGuid();
                                  
            // Each flower owns a separate SpriteBatch, which its states begin and end themselves.
            _batch = new SpriteBatch(_myAppDataSingle.TheGame.GraphicsDevice);
            _position = FlowerXmlSettings.DrawPosition;                     
            // The scale stays at 1, and petals are created at half of it.
            _scale = 1f;

            _flowerType = FlowerXmlSettings.FlowerType;
            _flowerDesc = FlowerXmlSettings.FlowerDesc;

            _petalList = new List<Petal>();

            // Must follow the assignments of _position and _flowerType, because PopulatePetalList
            // reads both.
            PopulatePetalList(FlowerXmlSettings.PetColor, FlowerXmlSettings.HitColor, FlowerXmlSettings.PetalCount);

            string stigmaFileName = TextHelper.GetContentFileNameSuffix(this.FlowerType);
            _theStigma = new Stigma(FlowerXmlSettings.StgColor, 0f, _position, _scale, stigmaFileName);
            _theStigma.LoadContent(_myAppDataSingle.TheGame.Content);

            // Random.Next excludes its upper bound, so the smiley number is 2 to 6.
            int smileyFileNum = _myAppDataSingle.RandomNumber.Next(2, 7);                      
            string smileyFileName = OtherHelper.GetSmileyFileNameSuffix(smileyFileNum);
            _smileyFace = new SmileyFace(Color.White, 0f, _position, _scale, smileyFileName,true);
            _smileyFace.LoadContent(_myAppDataSingle.TheGame.Content);

            // States are built only after the petals, stigma and smiley face exist, because they
            // act on this flower. Until SetStateToStartUp runs, _flowerState is null, and Draw or
            // Update would throw.
            _stateStartUp = new FlowerStateStartUp(this);            
            _stateReady = new FlowerStateReady(this);
            _stateHarvest = new FlowerStateHarvest(this);
            _stateComplete = new FlowerStateComplete(this);
            _stateInbetween = new FlowerStateInbetween(this);

            // Every flower begins in StartUp, which draws one frame and then switches to Ready.
            SetStateToStartUp();
        }

        /// <summary>
        /// Creates petal objects, colors them and adds them to petal list
        /// </summary>
        private void PopulatePetalList(Color PetalColor, Color HitColor, int PetalCount)
        {
            //Needed to be able to set petal array to size passed in
            _petalList.Clear();
            _petalList.TrimExcess();
            // Capacity is used as the petal count from here on, both for the loop and in
            // AreAllPetalsHit. A negative PetalCount throws when Capacity is set.
            _petalList.Capacity = PetalCount;

            //Petal being created
            Petal petalTmp;
            float radianToDraw = 0;
            // Even division of the circle. For example, 5 petals give 72° steps and 7 petals about
            // 51.4° steps.
            float degreesPerPetal = 360f / _petalList.Capacity;

            //Name of the file to draw
            string fileNameSuffix = TextHelper.GetContentFileNameSuffix(this.FlowerType);

            //For each petal, determine the radian draw angle, 
            for (int i = 0; i < _petalList.Capacity; i++)
            {
                //Get radian draw angle for each petal
                radianToDraw = MathHelper.ToRadians(i * degreesPerPetal);

                //Create the petal with the flower colors
                petalTmp = new Petal(PetalColor, HitColor, radianToDraw, _position, _scale / 2f, fileNameSuffix);
                petalTmp.LoadContent(_myAppDataSingle.TheGame.Content);

                //Add new Petal to petal array list
                _petalList.Add(petalTmp);
            }
        }

        /// <summary>
        /// Render the flower
        /// </summary>
        /// <param name="gameTime">The time elapsed node</param>
        public void Draw(GameTime gameTime)
        {            
            _flowerState.Draw(gameTime);
        }

        public void KillGraphics()
        {
            _flowerState.KillGraphics();
        }

        /// <summary>
        /// Method to handle all state update animation + sound processing
        /// </summary>
        /// <param name="gameTime">The time elapsed node</param>
        public void Update(GameTime gameTime)
        {
            // The state updates before the petals, so petal updates see any change the state made
            // this frame.
            _flowerState.Update(gameTime);

            foreach (Petal thePetal in _petalList)
            {
                thePetal.Update(gameTime);
            }
            
        }      
        /// <summary>
        /// Returns number of hit petals as an integer
        /// </summary>
        /// <returns>An integer representing the number of petals that have been hit so far</returns>
        public int GetPetalHitCount()
        {
            int cnt = 0;

            foreach (Petal petalTmp in _petalList)
            {
                if (petalTmp.PetalHit == true)
                {
                    cnt++;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Loops through petal list and returns true if all petals are hit, false if not
        /// </summary>
        /// <returns>Returns true if all petals are hit false</returns>
        public bool AreAllPetalsHit()
        {
            bool Result = false;

            // This holds only while Capacity equals the number of petals, as set in
            // PopulatePetalList. Anything that adds to the list can grow Capacity and break the
            // match.
            if (GetPetalHitCount() == _petalList.Capacity)
            {
                Result = true;
            }
            else
            {                
                Result = false;
            }

            return Result;
        }

        #endregion Monogame Routines
    }
}
