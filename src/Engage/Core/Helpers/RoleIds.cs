/*
 * Holds fixed Guid identifiers for roles, module access and feature flags as static fields, parsed
 * from literal strings when the class is first used.
 */
using System;

namespace Engage.Core.Helpers
{
    public static class RoleIds
    {
        /// <summary>
        /// Guid.Parse runs in the static initializer, so a malformed literal surfaces as a
        /// TypeInitializationException on first access to any field. ClaimsExtensions checks claim
        /// value strings, not these Guids.
        /// </summary>
        public static Guid OfficeUserPatientStarts = Guid.Parse("cdfdea68-545f-4043-ddbf-08dbbae85d65");
        public static Guid OfficeUserAdmin = Guid.Parse("9d1b1476-f3dd-45bc-ddbe-08dbbae85d65");
        public static Guid OfficeUserReports = Guid.Parse("12203edc-a0e4-432a-b8fd-08dbbae92438");
        public static Guid EngageSuperAdmin = Guid.Parse("8bbb8737-c154-4a14-ddbc-08dbbae85d65");
        public static Guid EngageDeveloper = Guid.Parse("a8507f7a-f045-4b1f-ddbd-08dbbae85d65");
        public static Guid GeneralUser = Guid.Parse("ad525eb9-447b-416f-b8fc-08dbbae92438");
        public static Guid ModuleAdministration = Guid.Parse("aa8fdb8d-9014-41cc-ab63-4a819607027a");
        public static Guid ModuleAnalytics = Guid.Parse("d450872e-5e4c-4f57-9b6f-aedccae053f4");
        public static Guid ModuleAnalyticsBiDashboard = Guid.Parse("ac0bfc7d-4e69-48cd-9084-a7209606c6d5");
        public static Guid ModuleCommunity = Guid.Parse("a9624669-1c48-4595-8e8a-44aa8d865e48");
        public static Guid ModuleEngagement = Guid.Parse("6d63c27d-f138-4b6d-bbd4-759eef636842");
        public static Guid ModuleTraining = Guid.Parse("d35c1a16-a6b9-4ee5-8e28-2093023e6aab");
        public static Guid FeatureFlagUsers = Guid.Parse("ae13a73c-c0d6-416e-ddc0-08dbbae85d65");
        public static Guid FeatureFlagSettings = Guid.Parse("9bc3da07-2ec8-40ea-b8fe-08dbbae92438");
    }
}
