namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Names of the meta properties a User keeps in MetaAttributes (Get/SetMetaProperty); the same
    /// names the other entities and the filters use ("LongNotes", "CustomFields" …).
    /// </summary>
    public static class MetaName
    {
        public const string AllowDefaultMarketing = "AllowDefaultMarketing";
        public const string CreatedOn = "CreatedOn";
        public const string CustomBooleans = "CustomBooleans";
        public const string CustomFields = "CustomFields";
        public const string Interests = "Interests";
        public const string LongNotes = "LongNotes";
        public const string Password = "Password";
        public const string PermissionMatrix = "PermissionMatrix";
    }
}
