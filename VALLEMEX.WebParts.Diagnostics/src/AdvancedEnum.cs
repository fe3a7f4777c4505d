using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace VALLEMEX.WebParts.Diagnostics
{
    /// <summary>
    /// Provides cached name, value and description lookups for an enum type.
    /// </summary>
    public static class AdvancedEnum<TEnum>
    {
        /// <summary>
        /// Ordinal comparison makes name lookups case-sensitive.
        /// </summary>
        private static readonly SortedDictionary<string, TEnum> _nameToValueMap = new SortedDictionary<string, TEnum>(StringComparer.Ordinal);
        /// <summary>
        /// Enums are IComparable, so these maps sort by underlying value. GetValues and GetNames
        /// rely on that order. When two names share a value, the value maps keep whichever name
        /// came last.
        /// </summary>
        private static readonly SortedDictionary<TEnum, string> _valueToNameMap = new SortedDictionary<TEnum, string>();
        private static readonly SortedDictionary<TEnum, string> _valueToDescriptionMap = new SortedDictionary<TEnum, string>();

        /// <summary>
        /// A non-enum TEnum makes the first use of this type throw TypeInitializationException
        /// wrapping the ArgumentException.
        /// </summary>
        static AdvancedEnum()
        {
            Type enumType = typeof(TEnum);

            if (!enumType.IsEnum)
                            throw new ArgumentException("You must use an enum type", "TEnum");

            foreach (TEnum value in Enum.GetValues(enumType))
            {
                string name = Enum.GetName(enumType, value);
                _nameToValueMap[name] = value;
                _valueToNameMap[value] = name;
                FieldInfo fi = typeof(TEnum).GetField(name);
                // The first DescriptionAttribute wins; without one, the description is the name.
                DescriptionAttribute[] attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                if (attributes.Length > 0)
                    _valueToDescriptionMap[value] = attributes[0].Description;
                else
                    _valueToDescriptionMap[value] = name;
            }
        }

        /// <summary>
        /// Converts the specified value to the corresponding name.
        /// </summary>
        /// <param name="t">The value to convert to a name</param>
        /// <returns>The name corresponding to the specified value</returns>
        public static string GetName(TEnum t)
        {
            // Throws KeyNotFoundException for values that are not single members, e.g.
            // (LogLevel)3, which is Fatal|Error.
            return _valueToNameMap[t];
        }

        /// <summary>
        /// Tries to convert the specified value to the corresponding name.
        /// </summary>
        /// <param name="t">The value to convert to a name</param>
        /// <param name="name">The name corresponding to the specified value, or null if there's no match.</param>
        /// <returns>True if the name was successfully retrieved; false otherwise</returns>
        public static bool TryGetName(TEnum t, out string name)
        {
            return _valueToNameMap.TryGetValue(t, out name);
        }

        /// <summary>
        /// Returns the value for the specified name (with a case-sensitive search).
        /// </summary>
        /// <param name="name">The name to look up</param>
        /// <returns>The value with the specified name</returns>
        public static TEnum GetValue(string name)
        {
            // Throws KeyNotFoundException for an unknown name; "fatal" does not match Fatal.
            return _nameToValueMap[name];
        }

        /// <summary>
        /// Tries to retrieve the value for the specified name (with a case-sensitive search).
        /// </summary>
        /// <param name="name">The name to look up</param>
        /// <param name="t">The value with the specified name, or the default value if it's not found.</param>
        /// <returns>True if the value was successfully retrieved; false otherwise.</returns>
        public static bool TryGetValue(string name, out TEnum t)
        {
            return _nameToValueMap.TryGetValue(name, out t);
        }

        /// <summary>
        /// Returns a collection of the names within this enum
        /// </summary>
        /// <returns>A collection of the names within this enum, ordered by the underlying enum values.</returns>
        public static List<string> GetNames()
        {
            return new List<string>(_valueToNameMap.Values);
        }

        /// <summary>
        /// Returns a collection of the values within this enum
        /// </summary>
        /// <returns>A collection of the values within this enum, ordered by the underlying enum values.</returns>
        public static List<TEnum> GetValues()
        {
            // A new list on every call, so callers may change it freely.
            return new List<TEnum>(_valueToNameMap.Keys);
        }

        /// <summary>
        /// Gets the description of an enum-value. Only if "System.ComponentModel.DescriptionAttribute" has been used to decorate the enum-value.
        /// Otherwise the value-as-string is returned.
        /// </summary>
        /// <param name="value">The enum-value.</param>
        /// <returns>The description decorated on the enum-value or the name if no such description exists.</returns>
        public static string GetDescription(TEnum value)
        {
            return _valueToDescriptionMap[value];
        }
    }
}
