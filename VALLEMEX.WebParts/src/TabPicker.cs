/*
 * Edits four tab settings of a TaskDashboardWebPart, each made up of a check box and a caption
 * text box. SyncChanges copies the part's string-valued settings into this editor's properties and
 * makes sure the controls exist. The controls are built from those properties, with defaults for
 * empty captions, and laid out in a table. ApplyChanges writes the control states back to the part
 * as strings.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Its properties are personalizable but hidden from the tool pane; they serve as the editor's
    /// working copy between SyncChanges and CreateChildControls.
    /// </summary>
    internal class TabPicker : EditorPart
    {

        /// <summary>
        /// One check box and one text box per tab. They are created in CreateChildControls and read
        /// in Render and ApplyChanges, which assume the fields are already set.
        /// </summary>
        HtmlInputCheckBox _selCheckBoxList;
        HtmlInputText _selTextBoxList;
        HtmlInputCheckBox _selCheckBoxCalender;
        HtmlInputText _selTextBoxCalender;
        HtmlInputCheckBox _selCheckBoxComplete;
        HtmlInputText _selTextBoxComplete;
        HtmlInputCheckBox _selCheckBoxAvg;
        HtmlInputText _selTextBoxAvg;

        #region Properties
        [Personalizable(true),WebBrowsable(false)]
        public bool selectedCheckBoxListValue
        {
            get { return _selectedCheckBoxListValue; }
            set { _selectedCheckBoxListValue = value; }
        }
        /// <summary>
        /// The check-state fields start true, so every tab is checked until SyncChanges copies a
        /// stored value.
        /// </summary>
        private bool _selectedCheckBoxListValue = true;
        /// <summary>
        /// The caption fields start null; CreateChildControls shows the tab's default caption for
        /// null or empty.
        /// </summary>
        string _selectedTextBoxListValue;
        [Personalizable(true), WebBrowsable(false)]
        public string selectedTextBoxListValue
        {
            get { return _selectedTextBoxListValue; }
            set { _selectedTextBoxListValue = value; }
        }

        [Personalizable(true), WebBrowsable(false)]
        public bool selectedCheckBoxCalenderValue
        {
            get { return _selectedCheckBoxCalenderValue; }
            set { _selectedCheckBoxCalenderValue = value; }
        }
        private bool _selectedCheckBoxCalenderValue = true;

        string _selectedTextBoxCalenderValue;
        [Personalizable(true), WebBrowsable(false)]
        public string selectedTextBoxCalenderValue
        {
            get { return _selectedTextBoxCalenderValue; }
            set { _selectedTextBoxCalenderValue = value; }
        }

        [Personalizable(true), WebBrowsable(false)]
        public bool selectedCheckBoxCompleteValue
        {
            get { return _selectedCheckBoxCompleteValue; }
            set { _selectedCheckBoxCompleteValue = value; }
        }
        private bool _selectedCheckBoxCompleteValue = true;

        string _selectedTextBoxCompleteValue;
        [Personalizable(true), WebBrowsable(false)]
        public string selectedTextBoxCompleteValue
        {
            get { return _selectedTextBoxCompleteValue; }
            set { _selectedTextBoxCompleteValue = value; }
        }

        [Personalizable(true), WebBrowsable(false)]
        public bool selectedCheckBoxAvgValue
        {
            get { return _selectedCheckBoxAvgValue; }
            set { _selectedCheckBoxAvgValue = value; }
        }
        private bool _selectedCheckBoxAvgValue = true;

        string _selectedTextBoxAvgValue;
        [Personalizable(true), WebBrowsable(false)]
        public string selectedTextBoxAvgValue
        {
            get { return _selectedTextBoxAvgValue; }
            set { _selectedTextBoxAvgValue = value; }
        }

        #endregion

        /// <summary>
        /// ID and title are fixed for every instance.
        /// </summary>
        public TabPicker()
        {
            this.ID = "ViewPicker";
            this.Title = "Tab Picker";
        }

        /// <summary>
        /// Builds the four pairs from the current property values, in the order List, Calendar,
        /// Complete, Avg. Check boxes take the stored bool. Text boxes take the stored caption or,
        /// when it is null or empty, List, Calendar, Complete or Avg Overrun. Each text box gets an
        /// inline Verdana 11px style.
        /// </summary>
        protected override void CreateChildControls()
        {
            _selCheckBoxList = new HtmlInputCheckBox();
            _selCheckBoxList.ID = "_selCheckBox";
            if (!String.IsNullOrEmpty(this.selectedCheckBoxListValue.ToString()))
                _selCheckBoxList.Checked = Convert.ToBoolean(this.selectedCheckBoxListValue);
            else
                _selCheckBoxList.Checked = true;
            this.Controls.Add(_selCheckBoxList);

            _selTextBoxList = new HtmlInputText();
            _selTextBoxList.ID = "_selTextBox";
            _selTextBoxList.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            // Empty counts as unset, so a caption the user cleared comes back as List the next
            // time the controls are built.
            if (!String.IsNullOrEmpty(this.selectedTextBoxListValue))
                _selTextBoxList.Value = this.selectedTextBoxListValue;
            else
                _selTextBoxList.Value = "List";
            this.Controls.Add(_selTextBoxList);
            _selCheckBoxCalender = new HtmlInputCheckBox();
            _selCheckBoxCalender.ID = "_selCheckBoxC";
            if (!String.IsNullOrEmpty(this.selectedCheckBoxCalenderValue.ToString()))
                _selCheckBoxCalender.Checked = Convert.ToBoolean(this.selectedCheckBoxCalenderValue);
            else
                _selCheckBoxCalender.Checked = true;
            this.Controls.Add(_selCheckBoxCalender);
            _selTextBoxCalender = new HtmlInputText();
            _selTextBoxCalender.ID = "_selTextBoxC";
            _selTextBoxCalender.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!String.IsNullOrEmpty(this.selectedTextBoxCalenderValue))
                _selTextBoxCalender.Value = this.selectedTextBoxCalenderValue;
            else
                _selTextBoxCalender.Value = "Calendar";
            this.Controls.Add(_selTextBoxCalender);
            _selCheckBoxComplete = new HtmlInputCheckBox();
            _selCheckBoxComplete.ID = "_selCheckBoxCom";
            if (!String.IsNullOrEmpty(this.selectedCheckBoxCompleteValue.ToString()))
                _selCheckBoxComplete.Checked = Convert.ToBoolean(this.selectedCheckBoxCompleteValue);
            else
                _selCheckBoxComplete.Checked = true;
            this.Controls.Add(_selCheckBoxComplete);
            _selTextBoxComplete = new HtmlInputText();
            _selTextBoxComplete.ID = "_selTextBoxCom";
            _selTextBoxComplete.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!String.IsNullOrEmpty(this.selectedTextBoxCompleteValue))
                _selTextBoxComplete.Value = this.selectedTextBoxCompleteValue;
            else
                _selTextBoxComplete.Value = "Complete";
            this.Controls.Add(_selTextBoxComplete);
            _selCheckBoxAvg = new HtmlInputCheckBox();
            _selCheckBoxAvg.ID = "_selCheckBoxA";
            if (!String.IsNullOrEmpty(this.selectedCheckBoxAvgValue.ToString()))
                _selCheckBoxAvg.Checked = Convert.ToBoolean(this.selectedCheckBoxAvgValue);
            else
                _selCheckBoxAvg.Checked = true;
            this.Controls.Add(_selCheckBoxAvg);
            _selTextBoxAvg = new HtmlInputText();
            _selTextBoxAvg.ID = "_selTextBoxA";
            _selTextBoxAvg.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!String.IsNullOrEmpty(this.selectedTextBoxAvgValue))
                _selTextBoxAvg.Value = this.selectedTextBoxAvgValue;
            else
                _selTextBoxAvg.Value = "Avg Overrun";
            this.Controls.Add(_selTextBoxAvg);
            
        }
        /// <summary>
        /// Writes a one-column table: a Tabs: row, then one row per tab with its check box followed
        /// by its text box. The child controls are rendered by hand here rather than by
        /// base.Render, so this markup is the whole output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<Table>");
            writer.Write("<tr>");
            writer.Write("<td>");
            writer.Write("Tabs:");
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("<tr>");
            writer.Write("<td>");
            _selCheckBoxList.RenderControl(writer);
            _selTextBoxList.RenderControl(writer);
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("<tr>");
            writer.Write("<td>");
            _selCheckBoxCalender.RenderControl(writer);
            _selTextBoxCalender.RenderControl(writer);
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("<tr>");
            writer.Write("<td>");
            _selCheckBoxComplete.RenderControl(writer);
            _selTextBoxComplete.RenderControl(writer);
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("<tr>");
            writer.Write("<td>");
            _selCheckBoxAvg.RenderControl(writer);
            _selTextBoxAvg.RenderControl(writer);
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("</Table>");
        }
        /// <summary>
        /// EnsureChildControls runs first so the fields exist before they are read. Each check
        /// state is stored as the text True or False and each caption as typed; returning true
        /// reports the changes as applied.
        /// </summary>
        public override bool ApplyChanges()
        {
            this.EnsureChildControls();
            

            // Precondition: the edited part is a TaskDashboardWebPart. For any other part the
            // as-cast gives null and the assignments below throw.
            var wp = this.WebPartToEdit as TaskDashboardWebPart;
            
            wp.myEditorPartListCheck = _selCheckBoxList.Checked.ToString();
            wp.myEditorPartListText = _selTextBoxList.Value;
            wp.myEditorPartCalenderCheck = _selCheckBoxCalender.Checked.ToString();
            wp.myEditorPartCalenderText = _selTextBoxCalender.Value;
            wp.myEditorPartCompleteCheck = _selCheckBoxComplete.Checked.ToString();
            wp.myEditorPartCompleteText = _selTextBoxComplete.Value;
            wp.myEditorPartAvgCheck = _selCheckBoxAvg.Checked.ToString();
            wp.myEditorPartAvgText = _selTextBoxAvg.Value;
            
            return true;

        }

        /// <summary>
        /// Copies the part's settings into this editor's properties. A check string is parsed only
        /// when non-empty: 'False' clears the Avg check, while '' keeps the current value, which is
        /// true by default. Captions are copied even when null and are replaced by defaults when
        /// the controls are built.
        /// </summary>
        public override void SyncChanges()
        {
            var wp = this.WebPartToEdit as TaskDashboardWebPart;
            if (!String.IsNullOrEmpty(wp.myEditorPartListCheck))
            {
                // Convert.ToBoolean accepts True or False in any case; any other non-empty text
                // throws FormatException.
                this.selectedCheckBoxListValue = Convert.ToBoolean(wp.myEditorPartListCheck);
            }

            this.selectedTextBoxListValue = wp.myEditorPartListText;
            if (!String.IsNullOrEmpty(wp.myEditorPartCalenderCheck))
            {
                this.selectedCheckBoxCalenderValue = Convert.ToBoolean(wp.myEditorPartCalenderCheck);
            }

            this.selectedTextBoxCalenderValue = wp.myEditorPartCalenderText;
            if (!String.IsNullOrEmpty(wp.myEditorPartCompleteCheck))
            {
                this.selectedCheckBoxCompleteValue = Convert.ToBoolean(wp.myEditorPartCompleteCheck);
            }

            this.selectedTextBoxCompleteValue = wp.myEditorPartCompleteText;
            if (!String.IsNullOrEmpty(wp.myEditorPartAvgCheck))
            {
                this.selectedCheckBoxAvgValue = Convert.ToBoolean(wp.myEditorPartAvgCheck);
            }

            this.selectedTextBoxAvgValue = wp.myEditorPartAvgText;
            
            
            // Controls are built here only if they do not yet exist; controls created earlier keep
            // the values they were built with.
            this.EnsureChildControls();
        }
    }
}
