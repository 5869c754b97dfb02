/*
 * Lists the bee power-up kinds, with None as the first, zero-valued member.
 */
namespace BizzyBee
{
    public enum BeePowerUps
    {
        None,
        Enlarge,
        Shrink,
        Slow,
        Fast,
        Blink,
        SlowDown,
        SpeedUp,
        FillBoost,
        Invisible



    }
}
