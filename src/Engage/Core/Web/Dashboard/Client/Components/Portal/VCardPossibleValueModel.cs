/*
 * Pairs a display text with a Guid value for one option.
 */
using System;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class VCardPossibleValueModel
    {
        public Guid ValueField { get; set; }
        public string TextField { get; set; }
    }
}
