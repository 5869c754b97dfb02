// Build-time writer for FlowerXml: the counterpart of XmlContentFlower.FlowerXmlContentReader.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using XmlContentFlower;

namespace ContentPipeline
{
    /// <summary>
    /// Lets the content pipeline find this class as the writer used when FlowerXml is built into
    /// compiled content.
    /// </summary>
    [ContentTypeWriter]
    public class FlowerXmlContentWriter : ContentTypeWriter<FlowerXml>
    {
        protected override void Write(ContentWriter output, FlowerXml value)
        {
            // Same order as the reader: Vector2, Int16, Int32, string, Vector2, Color x3.
            output.Write(value.DrawPosition);
            output.Write(value.PetalCount);
            output.Write(value.FlowerType);
            // A null description is written as an empty string, since writing a null string
            // throws; the reader then gets empty text back.
            output.Write(value.FlowerDesc ?? string.Empty);
            output.Write(value.StemPositionAdjustment);
            output.Write(value.PetColor);
            output.Write(value.HitColor);
            output.Write(value.StgColor);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // Assembly-qualified name of the runtime reader; renaming the reader, its namespace or
            // its assembly breaks loading unless this string changes too.
            return "XmlContentFlower.FlowerXmlContentReader, XmlContentFlower";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            // Type that the built asset loads as at runtime, from the same assembly as the reader.
            return "XmlContentFlower.FlowerXml, XmlContentFlower";
        }
    }
}
