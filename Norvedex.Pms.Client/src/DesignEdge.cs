/*
 * Enum of two edges, Top and Bottom; default value Top.
 */
namespace Norvedex.Pms.Client
{
    public enum DesignEdge
    {
        Top,
        Bottom
    }
}
