namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A business entity seen through its ID (MetaAttributeCollectionRO.Criteria collects the IDs of a list of them).
    /// </summary>
    public interface IPmsBusinessBase
    {
        double ID { get; }
    }
}
