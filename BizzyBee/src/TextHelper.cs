/*
 * Static helpers for text on screen. They draw a label with an optional button icon at the bottom
 * of a safe area and draw multi-line text aligned and optionally word-wrapped inside a rectangle.
 * They also give a pulsing colour and map flower types and player counts to strings.
 * DrawStringWrapText splits the text on newlines and lets ProcessLines rewrap and measure that
 * list in place, then places each line according to the alignment. The drawing methods expect a
 * SpriteBatch the caller has begun, except DrawButtonAtBottomCenter with handleBatch set, which
 * begins and ends the batch itself.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XmlContentFlower;
using XmlContentGameDialog;
#endregion

namespace BizzyBee
{
    public class TextHelper
    {
        #region Define...
        /// <summary>
        /// Also used as the pixel gap between a label and its button in DrawButtonAtBottomCenter.
        /// </summary>
        public const int ScreenHeaderTextDistTop = 10;
        public const string PressStart = "Press Start";
        public const string GameTitle = "Bizzy Bee";
        public const string CompanyName = "Sample Studios";
        public const string Select = "Select";
        public const string ChooseStage = "Choose a location to visit";
        #endregion

        #region Draw Text on Screen
        public static void DrawButtonAtBottomCenter(string TextToDraw, Color TextColor, SpriteFont TextFont,
            Texture2D theButton, Rectangle safeArea, SpriteBatch theBatch, bool handleBatch)
        {
            DrawButtonAtBottomCenter(1, TextToDraw, TextColor, TextFont, theButton, safeArea, theBatch, handleBatch);
        }
        public static void DrawButtonAtBottomCenter(short Line, string TextToDraw, Color TextColor, SpriteFont TextFont,
            Texture2D theButton, Rectangle safeArea, SpriteBatch theBatch, bool handleBatch)
        {
            Vector2 Position;
            int DistanceToButton = ScreenHeaderTextDistTop;
            Vector2 textSize = TextFont.MeasureString(TextToDraw);
            Position = new Vector2( safeArea.X + safeArea.Width / 2, safeArea.Bottom - (Line * (textSize.Y + 5)));
            // Centres the text plus the 10-pixel gap, without the button's width: a 200-pixel-wide
            // label moves 105 pixels left of centre.
            Position.X = Position.X - ((textSize.X + DistanceToButton) / 2);

            // Pass handleBatch false when the caller already has the batch begun, since a second
            // Begin without End would fail.
            if (handleBatch)
            {
                theBatch.Begin();
            }
            theBatch.DrawString(TextFont, TextToDraw, Position, TextColor);

            // Add Button After Text 
            if (theButton != null)
            {
                // The button goes after the text and the gap, 10 pixels lower, drawn at a third of
                // its texture size.
                Position.X = Position.X + TextFont.MeasureString(TextToDraw).X + DistanceToButton;
                Position.Y = Position.Y + 10;
                theBatch.Draw(theButton, Position, null, Color.White, 0f, Vector2.Zero, 0.33f, SpriteEffects.None, 1f);
            }

            if (handleBatch)
            {
                theBatch.End();
            }
        }
        public static void DrawStringText(SpriteBatch sb, SpriteFont fnt, string txt, Vector2 pos, Color col)
        {
            sb.DrawString(fnt, txt, pos, col);
        }
        public static Rectangle DrawStringWrapText(SpriteBatch sb, SpriteFont fnt, string text, Rectangle r, Color col, TextAlignment align, bool performWordWrap, Vector2 offset)
        {
            // Null text draws nothing and returns the input rectangle unchanged.
            if (text == null) return r;

            // Split the lines by the newline character.
            List<string> lines = new List<string>();
            // Splits only on '\n', so text with "\r\n" line ends keeps a '\r' at the end of each
            // line.
            lines.AddRange(text.Split('\n'));

            // Call the ProcessLines method to calculate the dimensions; this
            // returns the dimensions but ALSO modifies the lines collection to
            // match the wrapping (if specified)
            Rectangle realStringBounds = ProcessLines(fnt, r, performWordWrap, lines);
            Vector2 pos = new Vector2(r.X, r.Y);
            int horizontalMode = 0;
            // The Bottom cases align the block to r.Bottom, Left/Middle/Right centre it
            // vertically, and the Top cases keep r.Y. CenterMiddle uses quarters instead of
            // halves: with r.Y 0, r.Height 400 and a block 100 high it starts at y 75, not the
            // centred 150. Both sides use integer division.
            switch (align)
            {
                case TextAlignment.Bottom:
                    pos.Y = r.Bottom - realStringBounds.Height;
                    horizontalMode = 1;
                    break;
                case TextAlignment.BottomLeft:
                    pos.Y = r.Bottom - realStringBounds.Height;
                    horizontalMode = 0;
                    break;
                case TextAlignment.BottomRight:
                    pos.Y = r.Bottom - realStringBounds.Height;
                    horizontalMode = 2;
                    break;
                case TextAlignment.Left:
                    pos.Y = r.Y + (r.Height / 2) - (realStringBounds.Height / 2);
                    horizontalMode = 0;
                    break;
                case TextAlignment.Middle:
                    pos.Y = r.Y + (r.Height / 2) - (realStringBounds.Height / 2);
                    horizontalMode = 1;
                    break;
                case TextAlignment.Right:
                    pos.Y = r.Y + (r.Height / 2) - (realStringBounds.Height / 2);
                    horizontalMode = 2;
                    break;
                case TextAlignment.Top:
                    horizontalMode = 1;
                    break;
                case TextAlignment.TopLeft:
                    horizontalMode = 0;
                    break;
                case TextAlignment.TopRight:
                    horizontalMode = 2;
                    break;
                case TextAlignment.CenterMiddle:
                    pos.Y = r.Y + (r.Height / 4) - (realStringBounds.Height / 4);
                    horizontalMode = 1;
                    break;
            }

            // Loop through each line in the lines array and draw it.
            for (int i = 0; i < lines.Count; i++)
            {
                string curLine = lines[i];
                Vector2 textSize = fnt.MeasureString(curLine);

                // Each line of text is horizontally-aligned based on the
                // specified parameter.
                switch (horizontalMode)
                {
                    case 0: // Left
                        pos.X = r.X;
                        break;
                    case 1: // Center (horizontally)
                        // Centres each line on its own width, so lines of different length line up
                        // on a shared middle.
                        pos.X = r.X + (r.Width / 2) - (textSize.X / 2);
                        break;
                    case 2: // Right
                        pos.X = r.Right - textSize.X;
                        break;
                }

                sb.DrawString(fnt, curLine, pos + offset, col);

                // Advances by the same LineSpacing that ProcessLines added to the height for each
                // line.
                pos.Y += fnt.LineSpacing;
            }

            // Returns the measured block, with X and Y copied from r, the widest line as width and
            // line count times LineSpacing as height, not the drawn position.
            return realStringBounds;
        }
        
        #endregion
        #region Calc Positions
     
        /// <summary>
        /// Wraps by moving the last word of an over-wide line to the following line and measuring
        /// the same index again until it fits. Trace "aa bb cc" too wide: "cc" is inserted as a new
        /// line and the current line becomes "aa bb ". If that is still too wide, the trailing
        /// space is trimmed into remainder, joinToNextLine sends "bb" to the front of the next
        /// line, giving "bb cc", and the current line becomes "aa ".
        /// </summary>
        private static Rectangle ProcessLines(SpriteFont fnt, Rectangle r, bool performWordWrap, List<string> lines)
        {
            Rectangle realStringBounds = r;
            realStringBounds.Width = 0;
            realStringBounds.Height = 0;
            int i = 0;
            bool joinToNextLine = false;
            while (i < lines.Count)
            {
                string curLine = lines[i];
                Vector2 stringDims = fnt.MeasureString(curLine);

                // Width is larger than allotted rectangle
                if (performWordWrap && stringDims.X > r.Width)
                {
                    string remainder = string.Empty;
                    // Keeps a trailing space aside so it can be put back between the moved word
                    // and the next line's text.
                    if (curLine.EndsWith(" "))
                    {
                        remainder = " ";
                        curLine = curLine.TrimEnd();
                    }
                    int lastSpace = curLine.LastIndexOf(" ");

                    if (lastSpace != -1)
                    {
                        string lastWord = curLine.Substring(lastSpace + 1);

                        // On the last line the word is always appended as a new line, whatever
                        // joinToNextLine says.
                        if (i == lines.Count - 1)
                            lines.Add(lastWord);
                        else if (joinToNextLine)
                            lines[i + 1] = lastWord + remainder + lines[i + 1];
                        else
                        {
                            lines.Insert(i + 1, lastWord);
                        }

                        // Further words pulled off this same line are then prepended to the line
                        // just made instead of each getting a new line.
                        joinToNextLine = true;

                        lines[i] = curLine.Substring(0, lastSpace + 1);
                    }
                    else
                    {
                        // A single word with no space cannot be split, so it stays over-wide; it
                        // adds to the height, but its width does not enter realStringBounds.Width.
                        joinToNextLine = false;

                        realStringBounds.Height += fnt.LineSpacing;
                        i++;
                    }
                }
                else
                {
                    joinToNextLine = false;

                    stringDims = fnt.MeasureString(lines[i]);
                    if (stringDims.X > realStringBounds.Width)
                        realStringBounds.Width = (int)stringDims.X;

                    realStringBounds.Height += fnt.LineSpacing;
                    i++;
                }
            }

            return realStringBounds;
        }


        public  enum TextAlignment
        {
            Top, Left, Middle, Right, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, CenterMiddle
        }

        #endregion
        #region Get Colors
        public static Color GetColorTimeShifted(GameTime gameTime, float timeInterval)
        {
            // The cosine is mapped from [-1, 1] to [0, 1], and all four channels share it, so the
            // colour pulses between transparent and opaque white. timeInterval is in radians per
            // second: at 2 one pulse lasts π seconds, and at t = π/4 s the factor is 0.5.
            float factor = (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds * timeInterval);
            factor = (factor + 1) / 2;
            return new Color(factor, factor, factor, factor);
        }
        public static Color GetColorTimeShifted(GameTime gameTime)
        {
            return GetColorTimeShifted(gameTime, 2);
        }
        #endregion
        #region Get Text
        public static string GetContentFileNameSuffix(int flowerType)
        {
            string suffix;
            // Unknown values fall to "type1", the same suffix as Plain.
            switch ((FlowerTypeName)flowerType)
            {
                case FlowerTypeName.Plain:
                    suffix = "type1";
                    break;
                case FlowerTypeName.ThickPetal:
                    suffix = "type2";
                    break;
                case FlowerTypeName.Pointy:
                    suffix = "type3";
                    break;
                case FlowerTypeName.Shrink:
                    suffix = "type4"; 
                    break;
                case FlowerTypeName.Enlarge:
                    suffix = "type5";
                    break;
                case FlowerTypeName.SpeedUp:
                    suffix = "type6";
                    break;
                case FlowerTypeName.SlowDown:
                    suffix = "type7";
                    break;
                case FlowerTypeName.FillBoost:
                    suffix = "type8";
                    break;
                case FlowerTypeName.Invisible:
                    suffix = "type9";
                    break;
                default:
                    suffix = "type1";
                    break;
            }
            return suffix; 
        }
        /// <summary>
        /// Calculate the starting position of the game title
        /// </summary>
        public static Vector2 CalcGameTitlePosition(SpriteFont titleFont, Rectangle uiBounds)
        {
            Vector2 titleSize = titleFont.MeasureString(TextHelper.GameTitle);
            // The title is centred horizontally in uiBounds at a fixed y of 50, whatever the
            // bounds' height.
            return  new Vector2(
                uiBounds.X + uiBounds.Width / 2 - titleSize.X / 2,
                50);

        }
        #endregion
        #region Get Tex
        public static string GetPlayerCountText(int playerCount)
        {
            // Any count other than 2, including 0, gives the one-player text.
            if (playerCount == 2) return "Two Player";
            return "One Player"; 
        }
        #endregion
    }
}
