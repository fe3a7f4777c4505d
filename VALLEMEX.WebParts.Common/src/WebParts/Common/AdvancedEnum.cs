using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// Enum Helper class that provides additional methods for working setting or 
    /// geting the value names or vice versa. This class also provides a 
    /// "Description" semantic of the other enum properties for providing a more 
    /// lengthy and descriptive string for display.  This enum data is cached to 
    /// prevent the constant overhead of getting to it through reflection.  In 
    /// all an easier and better class to use than the .NET Enum type alone, while
    /// also providing reflection to prevent the declaration of a name and value.
    /// </summary>
    /// <example>
    /// <code>
    /// <![CDATA[
    ///     enum Example
    ///     {
    ///         [Description("A Longer Name for A")]
    ///         A = 1,
    ///         [Description("A Longer Name for B")]
    ///         B = 2
    ///     }
    /// 
    ///     // To get the name for a value
    ///     string name = AdvancedEnum<Example>.GetName(Example.A);  // result "A"
    /// 
    ///     // To get the description for a value
    ///     string description = AdvancedEnum<Example>.GetDescription(Example.A); // result "A Longer Name for A"
    /// ]]>
    /// </code>
    /// </example>
    
    public static class AdvancedEnum<TEnum> where TEnum : struct
    {
        /// <summary>
        /// Ordinal keys make name lookups case-sensitive and independent of culture.
        /// </summary>
        private static readonly Dictionary<string, TEnum> _nameToValueMap;
        private static readonly Dictionary<TEnum, string> _valueToNameMap;
        private static readonly Dictionary<TEnum, string> _valueToDescriptionMap;

        #region Constructor
        /// <summary>
        /// Runs once per enum type. A non-enum struct throws here, so the first use of any member
        /// raises TypeInitializationException, and so does every later use.
        /// </summary>
        static AdvancedEnum()
        {
            _nameToValueMap = new Dictionary<string, TEnum>(StringComparer.Ordinal);
            _valueToNameMap = new Dictionary<TEnum, string>();
            _valueToDescriptionMap = new Dictionary<TEnum, string>();

            // See if the type is an enum
            Type type = typeof(TEnum);
            if (!type.IsEnum)
            {
                throw new ArgumentException("You must use an enum type", "TEnum");
            }

            // Iterate through the enum type
            string name;
            FieldInfo field;
            // Enum.GetName returns a single name for a value, so members sharing a value are all
            // stored under that one name, and GetValue with another of those names throws. Indexer
            // assignment keeps the repeats from throwing.
            foreach (TEnum value in GetEnumValueList(type))
            {
                // Get the name and the description
                name = Enum.GetName(type, value);

                // Set the dictionary values
                _nameToValueMap[name] = value;
                _valueToNameMap[value] = name;

                // Provided a description is given in the Description Attribute
                field = typeof(TEnum).GetField(name);
                // Only a Description declared directly on the member is read.
                DescriptionAttribute[] attr = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                // Without a Description attribute, the name doubles as the description.
                if (attr.Length > 0)
                    _valueToDescriptionMap[value] = attr[0].Description;
                else
                    _valueToDescriptionMap[value] = name;
            }
        }
        #endregion

        #region Utility Method: GetEnumValueList(Type enumType)
        /// <summary>
        /// The public static fields of an enum are exactly its members. The Static flag excludes
        /// the instance field that holds the value.
        /// </summary>
        private static List<TEnum> GetEnumValueList(Type enumType)
        {
            List<TEnum> valueList = new List<TEnum>();
            FieldInfo[] fi = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (FieldInfo fieldInfo in fi)
            {
                valueList.Add((TEnum)Enum.Parse(enumType, fieldInfo.Name, false));
            }

            return valueList;
        }
        #endregion

        #region Public Method: GetName(TEnum t);
        /// <summary>
        /// Gets the Name for the specified enum value.
        /// </summary>
        /// <param name="t">The enum value.</param>
        /// <returns>The name for the supplied value.</returns>
        public static string GetName(TEnum t)
        {
            // Throws KeyNotFoundException for values that are not declared members, such as
            // combined flags or cast integers. TryGetName returns false for them instead.
            return _valueToNameMap[t];
        }
        #endregion

        #region Public Method: TryGetName(TEnum t);
        /// <summary>
        /// Tries the get the Name for the specified enum value.
        /// </summary>
        /// <param name="t">The value to look up.</param>
        /// <param name="name">The name found for the value.</param>
        /// <returns>True if the value was found.</returns>
        public static bool TryGetName(TEnum t, out string name)
        {
            return _valueToNameMap.TryGetValue(t, out name);
        }
        #endregion

        #region Public Method: GetValue();
        /// <summary>
        /// Gets the enum value for the string specified.
        /// </summary>
        /// <param name="name">The name of the enum value.</param>
        /// <returns>The enum value.</returns>
        public static TEnum GetValue(string name)
        {
            // Throws KeyNotFoundException for an unknown or differently cased name.
            return _nameToValueMap[name];
        }
        #endregion

        #region Public Method: TryGetValue();
        /// <summary>
        /// Tries the get the enum specified by name.
        /// </summary>
        /// <param name="name">The name of the enum to look up.</param>
        /// <param name="t">The enum value.</param>
        /// <returns>True if the enum type was found (case-sensitive).</returns>
        public static bool TryGetValue(string name, out TEnum t)
        {
            return _nameToValueMap.TryGetValue(name, out t);
        }
        #endregion

        #region Public Method: GetNames()
        /// <summary>Get the string names of the selected Enum.</summary>
        /// <returns>A List of string enum names.</returns>
        public static List<string> GetNames()
        {
            // Returns a new list that callers may modify. Members sharing a value contribute one
            // name.
            return new List<string>(_valueToNameMap.Values);
        }
        #endregion

        #region Public Method: GetValues()
        /// <summary>Get the list of enums themselves.</summary>
        /// <returns>A List of enums</returns>
        public static List<TEnum> GetValues()
        {
            // Also a fresh copy, holding each distinct value once.
            return new List<TEnum>(_valueToNameMap.Keys);
        }
        #endregion

        #region Public Method: GetDescription(TEnum value);
        /// <summary>
        /// Returns the description for an enum value, or its name when no 
        /// Description attribute is given.
        /// </summary>
        /// <param name="value">The enum to find</param>
        /// <returns>The description of the value</returns>
        public static string GetDescription(TEnum value)
        {
            // Throws KeyNotFoundException for values that are not declared members.
            return _valueToDescriptionMap[value];
        }
        #endregion

        #region Public Method: GetDescriptions();
        /// <summary>
        /// Returns the descriptions of all the enum values.
        /// </summary>
        /// <returns>A List of strings of each description</returns>
        public static List<string> GetDescriptions()
        {
            return new List<string>(_valueToDescriptionMap.Values);
        }
        #endregion
    }
}
