/*
 * Decides which parts of the dashboard a user may see by checking the Value of each claim against
 * fixed strings, ignoring the claim Type. Portal, report, webform, user and settings checks all go
 * through CanViewDevelopmentFeatures first, so any of its three role values unlocks them. Module
 * checks let only "Engage Developer" bypass the module claim. Matching uses ordinal,
 * case-sensitive string equality, and an empty sequence yields false everywhere.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Engage.Core.Helpers
{
    public static class ClaimsExtensions
    {
        /// <summary>
        /// Example: claims {"Engage Super Admin"} give true here through
        /// CanViewDevelopmentFeatures, yet CanViewAdminModule returns false for the same claims.
        /// </summary>
        public static bool CanViewPortal(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures() || claims.Any(c => c.Value == "UI-Module:Engagement-Portal");
        }

        public static bool CanViewJourneyReports(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures() || claims.Any(c => c.Value == "UI-Module:Engagement-Reports-Journey");
        }

        public static bool CanViewIndividualRecipientReport(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures() || claims.Any(c => c.Value == "UI-Module:Engagement-Reports-Recipient");
        }


        public static bool CanViewWebforms(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures() || claims.Any(c => c.Value == "UI-Module:Engagement-Webform");
        }

        /// <summary>
        /// Users and settings have no module claim of their own, so only the three development
        /// roles pass.
        /// </summary>
        public static bool CanViewUsers(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures();
        }

        public static bool CanViewSettings(this IEnumerable<Claim> claims)
        {
            return claims.CanViewDevelopmentFeatures();
        }

        /// <summary>
        /// Each Any call enumerates the sequence again, so a lazily built sequence may be walked up
        /// to three times.
        /// </summary>
        public static bool CanViewDevelopmentFeatures(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "Engage Super Admin") || claims.Any(c => c.Value == "Engage Product Manager");
        }

        /// <summary>
        /// No role bypass applies here; only this exact module claim grants the preview.
        /// </summary>
        public static bool CanPreviewBoldBi(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "UI-Module:Engagement-Reports-BoldBiPreview");
        }

        /// <summary>
        /// Only "Engage Developer" bypasses here; "Engage Super Admin" and "Engage Product Manager"
        /// still need the module claim.
        /// </summary>
        public static bool CanViewAdminModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Administration");
        }

        public static bool CanViewEngagementModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Engagement");
        }

        public static bool CanViewAnalyticsModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Analytics");
        }

        public static bool CanViewAnalyticsBiDashboardModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Analytics-BiDashboard");
        }

        public static bool CanViewTrainingModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Training");
        }

        public static bool CanViewCommunityModule(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "Engage Developer") || claims.Any(c => c.Value == "UI-Module:Community");
        }

        /// <summary>
        /// Any one of the three module claims is enough; a developer role alone does not pass.
        /// </summary>
        public static bool CanNavigateToKrates(this IEnumerable<Claim> claims)
        {
            return claims.Any(c => c.Value == "UI-Module:Training") || claims.Any(c => c.Value == "UI-Module:Community") || claims.Any(c => c.Value == "UI-Module:Analytics");
        }
    }
}
