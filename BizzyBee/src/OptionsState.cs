/*
 * Holds the chosen settings (each player's input mode, FX and music levels, vibration), plus the
 * OptionsSet callback type that receives them.
 */
using Microsoft.Xna.Framework;
using XmlContentFlower;



namespace BizzyBee
{
    public delegate void OptionsSet(OptionsState state);
    public struct OptionsState
    {
        public InputMode _playerOneInputMode;
        public InputMode _playerTwoInputMode;
        public float _fXLevel;
        public float _musicLevel ;
        public bool _useVibration;
    }
  
}
