/*
 * Names the lifecycle stages a flower state object reports; FlowerStateComplete returns Complete.
 */
namespace BizzyBee
{
    public enum FlowerCurrentState
    {
        Startup,
        Ready,
        Complete,
        Harvest,
        Inbetween
    }
}
