/*
 * Provides an editor pane for a process viewer web part that lets an editor turn five tabs on or
 * off and rename each one. SyncChanges copies the edited part's stored check and text strings into
 * this editor's own properties. CreateChildControls then builds one checkbox and one text box per
 * tab from those properties, and Render lays them out as a table. ApplyChanges writes the
 * controls' current state back to the web part as strings. Check states travel as the text of a
 * bool, so "True" written by ApplyChanges is read back as true by SyncChanges.
 */
using Microsoft.SharePoint;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Editor part whose state flows in a fixed order: SyncChanges fills the properties, child
    /// controls are built from them, and ApplyChanges reads the controls back.
    /// </summary>
    class PopUpTabPicker : EditorPart
    {
        /// <summary>
        /// Child controls, null until CreateChildControls runs; Render and ApplyChanges dereference
        /// them, so the controls must have been created first.
        /// </summary>
        private HtmlInputCheckBox _selCheckBoxList;
        private HtmlInputText _selTextBoxList;
        private HtmlInputCheckBox _selCheckBoxCalender;
        private HtmlInputText _selTextBoxCalender;
        private HtmlInputCheckBox _selCheckBoxComplete;
        private HtmlInputText _selTextBoxComplete;
        private HtmlInputCheckBox _selCheckBoxAvg;
        private HtmlInputText _selTextBoxAvg;
        private HtmlInputCheckBox _selCheckBoxRACI;
        private HtmlInputText _selTextBoxRACI;

        /// <summary>
        /// Values used when the controls are built. Check values start true, so a tab is on until
        /// SyncChanges loads a stored false. Text values start null, so CreateChildControls falls
        /// back to the tab's default label.
        /// </summary>
        private bool _selectedCheckBoxListValue = true;
        private string _selectedTextBoxListValue;

        private bool _selectedCheckBoxCalenderValue = true;
        private string _selectedTextBoxCalenderValue;

        private bool _selectedCheckBoxCompleteValue = true;
        private string _selectedTextBoxCompleteValue;

        private bool _selectedCheckBoxAvgValue = true;
        private string _selectedTextBoxAvgValue;

        private bool _selectedCheckBoxRACIValue = true;
        private string _selectedTextBoxRACIValue;

        /// <summary>
        /// Hidden from the editable property list but marked personalizable, so the value can be
        /// kept by web part personalization rather than shown to the editor as a field of its own.
        /// </summary>
        [WebBrowsable(false)]
        [Personalizable(true)]
        public bool selectedCheckBoxListValue
        {
            get { return _selectedCheckBoxListValue; }
            set { _selectedCheckBoxListValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public string selectedTextBoxListValue
        {
            get { return _selectedTextBoxListValue; }
            set { _selectedTextBoxListValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public bool selectedCheckBoxCalenderValue { 
            get { return _selectedCheckBoxCalenderValue; }
            set { _selectedCheckBoxCalenderValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public string selectedTextBoxCalenderValue {
            get { return _selectedTextBoxCalenderValue; }
            set { _selectedTextBoxCalenderValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public bool selectedCheckBoxCompleteValue {
            get { return _selectedCheckBoxCompleteValue; }
            set { _selectedCheckBoxCompleteValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public string selectedTextBoxCompleteValue {
            get { return _selectedTextBoxCompleteValue; }
            set { _selectedTextBoxCompleteValue = value; }
        }
        [WebBrowsable(false)]
        [Personalizable(true)]
        public bool selectedCheckBoxAvgValue {
            get { return _selectedCheckBoxAvgValue; }
            set { _selectedCheckBoxAvgValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public string selectedTextBoxAvgValue {
            get { return _selectedTextBoxAvgValue; } 
            set { _selectedTextBoxAvgValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public bool selectedCheckBoxRACIValue {
            get { return _selectedCheckBoxRACIValue; }
            set { _selectedCheckBoxRACIValue = value; }
        }

        [WebBrowsable(false)]
        [Personalizable(true)]
        public string selectedTextBoxRACIValue {
            get { return _selectedTextBoxRACIValue; } 
            set { _selectedTextBoxRACIValue = value; }
        }

        /// <summary>
        /// Sets a fixed ID and the title shown for this pane in the editor zone.
        /// </summary>
        public PopUpTabPicker()
        {
            ID = "ViewPicker";
            Title = "Popup Tab Picker";
        }

        /// <summary>
        /// Builds the five tab rows in a fixed order, each as a checkbox then a text box with a
        /// fixed ID, so posted values match the same control on postback. An empty stored label is
        /// replaced by the tab's default text; for example, a null selectedTextBoxListValue gives
        /// "Inputs", and a null selectedTextBoxRACIValue gives "RACI".
        /// </summary>
        protected override void CreateChildControls()
        {
            _selCheckBoxList = new HtmlInputCheckBox();
            _selCheckBoxList.ID = "_selCheckBox";
            if (!string.IsNullOrEmpty(selectedCheckBoxListValue.ToString()))
                _selCheckBoxList.Checked = selectedCheckBoxListValue;
            else
                _selCheckBoxList.Checked = true;
            Controls.Add(_selCheckBoxList);

            _selTextBoxList = new HtmlInputText();
            _selTextBoxList.ID = "_selTextBox";
            // Every text box gets the same inline font style, so all five labels render alike.
            _selTextBoxList.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!string.IsNullOrEmpty(selectedTextBoxListValue))
                _selTextBoxList.Value = selectedTextBoxListValue;
            else
                _selTextBoxList.Value = "Inputs";
            Controls.Add(_selTextBoxList);

            // Second row, labelled "Summary" unless a stored label is present.
            _selCheckBoxCalender = new HtmlInputCheckBox();
            _selCheckBoxCalender.ID = "_selCheckBoxC";
            if (!string.IsNullOrEmpty(selectedCheckBoxCalenderValue.ToString()))
                _selCheckBoxCalender.Checked = selectedCheckBoxCalenderValue;
            else
                _selCheckBoxCalender.Checked = true;
            Controls.Add(_selCheckBoxCalender);

            _selTextBoxCalender = new HtmlInputText();
            _selTextBoxCalender.ID = "_selTextBoxC";
            _selTextBoxCalender.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!string.IsNullOrEmpty(selectedTextBoxCalenderValue))
                _selTextBoxCalender.Value = selectedTextBoxCalenderValue;
            else
                _selTextBoxCalender.Value = "Summary";
            Controls.Add(_selTextBoxCalender);

            // Third row, labelled "Documents" unless a stored label is present.
            _selCheckBoxComplete = new HtmlInputCheckBox();
            _selCheckBoxComplete.ID = "_selCheckBoxCom";
            if (!string.IsNullOrEmpty(selectedCheckBoxCompleteValue.ToString()))
                _selCheckBoxComplete.Checked =selectedCheckBoxCompleteValue;
            else
                _selCheckBoxComplete.Checked = true;
            Controls.Add(_selCheckBoxComplete);

            _selTextBoxComplete = new HtmlInputText();
            _selTextBoxComplete.ID = "_selTextBoxCom";
            _selTextBoxComplete.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!string.IsNullOrEmpty(selectedTextBoxCompleteValue))
                _selTextBoxComplete.Value = selectedTextBoxCompleteValue;
            else
                _selTextBoxComplete.Value = "Documents";
            Controls.Add(_selTextBoxComplete);

            // Fourth row, labelled "Outputs" unless a stored label is present.
            _selCheckBoxAvg = new HtmlInputCheckBox();
            _selCheckBoxAvg.ID = "_selCheckBoxA";
            if (!string.IsNullOrEmpty(selectedCheckBoxAvgValue.ToString()))
                _selCheckBoxAvg.Checked = selectedCheckBoxAvgValue;
            else
                _selCheckBoxAvg.Checked = true;
            Controls.Add(_selCheckBoxAvg);

            _selTextBoxAvg = new HtmlInputText();
            _selTextBoxAvg.ID = "_selTextBoxA";
            _selTextBoxAvg.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!string.IsNullOrEmpty(selectedTextBoxAvgValue))
                _selTextBoxAvg.Value = selectedTextBoxAvgValue;
            else
                _selTextBoxAvg.Value = "Outputs";
            Controls.Add(_selTextBoxAvg);

            // Last row; its pair is the final row rendered and the last pair written back in
            // ApplyChanges.
            _selCheckBoxRACI = new HtmlInputCheckBox();
            _selCheckBoxRACI.ID = "_selCheckBoxR";
            if (!string.IsNullOrEmpty(selectedCheckBoxRACIValue.ToString()))
                _selCheckBoxRACI.Checked = selectedCheckBoxRACIValue;
            else
                _selCheckBoxRACI.Checked = true;
            Controls.Add(_selCheckBoxRACI);

            _selTextBoxRACI = new HtmlInputText();
            _selTextBoxRACI.ID = "_selTextBoxR";
            _selTextBoxRACI.Attributes.Add("style", "font-family:Verdana;font-size:11px;");
            if (!string.IsNullOrEmpty(selectedTextBoxRACIValue))
                _selTextBoxRACI.Value = selectedTextBoxRACIValue;
            else
                _selTextBoxRACI.Value = "RACI";
            Controls.Add(_selTextBoxRACI);
        }

        /// <summary>
        /// Writes the layout by hand without calling the base rendering, so only this table
        /// appears. It holds a "Tabs:" header row, then one row per tab with its checkbox and text
        /// box, in the order they were created.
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
            writer.Write("<tr>");
            writer.Write("<td>");
            _selCheckBoxRACI.RenderControl(writer);
            _selTextBoxRACI.RenderControl(writer);
            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("</Table>");
        }

        /// <summary>
        /// Calls EnsureChildControls first so the control fields are set and hold the posted values
        /// before they are read.
        /// </summary>
        public override bool ApplyChanges()
        {
            EnsureChildControls();
            
            // The edited part is expected to be a ProcessViewerWebPart; any other type gives null
            // here, and the property writes below would throw.
            ProcessViewerWebPart webPart = WebPartToEdit as ProcessViewerWebPart;
            
            // Check states are stored as "True" or "False" strings, and labels are stored exactly
            // as typed, including empty text.
            webPart.myEditorPartListCheck = _selCheckBoxList.Checked.ToString();
            webPart.myEditorPartListText = _selTextBoxList.Value;

            webPart.myEditorPartCalenderCheck =_selCheckBoxCalender.Checked.ToString();
            webPart.myEditorPartCalenderText = _selTextBoxCalender.Value;

            webPart.myEditorPartCompleteCheck = _selCheckBoxComplete.Checked.ToString();
            webPart.myEditorPartCompleteText = _selTextBoxComplete.Value;

            webPart.myEditorPartAvgCheck = _selCheckBoxAvg.Checked.ToString();
            webPart.myEditorPartAvgText = _selTextBoxAvg.Value;

            webPart.myEditorPartAvgCheck = _selCheckBoxAvg.Checked.ToString();
            webPart.myEditorPartAvgText = _selTextBoxAvg.Value;

            
            webPart.myEditorPartRACICheck = _selCheckBoxRACI.Checked.ToString();
            webPart.myEditorPartRACIText = _selTextBoxRACI.Value;
            // Returning true reports that the changes were applied.
            return true;
        }

        /// <summary>
        /// Copies the web part's stored strings into this editor's properties, then calls
        /// EnsureChildControls so CreateChildControls reads the new values. If the controls already
        /// exist, EnsureChildControls does not rebuild them, and they keep the values they were
        /// built with.
        /// </summary>
        public override void SyncChanges()
        {
            ProcessViewerWebPart webPart = WebPartToEdit as ProcessViewerWebPart;

            // An empty stored check leaves the current value in place, which is true by default. A
            // non-empty string is read by bool.TryParse, which ignores letter case, so "True" or
            // "false" give their value. Text it cannot parse, such as "yes", leaves the out value
            // false, so the tab is shown unchecked.
            if (!string.IsNullOrEmpty(webPart.myEditorPartListCheck))
            {
                bool blnSelectedValue;
                var isTrue = bool.TryParse(webPart.myEditorPartListCheck, out blnSelectedValue);
                selectedCheckBoxListValue = blnSelectedValue;
            }

            // Labels are copied even when null or empty; CreateChildControls then shows the
            // default label for that tab.
            selectedTextBoxListValue = webPart.myEditorPartListText;

            // Same parse rule for the second tab's check state.
            if (!string.IsNullOrEmpty(webPart.myEditorPartCalenderCheck))
            {
                bool blnSelectedValue;
                var isTrue = bool.TryParse(webPart.myEditorPartCalenderCheck, out blnSelectedValue);
                selectedCheckBoxCalenderValue = blnSelectedValue;
            }
            selectedTextBoxCalenderValue = webPart.myEditorPartCalenderText;

            if (!string.IsNullOrEmpty(webPart.myEditorPartCompleteCheck))
            {
                bool blnSelectedValue;
                var isTrue = bool.TryParse(webPart.myEditorPartCompleteCheck, out blnSelectedValue);
                selectedCheckBoxCompleteValue = blnSelectedValue;
            }
            selectedTextBoxCompleteValue = webPart.myEditorPartCompleteText;

            if (!string.IsNullOrEmpty(webPart.myEditorPartAvgCheck))
            {
                bool blnSelectedValue;
                var isTrue = bool.TryParse(webPart.myEditorPartAvgCheck, out blnSelectedValue);
                selectedCheckBoxAvgValue = blnSelectedValue;
            }
            selectedTextBoxAvgValue = webPart.myEditorPartAvgText;

            // Same parse rule for the last tab's check state; an empty stored string keeps the
            // current value.
            if (!string.IsNullOrEmpty(webPart.myEditorPartRACICheck))
            {
                bool blnSelectedValue;
                var isTrue = bool.TryParse(webPart.myEditorPartRACICheck, out blnSelectedValue);
                selectedCheckBoxRACIValue = blnSelectedValue;
            }
            selectedTextBoxRACIValue = webPart.myEditorPartRACIText;

            // Runs last, so controls created here are built from the values just copied rather
            // than from the defaults.
            EnsureChildControls();
        }
    }
}
