/*
 * Collects role name strings as constants in three groups: roles with spaced display text, UI
 * module names under a "UI-Module:" prefix, and feature flag names. Because they are const, each
 * value is compiled into the code that uses it, so changing a value means rebuilding every user of
 * it.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Helpers;

public static class RoleNames
{
    public const string OfficeUserPatientStarts = "Office User Patient Starts";
    public const string OfficeUserAdmin = "Office User Admin";
    public const string OfficeUserReports = "Office User Reports";
    public const string EngageSuperAdmin = "Engage Super Admin";
    public const string EngageDeveloper = "Engage Developer";
    public const string EngageProductManager = "Engage Product Manager";
    public const string GeneralUser = "General User";

    // Granular UI Modules.
    public const string ModuleAdministration = "UI-Module:Administration";
    public const string ModuleAnalytics = "UI-Module:Analytics";
    public const string ModuleAnalyticsBiDashboard = "UI-Module:Analytics-BiDashboard";
    public const string ModuleCommunity = "UI-Module:Community";
    public const string ModuleEngagement = "UI-Module:Engagement";
    /// <summary>
    /// Engagement sub-module values extend the Engagement value with a hyphen suffix, and the
    /// report sub-module values extend the Reports value the same way.
    /// </summary>
    public const string EngagementPortal = "UI-Module:Engagement-Portal";
    public const string EngagementWebform = "UI-Module:Engagement-Webform";
    public const string EngagementReports = "UI-Module:Engagement-Reports";
    public const string EngagementJourneyReports = "UI-Module:Engagement-Reports-Journey";
    public const string EngagementRecipientReports = "UI-Module:Engagement-Reports-Recipient";
    public const string ModuleTraining = "UI-Module:Training";

    // Feature Flags.
    public const string FeatureFlagUsers = "Feature Flag - User Management";
    public const string FeatureFlagSettings = "Feature Flag - Settings";
    /// <summary>
    /// Sits with the feature flags but uses the "UI-Module:" prefix and the Engagement-Reports
    /// naming of the report sub-modules.
    /// </summary>
    public const string BoldBiPreview = "UI-Module:Engagement-Reports-BoldBiPreview";
}
