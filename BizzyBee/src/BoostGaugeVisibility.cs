/*
 * A two-state flag that chooses whether the boost gauge is shown or hidden.
 */
namespace BizzyBee
{
    public enum BoostGaugeVisibility
    {
        Show,
        Hide
        
    }
}
