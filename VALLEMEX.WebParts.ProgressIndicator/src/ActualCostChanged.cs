using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using VALLEMEX.WebParts;
using System.Security;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ProgressIndicator
{
    /// <summary>
    /// This class implements NotifyPropertyChanged interface. 
    /// This is needed to update UI compoments when updated values are available.
    /// </summary>
    public class ActualCostChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// Private variable to store the actual cost value
        /// </summary>
        private string _actualCostValue;
        /// <summary>
        /// Gets or sets the ActualCostValue property.
        /// </summary>
        public string ActualCostValue
        {
            get { return _actualCostValue; }
            set
            {
                _actualCostValue = value;
                // Notification is raised on every set, even when the new value equals the old one.
                NotifyPropertyChanged("ActualCostValue");
            }
        }
        /// <summary>
        /// NotifyPropertyChanged Event will be notified when any changes are made to the properties. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// NotifyPropertyChanged Event will be notified when any changes are made to the properties. 
        /// </summary>
        /// <param name="propertyName">Name of the property changed</param>
        private void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
