namespace GARDADEX.Common
{
    /// <summary>
    /// One permission a master dealer can grant a sub-dealer, named by its CodeName.
    /// </summary>
    public class PermissionType
    {
        public string CodeName { get; set; }
    }
}
