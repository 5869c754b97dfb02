/*
 * Selects a player's control layout, Normal or Southpaw, which OptionsState stores per player.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using GameStateManagement;

namespace BizzyBee
{
    public enum InputMode { Normal, Southpaw }



}
