/*
 * A single-value state enum for stage-selection flowers.
 */
namespace BizzyBee
{
    public enum StageFlowerCurrentState
    {
        StageSelection
    }

}
