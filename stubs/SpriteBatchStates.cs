// Stand-in for XNA 3.1's sprite-state API: maps the old Begin overloads onto MonoGame's Begin.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { AlphaBlend, Additive }

    public enum SaveStateMode { SaveState }

    public static class SpriteBatchStates
    {
        public static void Begin(this SpriteBatch batch, SpriteBlendMode blendMode)
        {
            batch.Begin(SpriteSortMode.Deferred, ToBlendState(blendMode));
        }

        /// <summary>
        /// stateMode is ignored here, so device state is not saved and restored as XNA 3.1 did.
        /// </summary>
        public static void Begin(this SpriteBatch batch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            batch.Begin(sortMode, ToBlendState(blendMode));
        }

        static BlendState ToBlendState(SpriteBlendMode blendMode)
        {
            return blendMode == SpriteBlendMode.Additive ? BlendState.Additive : BlendState.AlphaBlend;
        }
    }
}
