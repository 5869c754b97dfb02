/*
 * Drives the running game with simulated gamepad input through the title screen and main menu, and
 * checks that built content loads to match its source XML. Each test gets its helpers from
 * GameDriver. The menu tests call OpenMenu first and read entries through MenuItems. ContentXml
 * finds the source Content folder by climbing up from the test output directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XmlContentFlower;
using XmlContentGameDialog;
using Xunit;

namespace BizzyBee.Tests
{
    public class TitleAndMenuTests : GameDriver
    {
        /// <summary>
        /// Attaches a pad for player one, presses Start and waits until a MenuScreen is on top; the
        /// navigation tests count their presses from the menu this leaves open.
        /// </summary>
        void OpenMenu()
        {
            AttachPad(PlayerIndex.One);
            Press(Buttons.Start);
            UntilTop<MenuScreen>();
        }

        List<string> MenuItems()
        {
            MenuScreen menu = Top<MenuScreen>();
            // Reads the private "_menu" field by name, so renaming that field in MenuScreen breaks
            // this helper.
            return On(() => Field<MenuComponent>(menu, "_menu").MenuItems.ToList());
        }

        [Fact]
        public void StartOnAnyPadSignsInLocallyAndOpensTheMenu()
        {
            // Before any input, the title screen is on top, the viewport is 1280 by 720 and music
            // is playing.
            Assert.IsType<StartScreen>(Top<GameScreen>());
            Assert.Equal(new Rectangle(0, 0, 1280, 720), On(() => Game.GraphicsDevice.Viewport.Bounds));
            Assert.Equal(MediaState.Playing, On(() => MediaPlayer.State));

            OpenMenu();

            Assert.True(On(() => Game.MainPlayer.IsPlaying));
            Assert.Equal(PlayerIndex.One, On(() => Game.MainPlayer.Controller));
            // After sign-in, neither the title screen nor the sign-in screen remains in the screen
            // list.
            Assert.DoesNotContain(On(() => Game.screenManager.GetScreens()), s => s is StartScreen || s is SignInScreen);
        }

        [Fact]
        public void MenuMovesChoosesAndGoesBackToTheTitle()
        {
            OpenMenu();
            Assert.Equal(new[] { "One Player Game", "Two Player Game", "Options", "How To Play", "Credits", "Exit",
                "Purchase Game, unlock all levels" }, MenuItems());

            // Three presses down from the first entry move from 0 through 1 and 2 to index 3, "How
            // To Play", so A opens the HelpScreen.
            Press(Buttons.DPadDown);
            Press(Buttons.DPadDown);
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            UntilTop<HelpScreen>();
            Press(Buttons.B);
            UntilTop<MenuScreen>();

            // B on the menu itself goes back to the title screen.
            Press(Buttons.B);
            UntilTop<StartScreen>();
        }

        [Fact]
        public void PurchaseRunsItsStepsAndTheGameStaysATrial()
        {
            OpenMenu();
            // The test relies on one press up from the first entry wrapping to the last one, the
            // purchase item at index 6.
            Press(Buttons.DPadUp);
            Press(Buttons.A);
            // Three frames pass before checking that the request flag is cleared, trial mode holds
            // and all seven entries remain.
            Frames(3);

            MenuScreen menu = Top<MenuScreen>();
            Assert.False(On(() => Field<bool>(menu, "_purchaseRequested")));
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(7, MenuItems().Count);
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            OpenMenu();
            // Under the same wrap, two presses up reach index 5, "Exit".
            Press(Buttons.DPadUp);
            Press(Buttons.DPadUp);
            Hold(Buttons.A, true);
            // Polls at most 100 times at 50 ms each, about five seconds, and stops early once the
            // game has exited.
            for (int wait = 0; wait < 100 && !HasExited; wait++)
                System.Threading.Thread.Sleep(50);

            Assert.True(HasExited);
        }

        static XElement ContentXml(string asset)
        {
            string dir = System.AppContext.BaseDirectory;
            // If no parent holds a BizzyBee folder, GetDirectoryName finally returns null and
            // Path.Combine throws.
            while (!Directory.Exists(Path.Combine(dir, "BizzyBee")))
                dir = Path.GetDirectoryName(dir);
            return XElement.Load(Path.Combine(dir, "BizzyBee", "Content", asset + ".xml"));
        }

        [Fact]
        public void BuiltStageAndDialogDataLoadAsWritten()
        {
            List<FlowerXml> flowers = On(() => Game.Content.Load<List<FlowerXml>>("Stages/StageMap1"));
            List<XElement> flowerItems = ContentXml("Stages/StageMap1").Descendants("Item").ToList();
            Assert.Equal(flowerItems.Count, flowers.Count);
            // Flowers are matched to Item elements by index, so the built list and the source XML
            // must keep the same order.
            for (int i = 0; i < flowers.Count; i++)
            {
                XElement item = flowerItems[i];
                FlowerXml flower = flowers[i];
                // Vectors compare as "X Y" text, so X 10 and Y 20 must appear in the source as "10
                // 20".
                Assert.Equal((string)item.Element("DrawPosition"), flower.DrawPosition.X + " " + flower.DrawPosition.Y);
                Assert.Equal((short)item.Element("PetalCount"), flower.PetalCount);
                Assert.Equal((int)item.Element("FlowerType"), flower.FlowerType);
                Assert.Equal((string)item.Element("FlowerDesc"), flower.FlowerDesc);
                Assert.Equal((string)item.Element("StemPositionAdjustment"), flower.StemPositionAdjustment.X + " " + flower.StemPositionAdjustment.Y);
                // Colors are rebuilt as ARGB hex, so A 255, R 0, G 128, B 16 must appear in the
                // source as "FF008010", in uppercase.
                Assert.Equal((string)item.Element("PetColor"), flower.PetColor.A.ToString("X2") + flower.PetColor.R.ToString("X2") + flower.PetColor.G.ToString("X2") + flower.PetColor.B.ToString("X2"));
                Assert.Equal((string)item.Element("StgColor"), flower.StgColor.A.ToString("X2") + flower.StgColor.R.ToString("X2") + flower.StgColor.G.ToString("X2") + flower.StgColor.B.ToString("X2"));
            }

            List<GameDialog> credits = On(() => Game.Content.Load<List<GameDialog>>("Dialog/Credits"));
            // Credits compare as "tag|id|message" strings in sequence, so count, order and every
            // field must agree.
            Assert.Equal(ContentXml("Dialog/Credits").Descendants("Item")
                .Select(item => (string)item.Element("TextTag") + "|" + (short)item.Element("TextId") + "|" + (string)item.Element("TextMessage")),
                credits.Select(dialog => dialog.TextTag + "|" + dialog.TextId + "|" + dialog.TextMessage));
        }
    }
}
