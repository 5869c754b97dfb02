/*
 * Numbers the stage flower kinds from 1, matching FlowerTypeName's first three values.
 */
namespace BizzyBee
{
    public enum StageFlowerTypeName
    {
        Plain = 1,
        ThickPetal = 2,
        Pointy = 3
    }
}
