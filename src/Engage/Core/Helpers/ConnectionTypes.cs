/*
 * Holds lowercase string keys for the email and SMS connection types.
 */
namespace Engage.Core.Helpers;

public static class ConnectionTypes
{
    public const string Email = "email";
    public const string SMS = "sms";
}
