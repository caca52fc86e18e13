using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;

/// <summary>
/// The recipient report of the picked entity and month.
/// </summary>
public class ReportsStateObject(IEngageDataManager dataManager) : AppStateBase
{
    public List<IndividualRecipientReportItem> IndividualRecipientReports { get; private set; } = new();

    public async Task GetIndividualRecipientReportData(ComponentBase source, Guid businessEntityId, int month, int year)
    {
        IndividualRecipientReports = (await dataManager.GetIndividualRecipientReports(businessEntityId, month, year)).Items;
        NotifyStateChanged(source, "Individual Recipient Reports");
    }

    public Task<string> GetUnmaskedFirstName(ComponentBase source, Guid traceId) => dataManager.GetUnmaskedFirstName(traceId);

    public Task<string> GetUnmaskedPhoneNumber(ComponentBase source, Guid traceId) => dataManager.GetUnmaskedPhoneNumber(traceId);
}
