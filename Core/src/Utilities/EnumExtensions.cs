using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The display text of an enum member called on the member itself (010, 029 write
    /// <c>MassWindowType.Daltons.GetEnumString()</c>).
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>The member's display text, localized or not (010 writes <c>x.GetEnumString(false)</c>).</summary>
        public static string GetEnumString(this Enum enumValue, bool localized)
        {
            return BaseUtilities.GetEnumString(enumValue, localized);
        }

        /// <summary>The member's localized display text (<see cref="BaseUtilities.GetEnumString(object)"/>).</summary>
        public static string GetEnumString(this Enum enumValue)
        {
            return BaseUtilities.GetEnumString(enumValue, true);
        }

        /// <summary>The member's display text of the kind, value type and casing given.</summary>
        public static string GetEnumString(this Enum enumValue, DataValueType dataValueType, StringType stringType, StringCasing casing, bool localized)
        {
            return BaseUtilities.GetEnumString(enumValue, dataValueType, stringType, casing, localized);
        }
    }
}
