namespace Norvedex.Common.Data
{
    /// <summary>
    /// One side-to-side column pair of a foreign key as DbSchema names them; a null member is a wildcard in
    /// DbSchema.SCMatch.
    /// </summary>
    public class SortCol
    {
        public DbSchema.Table SchemaTable { get; set; }
        public string SchemaColumn { get; set; }
        public DbSchema.Table ReferencedSchemaTable { get; set; }
        public string ReferencedSchemaColumn { get; set; }
    }
}
