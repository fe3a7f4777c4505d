/*
 * Represents a WordprocessingML paragraph element that holds runs and an optional paragraph
 * properties object, and writes them in a fixed order: properties first, then each run. A second
 * Save overload embeds the settings of a preceding section inside the paragraph's properties, so a
 * section boundary can be written at this paragraph.
 */
using System.Collections.Generic;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.BaseClasses;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Constants;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements{
    public class Paragraph : WordContainerElement<Run>
    {
        #region Protected Methods
        /// <summary>
        /// Every new paragraph gets a properties element created through its owning part, so
        /// Properties starts non-null unless a caller later assigns null through the public setter.
        /// </summary>
        protected internal override void Initialize()
        {
            Properties = Part.CreateElement<ParagraphProperties>();
        }
        #endregion
        /// <summary>
        /// With a previous section, that section's settings are written last inside this
        /// paragraph's properties, ahead of its runs. A null section falls back to the base Save.
        /// </summary>
        public void Save(XmlWriter writer,Section prevSection)
        {
            if (prevSection == null)
            {
                Save(writer);
            }
            else{
                writer.WritePrefixedStartElement(Namespace, NodeName);
                if (Properties != null)
                {
                    // SectionBreak is set only for the length of this save and cleared right
                    // after, so a later plain Save of the same paragraph does not write the
                    // section settings again.
                    Properties.SectionBreak = prevSection;
                    Properties.Save(writer);
                    Properties.SectionBreak = null;
                }
                else
                {
                    // With no properties object, a minimal pPr element is written around the
                    // section settings, which keeps them ahead of the runs just as the properties
                    // branch does.
                    writer.WritePrefixedStartElement(Namespace, "pPr");
                    prevSection.WriteSection(writer);
                    writer.WriteEndElement();
                }
                WriteRuns(writer);
                writer.WriteEndElement();
            }
        
        }

        #region Overrides
        /// <summary>
        /// Child content order matches the section-aware Save: properties before runs.
        /// </summary>
        protected override void SaveContent(XmlWriter writer)
        {
            if (Properties != null)
            {
                Properties.Save(writer);
            }
            WriteRuns(writer);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs are saved in list order; an empty list writes nothing, leaving an empty paragraph.
        /// </summary>
        private void WriteRuns(XmlWriter writer)
        {
            foreach (Run run in Runs)
            {
                run.Save(writer);
            }
        }
        #endregion

        #region Properties Override
        protected internal override string NodeName
        {
            get { return "p"; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Runs is the container's Items list under a run-specific name.
        /// </summary>
        public List<Run> Runs
        {
            get { return Items; }
        }

        public ParagraphProperties Properties { get; set; }
        #endregion
    }
}
