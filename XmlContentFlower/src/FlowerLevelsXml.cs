/*
 * Holds one flower's data and rebuilds it from compiled content data. The reader reads each field
 * in a fixed order, so the stored data must use the same order and types.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XmlContentFlower
{
    public class FlowerXml
    {
        public Vector2 DrawPosition { get; set; }
        public short PetalCount { get; set; }
        public int FlowerType { get; set; }
        public string FlowerDesc { get; set; }
        public Vector2 StemPositionAdjustment { get; set; }
        public Color PetColor { get; set; }
        public Color HitColor { get; set; }
        public Color StgColor { get; set; }
    }

    public class FlowerXmlContentReader : ContentTypeReader<FlowerXml>
    {
        /// <summary>
        /// This always returns a new FlowerXml and ignores existingInstance.
        /// </summary>
        protected override FlowerXml Read(ContentReader input, FlowerXml existingInstance)
        {
            var content = new FlowerXml();

            content.DrawPosition = input.ReadVector2();
            // This reads 16 bits, matching the short type. Reading any other width would shift
            // every later field.
            content.PetalCount = input.ReadInt16();
            content.FlowerType = input.ReadInt32();
            content.FlowerDesc = input.ReadString();
            content.StemPositionAdjustment = input.ReadVector2();
            content.PetColor = input.ReadColor();
            content.HitColor = input.ReadColor();
            content.StgColor = input.ReadColor();

            return content;
        }
    }
}
