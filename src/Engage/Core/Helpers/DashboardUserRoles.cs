/*
 * Holds two dashboard role names, General and Admin, as string constants.
 */
using Microsoft.AspNetCore.Components.Authorization;

namespace Engage.Core.Helpers;

public static class DashboardUserRoles
{
    public const string General = "General";
    public const string Admin = "Admin";
}
