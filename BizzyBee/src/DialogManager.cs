namespace BizzyBee
{
    /// <summary>
    /// The game's dialog store. The game builds one and keeps it in AppDataSingle; the screens
    /// load their own dialog from content.
    /// </summary>
    public class DialogManager
    {
    }
}
