// Build-time writer for GameDialog: the counterpart of XmlContentGameDialog.GameDialogContentReader.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using XmlContentGameDialog;

namespace ContentPipeline
{
    [ContentTypeWriter]
    public class GameDialogContentWriter : ContentTypeWriter<GameDialog>
    {
        /// <summary>
        /// Null strings are written as empty ones, since writing a null string throws; a loaded
        /// dialog then gets empty text instead of null.
        /// </summary>
        protected override void Write(ContentWriter output, GameDialog value)
        {
            // Same order as the reader: string, Int16, string.
            output.Write(value.TextTag ?? string.Empty);
            output.Write(value.TextId);
            output.Write(value.TextMessage ?? string.Empty);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // Must match the reader's namespace, class and assembly exactly, or the built asset
            // cannot find its reader when loaded.
            return "XmlContentGameDialog.GameDialogContentReader, XmlContentGameDialog";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            // Type that the built asset loads as at runtime.
            return "XmlContentGameDialog.GameDialog, XmlContentGameDialog";
        }
    }
}
