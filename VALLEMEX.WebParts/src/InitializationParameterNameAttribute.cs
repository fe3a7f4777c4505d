using System;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Defines initialization parameter name of the property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
      Inherited = false)]
    internal sealed class InitializationParameterNameAttribute : Attribute
    {
        #region Private Members

        /// <summary>
        /// Initialization parameter name
        /// </summary>
        private readonly string _parameterName;

        /// <summary>
        /// Initialization parameter data type
        /// </summary>
        private readonly InitializationParameterData _initializationParameterData;



        /// <summary>
        /// If the parameter has a Sharepoint-related data, this is the name
        /// of the property that contains the relative Sharepoint web url
        /// </summary>
        private readonly string _sharepointRelativeWebUrlPropertyName;


        /// <summary>
        /// If the parameter has a Sharepoint-related data, this is the name
        /// of the property that contains the Sharepoint list name.
        /// </summary>
        private readonly string _sharepointListPropertyName;


        /// <summary>
        /// If the parameter has a Sharepoint-related data and the web url and/or
        /// the list name might not be set, this is the name
        /// of the property that contains the *alternative* relative Sharepoint web url.
        /// </summary>
        private readonly string _sharepointAlternativeRelativeWebUrlPropertyName;

       
        /// <summary>
        /// If the parameter has a Sharepoint-related data and the web url and/or
        /// the list name might not be set, this is the name
        /// of the property that contains the *alternative* Sharepoint list name.
        /// </summary>
        private readonly string _sharepointAlternativeListPropertyName;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationParameterNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name of the initialization parameter.</param>
        public InitializationParameterNameAttribute(string name)
        {
            // Only the name is set: InitializationParameterData keeps its enum default and every
            // property name stays null. The fields are readonly, so an applied attribute never
            // changes afterwards. Because the attribute is declared with Inherited = false, an
            // overriding property does not pick it up through inherited attribute lookup.
            _parameterName = name;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationParameterNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name of the initialization parameter.</param>
        /// <param name="initializationParameterData">The initialization parameter data.</param>
        public InitializationParameterNameAttribute(string name,
            InitializationParameterData initializationParameterData)
        {
            // Same as the name-only form plus the data kind. No Sharepoint property names are set.
            _parameterName = name;
            _initializationParameterData = initializationParameterData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationParameterNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name of the initialization parameter.</param>
        /// <param name="initializationParameterData">The initialization parameter data.</param>
        /// <param name="sharepointRelativeWebUrlPropertyName">Name of the Sharepoint web url property.</param>
        /// <param name="sharepointListPropertyName">Name of the Sharepoint list name property.</param>
        public InitializationParameterNameAttribute(string name, 
            InitializationParameterData initializationParameterData,
            string sharepointRelativeWebUrlPropertyName, 
            string sharepointListPropertyName)
            : this(name)
        {
            // Chains through the name-only constructor, so the data kind is assigned here rather
            // than by the two-argument one. The two strings name other properties of the same web
            // part, as with "WebUrl" and "List" on TreeWebPart. They are plain strings, so
            // renaming those properties is not caught at compile time.
            _initializationParameterData = initializationParameterData;
            _sharepointListPropertyName = sharepointListPropertyName;
            _sharepointRelativeWebUrlPropertyName = sharepointRelativeWebUrlPropertyName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationParameterNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name of the initialization parameter.</param>
        /// <param name="initializationParameterData">The initialization parameter data.</param>
        /// <param name="sharepointRelativeWebUrlPropertyName">Name of the Sharepoint web url property.</param>
        /// <param name="sharepointListPropertyName">Name of the Sharepoint list name property.</param>
        /// <param name="sharepointAlternativeRelativeWebUrlPropertyName">Name of the alternative Sharepoint web url property.</param>
        /// <param name="sharepointAlternativeListPropertyName">Name of the alternative Sharepoint list name property.</param>
        public InitializationParameterNameAttribute(string name,
            InitializationParameterData initializationParameterData,
            string sharepointRelativeWebUrlPropertyName,
            string sharepointListPropertyName,
            string sharepointAlternativeRelativeWebUrlPropertyName,
            string sharepointAlternativeListPropertyName)
            : this(name, 
                   initializationParameterData,
                   sharepointRelativeWebUrlPropertyName,
                   sharepointListPropertyName)
        {
            // The alternative names are only set through this constructor; in every other form
            // they stay null.
            _sharepointAlternativeRelativeWebUrlPropertyName = sharepointAlternativeRelativeWebUrlPropertyName;
            _sharepointAlternativeListPropertyName = sharepointAlternativeListPropertyName;
        }

       


        /// <summary>
        /// Gets the initialization parameter name.
        /// </summary>
        /// <value>The initialization parameter name.</value>
        public string Name
        {
            get { return _parameterName; }
        }

        /// <summary>
        /// Gets the initialization parameter data.
        /// </summary>
        /// <value>The initialization parameter data.</value>
        public InitializationParameterData InitializationParameterData
        {
            // Holds the enum default when the name-only constructor was used.
            get { return _initializationParameterData; }
        }

        /// <summary>
        /// Gets the name of the Sharepoint web url property.
        /// </summary>
        /// <value>The name of the Sharepoint web url property.</value>
        public string SharepointRelativeWebUrlPropertyName
        {
            // Null unless the four- or six-argument constructor was used.
            get { return _sharepointRelativeWebUrlPropertyName; }
        }

        /// <summary>
        /// Gets the name of the Sharepoint list name property.
        /// </summary>
        /// <value>The name of the Sharepoint list name property.</value>
        public string SharepointListPropertyName
        {
            get { return _sharepointListPropertyName; }
        }

        /// <summary>
        /// Gets the name of the Sharepoint alternative web url property.
        /// </summary>
        /// <value>The name of the Sharepoint alternative web url property.</value>
        public string SharepointAlternativeRelativeWebUrlPropertyName
        {
            get { return _sharepointAlternativeRelativeWebUrlPropertyName; }
        }

        /// <summary>
        /// Gets the name of the Sharepoint alternative list name property.
        /// </summary>
        /// <value>The name of the Sharepoint alternative list name property.</value>
        public string SharepointAlternativeListPropertyName
        {
            get { return _sharepointAlternativeListPropertyName; }
        }


    }
}
