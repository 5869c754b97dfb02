/*
 * Rebuilds dialog entries from compiled XNA content: the reader creates a fresh GameDialog, fills
 * its tag, 16-bit id and message from the binary stream, and returns it.
 */
using Microsoft.Xna.Framework.Content;

namespace XmlContentGameDialog
{
    public class GameDialog
    {
        private string _textTag;
        private short _textId;
        private string _textMessage;

        public string TextTag { get => _textTag; set => _textTag = value; }
        public short TextId { get => _textId; set => _textId = value; }
        public string TextMessage { get => _textMessage; set => _textMessage = value; }
    }

    public class GameDialogContentReader : ContentTypeReader<GameDialog>
    {
        protected override GameDialog Read(ContentReader input, GameDialog existingInstance)
        {
            GameDialog gameDialog = new GameDialog();
            // The reads must match the written order and types (string, Int16, string), or every
            // later value comes out misaligned.
            gameDialog.TextTag = input.ReadString();
            gameDialog.TextId = input.ReadInt16();
            gameDialog.TextMessage = input.ReadString();
            return gameDialog;
        }
    }
}
