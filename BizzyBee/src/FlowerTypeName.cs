/*
 * Numbers the flower varieties from 1: plain kinds first, then kinds named after power-ups.
 */
namespace BizzyBee
{
    public enum FlowerTypeName
    {
        Plain = 1,
        ThickPetal = 2,
        Pointy = 3,
        Shrink = 4,
        Enlarge  = 5,
        SlowDown = 6,
        SpeedUp = 7,
        FillBoost = 8,
        Invisible = 9

    }
}
