/*
 * Loads report data for a business entity through the data manager. Only the monthly recipient
 * list is kept and announced. The event data set and the unmasked first name and phone number go
 * straight back to the caller. Their source argument is not used.
 */
using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;

/// <summary>
/// The reports of the picked entity: the recipients of a month and the journey events.
/// </summary>
public class ReportsStateObject(IEngageDataManager dataManager) : AppStateBase
{
    public List<IndividualRecipientReportItem> IndividualRecipientReports { get; private set; } = new();

    public async Task GetIndividualRecipientReportData(ComponentBase source, Guid businessEntityId, int month, int year)
    {
        // Replaces the whole list with the response's Items. The month is later narrowed to a byte
        // by EngageDataManager.
        IndividualRecipientReports = (await dataManager.GetIndividualRecipientReports(businessEntityId, month, year)).Items;
        NotifyStateChanged(source, "Individual Recipient Reports");
    }

    public Task<List<ReportDataSetModel>> GetReportDataSet(ComponentBase source, Guid businessEntityId) => dataManager.GetReportDataSet(businessEntityId);

    public Task<string> GetUnmaskedFirstName(ComponentBase source, Guid traceId) => dataManager.GetUnmaskedFirstName(traceId);

    public Task<string> GetUnmaskedPhoneNumber(ComponentBase source, Guid traceId) => dataManager.GetUnmaskedPhoneNumber(traceId);
}
