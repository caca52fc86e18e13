/*
 * A flat display model for one user. It has two derived read-only texts, ConnectionTypeMessage and
 * FullName, which are computed from the stored properties on each read.
 */
using Engage.Core.Data.Shared;
using System;

namespace Engage.Core.Web.Dashboard.Client.Components.Users
{
    public class UserViewModel
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Role { get; set; }
        public Auth0ConnectionType ConnectionType { get; set; }
        public string ConnectionTypeMessage
        {
            get
            {
                // Only EmailPasscode and SMSPasscode get a description, in fixed English; every
                // other connection type yields an empty string.
                if (ConnectionType.Equals(Auth0ConnectionType.EmailPasscode))
                {
                    return "One-time passcode via email";
                }
                else if (ConnectionType.Equals(Auth0ConnectionType.SMSPasscode))
                {
                    return "One-time passcode via SMS";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string FullName
        {
            get
            {
                // Returns empty only when both names are null or empty. Otherwise it joins them
                // with a space, so FirstName "A" with a null LastName gives "A " with a trailing
                // space.
                if (string.IsNullOrEmpty(FirstName + LastName))
                {
                    return string.Empty;
                }
                else {
                    return FirstName + " " + LastName;
                }


            }
        }
        public bool IsEditMode { get; set; }
    }
}
