/*
 * Holds the content asset paths as string constants, each built by joining a folder root with an
 * asset name. The roots nest, so Textures/ is the parent of the Bee, Flower, Background and
 * ChooseStage folders, while Controller, Dialog and Audio sit at the content root. Because these
 * are const, the joined paths are fixed at compile time.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion 

namespace BizzyBee
{
    public class ConstantHelper
    {
        // Bee
        #region Bee
        private const string TextureRoot = "Textures/";
        /// <summary>
        /// Changing TextureRoot or BeeRoot moves every path built from them, since the joined
        /// values are baked in where they are used.
        /// </summary>
        private const string BeeRoot = TextureRoot + "Bee/";        
        public const string BeeImageFilePlayerOne = BeeRoot + "BizzyBeePlayerOne";
        public const string BeeImageFilePlayerTwo = BeeRoot + "BizzyBeePlayerTwo";
        public const string BeeTraceFilePlayerOne = BeeRoot + "HoneyCombTrace";
        public const string BeeTraceFilePlayerTwo = BeeRoot + "BeeTracePlayerTwo";
        #endregion 
        // Flower 
        #region Flower 
        private const string FlowerRoot = TextureRoot + "Flower/";
        /// <summary>
        /// Ends in an underscore, so it is a prefix rather than a complete asset name.
        /// </summary>
        public const string PetalImageFile = FlowerRoot + "daisypetal_";
        public const string StigmaImageFile = FlowerRoot + "daisycenter_";
        /// <summary>
        /// Has the same value as StigmaImageFile, so both names point at the same daisy centre
        /// asset prefix.
        /// </summary>
        public const string SmileyFaceImageFile = FlowerRoot + "daisycenter_";
        #endregion 

        #region Background
        /// <summary>
        /// Public, unlike the other roots, so code outside this class can build background paths
        /// from it.
        /// </summary>
        public const string BackgroundRoot = TextureRoot + "Background/";
        public const string DaisyField = BackgroundRoot + "flowers";
        public const string Clouds = BackgroundRoot + "clouds";
        public const string Corner = BackgroundRoot + "corner";
        public const string Border = BackgroundRoot + "border";
        public const string BackgroundStage1 = BackgroundRoot + "Stage1_Background";
        public const string BackgroundStage2 = BackgroundRoot + "Stage2_Background";
        public const string BackgroundStage3 = BackgroundRoot + "Stage3_Background";
        public const string BackgroundStage4 = BackgroundRoot + "Stage4_Background";
        public const string BackgroundStage5 = BackgroundRoot + "Stage5_Background";
        public const string BackgroundStage6 = BackgroundRoot + "Stage6_Background";
        public const string GameLogoStartScreen = BackgroundRoot + "StartScreen_GameLogo";
        public const string BackgroundStartScreen = BackgroundRoot + "StartScreen_Background";
        public const string BackgroundChooseStage = BackgroundRoot + "ChooseStage_Background";

        #endregion
        #region ChooseStage 
        // ChooseStage 
        private const string ChooseStageRoot = TextureRoot + "ChooseStage/";
        private const string Stem = ChooseStageRoot + "FlowerStems";
        /// <summary>
        /// A prefix ending in an underscore; Stem above lacks the underscore and is a complete
        /// name.
        /// </summary>
        public const string StemBaseName = ChooseStageRoot + "FlowerStem_";
        #endregion

        #region Content File Names
        // FILENAMES for Serializing
        public const string FileNameBestTimes = "BestTimes";
        /// <summary>
        /// Plain names with no folder root, used as file names for serialized data rather than as
        /// content paths.
        /// </summary>
        public const string FileNameOptions = "Options";

        #endregion 
        #region Controller 
        /// <summary>
        /// Sits at the content root rather than under Textures/, so these images live outside the
        /// texture folder.
        /// </summary>
        private const string XboxControllerRoot = "Controller/";
        public const string XboxControllerButtonA = XboxControllerRoot + "xboxControllerButtonA";
        public const string XboxControllerButtonB = XboxControllerRoot + "xboxControllerButtonB";
        public const string XboxControllerButtonX = XboxControllerRoot + "xboxControllerButtonX";
        public const string XboxControllerButtonY = XboxControllerRoot + "xboxControllerButtonY";
        public const string Controller = XboxControllerRoot + "Controller";
        public const string ControllerInputSchemeNormal = XboxControllerRoot + "ControllerInputSchemeNormal";
        public const string ControllerInputSchemeSouthpaw = XboxControllerRoot + "ControllerInputSchemeSouthpaw";
        #endregion 
        #region Triggerbutton 
        /// <summary>
        /// The arrow textures sit directly in Textures/ with no subfolder.
        /// </summary>
        public const string TriggerArrowRight = TextureRoot + "ArrowRight";
        public const string TriggerArrowLeft = TextureRoot + "ArrowLeft";

        #endregion
        #region Dialog 
        /// <summary>
        /// Dialog paths also start at the content root.
        /// </summary>
        private const string DialogRoot = "Dialog/";
        public const string CreditsText = DialogRoot + "Credits";
        public const string HelpTextSet = DialogRoot + "HelpTextSet";
        #endregion 
        #region Audio 
        public const string AudioRoot = "Audio/";
        public const string GeneralRoot = AudioRoot + "General/";
		public const string BeesRoot = AudioRoot + "Bees/";
		public const string TalkingFlowersRoot = AudioRoot + "TalkingFlowers/";
		public const string PowerUpsRoot = AudioRoot + "PowerUps/";
		/// <summary>
		/// AudioManager builds its load paths from string literals with the same text as these
		/// roots, so changing a root here does not move those loads.
		/// </summary>
		public const string FlowerHitsRoot = AudioRoot + "FlowerHits/";
		public const string AmibientRoot = AudioRoot + "AmbientLoops/";
		public const string SongsRoot = AudioRoot + "Songs/";
		#endregion 
    }
}
