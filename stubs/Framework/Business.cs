// Stand-in for the platform framework (GALREVAN.Framework.Business): the user a request acts for.
namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
        public Guid UserId { get; set; }
    }
}
