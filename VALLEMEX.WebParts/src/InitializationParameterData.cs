namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Kind of value an InitializationParameterName property carries into initParams.
    /// </summary>
    internal enum InitializationParameterData
    {
        /// <summary>
        /// "name=value" with the property value as is (the name-only attribute form).
        /// </summary>
        Default = 0,
        /// <summary>
        /// "name=value" with each ';'-separated field name turned into its internal name.
        /// </summary>
        SharepointListField,
        /// <summary>
        /// The property value alone, with no "name=" before it.
        /// </summary>
        UserDefined
    }
}
