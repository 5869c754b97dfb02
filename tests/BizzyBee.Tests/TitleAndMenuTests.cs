using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BizzyBee.Tests
{
    public class TitleAndMenuTests : GameDriver
    {
        [Fact]
        public void StartOnAnyPadSignsInLocallyAndOpensTheMenu()
        {
            Assert.IsType<StartScreen>(Top<GameScreen>());
            Assert.Equal(1280, On(() => Game.GraphicsDevice.Viewport.Width));
            Assert.Equal(720, On(() => Game.GraphicsDevice.Viewport.Height));
            Assert.Equal(MediaState.Playing, On(() => MediaPlayer.State));

            AttachPad(PlayerIndex.One);
            Press(Buttons.Start);
            UntilTop<MenuScreen>();

            Assert.True(On(() => Game.MainPlayer.IsPlaying));
            Assert.Equal(PlayerIndex.One, On(() => Game.MainPlayer.Controller));
            Assert.DoesNotContain(On(() => Game.screenManager.GetScreens()), s => s is StartScreen || s is SignInScreen);
        }
    }
}
