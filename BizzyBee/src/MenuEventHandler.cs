namespace BizzyBee
{
    /// <summary>
    /// This is how the MenuChanged event is used.
    /// </summary>
    public delegate void MenuEventHandler(int selection);
    
}
