namespace Norvedex.Common.Data
{
    /// <summary>
    /// enum for blocked ip statuses.
    /// </summary>
    public enum BlockedIPStatus : int
    {
        /// <summary>
        /// Numbers are explicit, so reordering members never changes their values.
        /// </summary>
        Pending = 0,
        Active = 1,
        Deleted = 2
    }
}
