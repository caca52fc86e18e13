/*
 * Turns every value of enum type T into a list; a non-enum T makes Enum.GetValues throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Engage.Core.Helpers
{
    public static class EnumHelper
    {
        public static List<T> ConvertEnumToList<T>()
        {
            Array e = Enum.GetValues(typeof(T));
            return e.Cast<T>().ToList();
        }
    }
}
