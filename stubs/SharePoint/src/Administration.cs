// Stand-in for Microsoft.SharePoint.Administration: SPWebService, SPWebApplication(Collection),
// SPSiteCollection, SPFarm, SPFeatureDefinitionCollection and SPWebConfigModification, over the
// Farm, WebApplication and Site elements of the site data. The stand-in farm has no web.config
// files: web.config modifications stay in the web application's collection, in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Administration
{
    public class SPWebService
    {
        public static SPWebService ContentService
        {
            get { return new SPWebService(); }
        }

        public SPWebApplicationCollection WebApplications
        {
            get { return new SPWebApplicationCollection(); }
        }

        public SPFarm Farm
        {
            get { return new SPFarm(); }
        }

        /// <summary>
        /// Does nothing here; SharePoint writes each web application's pending
        /// WebConfigModifications into its web.config files.
        /// </summary>
        public void ApplyWebConfigModifications()
        {
        }
    }

    public class SPWebApplicationCollection : IEnumerable<SPWebApplication>
    {
        private IEnumerable<SPWebApplication> All
        {
            get { return SiteData.Farm.Elements("WebApplication").Select(a => new SPWebApplication(a)); }
        }

        public int Count
        {
            get { return All.Count(); }
        }

        public IEnumerator<SPWebApplication> GetEnumerator()
        {
            return All.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPWebApplication
    {
        private readonly XElement _application;

        internal SPWebApplication(XElement application)
        {
            _application = application;
        }

        public string Name
        {
            get { return (string)_application.Attribute("Name"); }
        }

        public SPSiteCollection Sites
        {
            get { return new SPSiteCollection(_application); }
        }

        public Collection<SPWebConfigModification> WebConfigModifications
        {
            get
            {
                var modifications = _application.Annotation<Collection<SPWebConfigModification>>();
                if (modifications == null)
                    _application.AddAnnotation(modifications = new Collection<SPWebConfigModification>());
                return modifications;
            }
        }

        public SPWebService WebService
        {
            get { return SPWebService.ContentService; }
        }

        /// <summary>
        /// Saves nothing here, unlike SharePoint, where Update writes the web application's
        /// changes, its WebConfigModifications among them, to the configuration database.
        /// </summary>
        public void Update()
        {
        }
    }

    public class SPSiteCollection : IEnumerable<SPSite>
    {
        private readonly XElement _application;

        internal SPSiteCollection(XElement application)
        {
            _application = application;
        }

        public int Count
        {
            get { return _application.Elements("Site").Count(); }
        }

        public IEnumerator<SPSite> GetEnumerator()
        {
            return _application.Elements("Site").Select(s => new SPSite(s)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFarm
    {
        public string Name
        {
            get { return (string)SiteData.Farm.Attribute("Name"); }
        }

        public SPFeatureDefinitionCollection FeatureDefinitions
        {
            get { return new SPFeatureDefinitionCollection(); }
        }

        public void Update()
        {
        }
    }

    public class SPFeatureDefinitionCollection
    {
        private static XElement Find(Guid featureId)
        {
            return SiteData.Farm.Elements("FeatureDefinition").FirstOrDefault(f => new Guid((string)f.Attribute("Id")) == featureId);
        }

        /// <summary>
        /// Installs the definition; the stand-in records its id and does not read the feature file.
        /// </summary>
        public void Add(string relativePathToFeatureManifest, Guid solutionId, bool force)
        {
            // Here the solution id is recorded and checked as the feature's id, while SharePoint
            // takes the feature id from the manifest file.
            if (Find(solutionId) != null && !force)
                throw new InvalidOperationException(string.Format("A feature with ID {0} has already been installed in this farm.", solutionId));
            if (Find(solutionId) == null)
                SiteData.Farm.AddFirst(new XElement("FeatureDefinition", new XAttribute("Id", solutionId)));
        }

        public void Remove(Guid featureId, bool force)
        {
            XElement definition = Find(featureId);
            if (definition == null)
                throw new InvalidOperationException(string.Format("Feature '{0}' is not installed in this farm.", featureId));
            definition.Remove();
        }
    }

    public class SPWebConfigModification
    {
        public enum SPWebConfigModificationType
        {
            /// <summary>
            /// Only EnsureChildNode is defined here; SharePoint also has EnsureAttribute and
            /// EnsureSection.
            /// </summary>
            EnsureChildNode = 0
        }

        public string Path { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public uint Sequence { get; set; }
        public SPWebConfigModificationType Type { get; set; }
        public string Value { get; set; }
    }
}
