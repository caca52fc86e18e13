namespace Engage.Core.Data.Shared
{
    /// <summary>
    /// The signed-in user, the account they belong to and the business entities they may see.
    /// </summary>
    public class SFUserView
    {
        public SFUser User { get; set; }
        public BusinessEntityDashboardView AccountEntity { get; set; }
        public List<BusinessEntityDashboardView> AccessibleEntities { get; set; } = new List<BusinessEntityDashboardView>();
    }

    public class SFUser
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }

    public class BusinessEntityDashboardView
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public Guid? Parent { get; set; }
        public BusinessEntityType Type { get; set; }
    }
}
