/*
 * Builds and draws one selectable flower from XML settings. The constructor lays out evenly
 * rotated petals and loads a stigma, a level-dependent smiley face and a level-numbered stem
 * texture through the game's content manager. Each flower owns its own SpriteBatch, so Draw opens
 * and closes a batch around its parts. StageSelected, StageNumber and LastPetal are plain settable
 * state for callers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using XmlContentFlower;
using XmlContentGameDialog;

namespace BizzyBee
{
    public class ChooseStageFlower
    {
        private AppDataSingle _myAppDataSingle;

        public Guid Id { get; set; }
        private SpriteBatch _batch;
        private Vector2 _position;
        private float _scale;
        private int _flowerType;
        private string _flowerDesc;
        private List<Petal> _petalList;
        private Color _stemColor = Color.White;
        private Stigma _theStigma;
        private Texture2D _theStem;
        private Vector2 _stemPosition;
        private SmileyFace _smileyFace;


        public Vector2 Position { get { return _position; } }
        public float Scale { get { return _scale; } }
        public int FlowerType { get { return _flowerType; } }
        public string FlowerDesc { get { return _flowerDesc; } }
        public SpriteBatch Batch { get { return _batch; } }
        public List<Petal> PetalList { get { return _petalList; } }
        public Stigma FlowerStigma { get { return _theStigma; } }
        public Texture2D Stem { get { return _theStem; } }
        public Vector2 StemPosition { get { return _stemPosition; } }
        public Color StemColor { get { return _stemColor; } }
        public SmileyFace FlowerSmileyFace { get { return _smileyFace; } }

        public Guid LastPetal { get; set; }
        private bool _stageSelected;
        public bool StageSelected { get {return _stageSelected;} set {_stageSelected=value;}}
        public int StageNumber { get; set; }

        /// <summary>
        /// Order matters here: _position and _flowerType must be assigned before PopulatePetalList,
        /// the stem offset and the stigma and smiley set-up, because each of those reads them.
        /// </summary>
        public ChooseStageFlower(FlowerXml FlowerXmlSettings, int Level, int StageSet)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            Id = Guid.NewGuid();
            _batch = new SpriteBatch(_myAppDataSingle.TheGame.GraphicsDevice);

            //Set Flower Data from XML
            _position = FlowerXmlSettings.DrawPosition; 
            // Scale is fixed at 1 regardless of the XML; petals are built at half of it (0.5),
            // while the stigma and smiley use it in full.
            _scale = 1.00f;
            _flowerType = FlowerXmlSettings.FlowerType;
            _flowerDesc = FlowerXmlSettings.FlowerDesc;

            //Setup Petal List
            _petalList = new List<Petal>();
            PopulatePetalList(FlowerXmlSettings.PetColor, FlowerXmlSettings.HitColor, FlowerXmlSettings.PetalCount);

            //Stem Postion
            _stemPosition = new Vector2(_position.X + FlowerXmlSettings.StemPositionAdjustment.X, _position.Y + FlowerXmlSettings.StemPositionAdjustment.Y);

            //Set up the Stigma stuff
            string theSuffix = TextHelper.GetContentFileNameSuffix(FlowerType);
            _theStigma = new Stigma(FlowerXmlSettings.StgColor, 0, _position, _scale, theSuffix);
            _theStigma.LoadContent(_myAppDataSingle.TheGame.Content);

            //Set up the SmileyFace!
            //Choosing the Smiley!
            theSuffix = OtherHelper.GetSmileyFileNameSuffix(Level);
            // Unlike the stigma, the smiley's suffix is picked from Level, so the face varies by
            // level while sharing the stigma's colour, position and scale.
            _smileyFace = new SmileyFace(FlowerXmlSettings.StgColor, 0, _position, _scale, theSuffix,false);
            _smileyFace.LoadContent(_myAppDataSingle.TheGame.Content);

            //Load Stem
            // Each level needs its own stem texture, e.g. Level 3 loads
            // "Textures/ChooseStage/FlowerStem_3". If the asset is missing, Content.Load throws.
            _theStem = _myAppDataSingle.TheGame.Content.Load<Texture2D>(ConstantHelper.StemBaseName + Level);

            _stemColor = GetStemColorByStageSet(StageSet);
        }

        Color GetStemColorByStageSet(int StageSet) 
        {
            switch(StageSet)
            {
                case 1:
                    return Color.Yellow;
                case 2:
                    return Color.Yellow;
                case 3:
                    return Color.Yellow;
                default:
                    return Color.Yellow;

            }
        }

        /// <summary>
        /// Capacity is reset to exactly PetalCount and then used as the loop bound. A count of 0
        /// yields no petals, and the infinite increment is never used; a negative count makes the
        /// Capacity setter throw ArgumentOutOfRangeException.
        /// </summary>
        private void PopulatePetalList(Color PetalColor, Color HitColor, int PetalCount)
        {
            _petalList.Clear();
            _petalList.TrimExcess();
            _petalList.Capacity = PetalCount;

            Petal petal;
            //For each petal, adjust rotation and set
            //Determine al pedal angles

            float TheAngle;
            // The circle is split evenly, so 7 petals sit about 51.4 degrees apart.
            float Increment = 360f / _petalList.Capacity;
            TheAngle = 0;

            string theSuffix = TextHelper.GetContentFileNameSuffix(FlowerType);
            for (int i = 0; i < _petalList.Capacity; i++)
            {
                // Angles step evenly from zero in degrees and are then converted: with 4 petals, i
                // runs 0 to 3, giving 0, 90, 180 and 270 degrees, or 0, π/2, π and 3π/2 radians.
                TheAngle = MathHelper.ToRadians(i * Increment);
                // Every petal shares the flower centre and half the flower scale; only the
                // rotation differs between them.
                petal = new Petal(PetalColor, HitColor, TheAngle, _position, _scale / 2, theSuffix);
                petal.LoadContent(_myAppDataSingle.TheGame.Content);
                _petalList.Add(petal);
            }
        }

        public void Draw(GameTime gameTime)
        {
            // Begin with default settings defers sorting, so items appear in call order: stem at
            // the back, then petals, stigma and smiley on top.
            _batch.Begin();

            // The stem is drawn unscaled with its top-left at the flower position plus the XML
            // adjustment, e.g. a flower at (100,200) with adjustment (-10,40) puts it at (90,240).
            _batch.Draw(_theStem, _stemPosition, _stemColor);

            foreach (Petal d in _petalList)
            {
                d.Draw(_batch, gameTime);
            }
            _theStigma.Draw(_batch, gameTime);
            _smileyFace.Draw(_batch, gameTime);

            _batch.End();
        }

        /// <summary>
        /// Only the petals get per-frame updates; the stigma, smiley and stem stay static between
        /// draws.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (Petal p in _petalList)
            {
                p.Update(gameTime);
            }
        }

        
    }
}
