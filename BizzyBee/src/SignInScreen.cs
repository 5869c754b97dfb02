/*
 * Opens the sign-in guide once, waits until it closes, then raises ScreenFinished and removes
 * itself. paneCount and onlineOnly are passed to Guide.ShowSignIn and default to 1 and true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace BizzyBee
{
    public class SignInScreen : BackgroundScreen 
    {
        public int paneCount = 1;
        public bool onlineOnly = true;

        public SignInScreen()
        {

        }

        public SignInScreen(int paneCount, bool onlineOnly)
        {
            this.paneCount = paneCount;
            this.onlineOnly = onlineOnly;
        }

        ScreenFinished _screenFinished;

        public event ScreenFinished ScreenFinished
        {
            add { _screenFinished += value; }
            remove { _screenFinished -= value; }
        }

        public override void Initialize()
        {
            IsPopup = false;
            base.Initialize();
        }

        /// <summary>
        /// GuideShown moves the screen through three stages: open the guide, wait while it is
        /// visible, and finish once it has closed. If another guide is already visible when this
        /// screen starts, no branch matches, so the screen waits until that guide closes before
        /// opening its own.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            //Show the Guide
            if (!GuideShown && !Guide.IsVisible)
            {
                Guide.ShowSignIn(paneCount, onlineOnly);
                GuideShown = true;
            }
            else if (GuideShown && Guide.IsVisible)
            {
                //Do Nothing
            }
            else if (GuideShown && !Guide.IsVisible)
            {
                //Guide has ended, return to the game
                if (!(Guide.IsVisible))
                {
                    // The handler is invoked only when there are subscribers.
                    if (_screenFinished != null) _screenFinished();
                    this.ExitScreen();
                }                
            }            
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Starts false, so the first update opens the guide.
        /// </summary>
        bool GuideShown;
    }
}
