/*
 * Read-only contract for a selectable item: room, rate type and package ids as doubles, a package
 * flag, and a ContainerLite.
 */
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.QuickBooking
{
    public interface ISelectionItem
    {
        double RoomId
        {
            get;
        }
        double RateTypeId
        {
            get;
        }
        bool IsPackage
        {
            get;
        }
        double PackageId
        {
            get;
        }
        ContainerLite Container
        {
            get;
        }
    }
}
