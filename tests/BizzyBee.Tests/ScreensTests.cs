/*
 * Walks the menus with pad presses to check the help and credits screens, the songs they play and
 * the buttons that leave them. It also adds screens straight to the screen manager and checks how
 * each one closes. IsPlaying compares the active song against the instance the content manager
 * loads. Once a screen should close, each check waits until that screen is absent from the
 * manager's list, which is a stronger condition than it merely no longer being on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SafeArea;
using XmlContentGameDialog;
using Xunit;

namespace BizzyBee.Tests
{
    public class ScreensTests : GameDriver
    {
        /// <summary>
        /// Moves down item times from wherever the cursor is, then selects.
        /// </summary>
        void OpenMenuItem(int item)
        {
            for (int i = 0; i < item; i++)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
        }

        void StartToMenu()
        {
            AttachPad(PlayerIndex.One);
            Press(Buttons.Start);
            UntilTop<MenuScreen>();
        }

        bool IsPlaying(string song)
        {
            // ContentManager.Load caches assets, so a reference comparison with the loaded Song
            // identifies the active song.
            return On(() => MediaPlayer.Queue.ActiveSong == Game.Content.Load<Song>("Audio/Songs/" + song) && MediaPlayer.State == MediaState.Playing);
        }

        [Fact]
        public void HowToPlayShowsTheHelpPagesAndBOrBackReturnsToTheMenu()
        {
            StartToMenu();
            foreach (Buttons leave in new[] { Buttons.B, Buttons.Back })
            {
                // The menu keeps its cursor on the help entry after B, so the second round opens
                // help with A alone.
                OpenMenuItem(leave == Buttons.B ? 3 : 0);
                UntilTop<HelpScreen>();
                Assert.True(IsPlaying("HelpScreen"));
                HelpScreen help = Top<HelpScreen>();
                var pages = On(() => Field<List<GameDialog>>(help, "_helpPages"));
                // Tags are sorted on both sides, so only the set of pages matters, not their
                // order.
                Assert.Equal(On(() => Game.Content.Load<List<GameDialog>>("Dialog/HelpTextSet").Select(p => p.TextTag).OrderBy(t => t)),
                    pages.Select(p => p.TextTag).OrderBy(t => t));
                // More than one page is needed for A to advance _activePage to 1.
                Assert.True(pages.Count > 1);
                Press(Buttons.A);
                Assert.Equal(1, On(() => Field<int>(help, "_activePage")));

                Press(leave);
                Until(() => !Game.screenManager.GetScreens().Any(s => s is HelpScreen));
                Assert.IsType<MenuScreen>(Top<GameScreen>());
                Assert.True(IsPlaying("MenuScreen"));
            }
        }

        [Fact]
        public void CreditsFadeThroughEachEntryAndABOrBackReturnsToTheMenu()
        {
            StartToMenu();
            foreach (Buttons leave in new[] { Buttons.A, Buttons.B, Buttons.Back })
            {
                OpenMenuItem(4);
                UntilTop<CreditsScreen>();
                CreditsScreen credits = Top<CreditsScreen>();
                // Only the first round checks the contents and the fade timing; the later rounds
                // check only the leaving buttons.
                if (leave == Buttons.A)
                {
                    Assert.True(IsPlaying("CreditsScreen"));
                    var entries = On(() => Field<System.Collections.IList>(credits, "_creditsText"));
                    // Each entry in the Credits dialog content becomes one credit entry.
                    Assert.Equal(On(() => Game.Content.Load<List<GameDialog>>("Dialog/Credits").Count), entries.Count);
                    Assert.Equal(0, On(() => Field<int>(credits, "_activeCredit")));
                    // The first entry fades out over 4 s, then the next one fades in.
                    Until(() => Field<int>(credits, "_activeCredit") == 1, 400);
                }
                Press(leave);
                Until(() => !Game.screenManager.GetScreens().Any(s => s is CreditsScreen));
                Assert.IsType<MenuScreen>(Top<GameScreen>());
            }
        }

        [Fact]
        public void ScreensMadeForCallersWorkWhenAdded()
        {
            StartToMenu();
            // Two frames after each AddScreen let the new screen become active before input
            // arrives.
            void Add(GameScreen screen) { On(() => Game.screenManager.AddScreen(screen)); Frames(2); }

            // Closes when its pad is connected again.
            Add(new ControllerDisconnectScreen(PlayerIndex.Two));
            // Pad two is not attached yet, so the screen stays on top.
            Frames(5);
            Assert.IsType<ControllerDisconnectScreen>(Top<GameScreen>());
            AttachPad(PlayerIndex.Two);
            Until(() => !Game.screenManager.GetScreens().Any(s => s is ControllerDisconnectScreen));

            // A on any pad fails back to a lone main menu.
            Add(new NetworkErrorScreen(new Exception("lost")));
            Press(Buttons.A, PlayerIndex.Two);
            // All screens being MenuScreen, together with the Single check, means exactly one
            // screen remains: the main menu.
            Until(() => Game.screenManager.GetScreens().All(s => s is MenuScreen));
            Assert.Single(On(() => Game.screenManager.GetScreens()));

            // Only the main player's A returns to the menu.
            Add(new DebugErrorScreen(new Exception("bug"), TextHelper.TextAlignment.Top, true));
            // Pad two's A is ignored here, unlike on the network error screen.
            Press(Buttons.A, PlayerIndex.Two);
            Assert.IsType<DebugErrorScreen>(Top<GameScreen>());
            Press(Buttons.A);
            Until(() => !Game.screenManager.GetScreens().Any(s => s is DebugErrorScreen));
            Assert.IsType<MenuScreen>(Top<GameScreen>());

            // Reports the chosen item, or -1 on cancel, then closes.
            var reported = new List<string>();
            // A fresh menu each round, so four downs reach index 4 both times; A reports it, and B
            // reports -1 through MenuCanceled.
            foreach (Buttons choice in new[] { Buttons.A, Buttons.B })
            {
                var menu = new GamePlayMenu();
                menu.MenuOptionSelected += i => reported.Add("selected " + i);
                menu.MenuCanceled += i => reported.Add("canceled " + i);
                Add(menu);
                for (int i = 0; i < 4; i++)
                    Press(Buttons.DPadDown);
                Press(choice);
                Until(() => !Game.screenManager.GetScreens().Contains(menu));
            }
            Assert.Equal(new[] { "selected 4", "canceled -1" }, reported);

            // The overlay is only required to draw for ten frames without the game exiting.
            On(() => Game.Components.Add(new SafeAreaOverlay(Game)));
            Frames(10);
            Assert.False(HasExited);
        }
    }
}
