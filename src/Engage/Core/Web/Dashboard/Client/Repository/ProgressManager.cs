using Engage.Core.Web.Dashboard.Client.Service;

namespace Engage.Core.Web.Dashboard.Client.Repository
{
    public partial class ProgressManager : IProgressManager
    {
    }
}
