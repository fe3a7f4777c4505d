/*
 * Hosts the activity view inside a configurable border and reads from the init parameters which
 * item attributes map to which activity fields. It then loads list items asynchronously through
 * the inherited client. The loaded XML is only stored. Each publisher event runs Update, which
 * picks the one Item whose id attribute is in the current filter ids and copies its attributes
 * into the ActivityControl, or clears every field when none matches. Unhandled application
 * exceptions are marked handled and passed to OnError, and the instance is exposed to page script
 * as "LayoutRoot".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;


namespace VALLEMEX.WebParts.ActivityViewerWebPart
{
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        private readonly string _descriptionField;
        private readonly string _inputsField, _summaryField, _responsibleField, _accountableField, _consultField, _informField, _outputsField;
        private readonly string _templatesGuidesField;

        private readonly bool _templatesGuidesFieldExists;
        private readonly ActivityControl _activityControl;
        /// <summary>
        /// Stays null until the first GetListItemsCompleted callback; Update does nothing while it
        /// is null.
        /// </summary>
        private XElement _items;

        public LayoutRoot(IDictionary<string, string> properties) : base("ActivityViewer", properties)
        {
            // Marking every unhandled exception as handled keeps the application running after an
            // error; App subscribes its own handler to the same event as well.
            Application.Current.UnhandledException += (sender, exception) =>
            {
                exception.Handled = true;
                OnError(exception.ExceptionObject);
            };

            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            _activityControl = new ActivityControl();

            string borderthickness = "0";
            string bordercolor = "Black";
            // When WebPartBorderThickness is empty, the border becomes 1 and LightGray, overriding
            // any configured color. Otherwise the configured thickness is used with
            // WebPartBorderColor, or Black if that is empty.
            if (!string.IsNullOrEmpty(properties["WebPartBorderColor"]))
            {
                if (!string.IsNullOrEmpty(properties["WebPartBorderColor"]))
                    bordercolor = properties["WebPartBorderColor"];
                else
                    bordercolor = "Black";
            }

            if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {
                if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
                    borderthickness = properties["WebPartBorderThickness"];
                else
                    borderthickness = "0";
            }
            else
            {
                borderthickness = "1";
                bordercolor = "LightGray";
            }

            var border = new System.Windows.Controls.Border();
            border.BorderThickness = new System.Windows.Thickness(Convert.ToDouble(borderthickness));
            border.BorderBrush = new System.Windows.Media.SolidColorBrush(bordercolor.ToColor().GetValueOrDefault());
            border.Child = _activityControl;
            Content = border;

            _descriptionField = properties["descriptionField"];
            _inputsField = properties["inputsField"];
            _summaryField = properties["summaryField"];
            _responsibleField = properties["responsibleField"];
            _accountableField = properties["accountableField"];
            _consultField = properties["consultField"];
            _informField = properties["informField"];
            _outputsField = properties["outputsField"];
            _templatesGuidesField = properties["templateGuidesField"];
            // Convert.ToBoolean accepts "True" or "False" in any letter case, returns false for
            // null and throws FormatException for any other text.
            _templatesGuidesFieldExists = Convert.ToBoolean(properties["templateGuidesFieldExist"]);


            // The handler is attached before the request starts. It only stores the XML and does
            // not call Update, so nothing is shown until the next publisher event.
            _client.GetListItemsCompleted += ListItems => _items = ListItems;
            _client.BeginGetListViewItems(_list, _listView);

            if (!_templatesGuidesFieldExists)
                _activityControl.HideTemplatesGuides();
        }

        protected override void ProcessPublisherEvent(string s)
        {
            // Update runs after the base handler has processed the event, reading the filter ids
            // and id field held by the base class.
            base.ProcessPublisherEvent(s);
            Update();
        }

        private void Update()
        {
            if (_items == null) return;

            // SingleOrDefault throws InvalidOperationException when more than one Item matches.
            // Every Item needs the id attribute, or .Value throws NullReferenceException.
            XElement item =
                _items.Descendants("Item").SingleOrDefault(
                    i => _filterIds.Contains(i.Attribute(_idField).Value));

            if (item != null)
            {
                // Every field except templates/guides is required: a missing attribute makes
                // .Value throw NullReferenceException and stops the update partway.
                _activityControl.Description = item.Attribute(_descriptionField).Value;
                // Task would have Inputs, Templates/Guides and Outputs to show
                // User in that case should be able to click on them and then open them

                _activityControl.SetInputs(item.Attribute(_inputsField).Value);
                _activityControl.Summary = item.Attribute(_summaryField).Value;
                _activityControl.Responsible = item.Attribute(_responsibleField).Value;
                _activityControl.Accountable = item.Attribute(_accountableField).Value;
                _activityControl.Consult = item.Attribute(_consultField).Value;
                _activityControl.Inform = item.Attribute(_informField).Value;
                _activityControl.SetOutputs(item.Attribute(_outputsField).Value);
                // Templates/guides is the only optional field. When the attribute is absent, that
                // panel is cleared.
                if (item.Attribute(_templatesGuidesField) != null)
                {
                    _activityControl.SetTemplatesGuides(item.Attribute(_templatesGuidesField).Value);
                }
                else
                {
                    _activityControl.SetTemplatesGuides(string.Empty);
                }
            }
            else
            {
                // With no matching item every field is reset. The Set calls with empty strings
                // clear the panels again and switch their backgrounds to the fallback color, which
                // the Clear calls alone do not do.
                _activityControl.Description = string.Empty;
                _activityControl.ClearInputs();
                _activityControl.Summary = string.Empty;
                _activityControl.Responsible = string.Empty;
                _activityControl.Accountable = string.Empty;
                _activityControl.Consult = string.Empty;
                _activityControl.Inform = string.Empty;
                _activityControl.ClearOutputs();
                _activityControl.ClearTemplatesGuides();

                _activityControl.SetInputs(string.Empty);
                _activityControl.SetOutputs(string.Empty);
                _activityControl.SetTemplatesGuides(string.Empty);
            }
        }
    }
}
