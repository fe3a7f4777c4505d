using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace VALLEMEX.WebParts.ProgressIndicator
{
    /// <summary>
    /// This class implements NotifyPropertyChanged interface. 
    /// This is needed to update UI compoments when updated values are available.
    /// </summary>
    public class IndicatorColorChange : INotifyPropertyChanged
    {
        /// <summary>
        /// These hold the start and stop brushes of the indicator colour. Each setter raises a
        /// notification on every set, even when the value is unchanged.
        /// </summary>
        private Brush _indicatorNewColorStart;
        private Brush _indicatorNewColorStop;

        /// <summary>
        /// Gets or sets the IndicatorNewColorStart property.
        /// </summary>
        public Brush IndicatorNewColorStart
        {
            get { return _indicatorNewColorStart; }
            set
            {
                _indicatorNewColorStart = value;
                NotifyPropertyChanged("IndicatorNewColorStart");
            }
        }
        /// <summary>
        /// Gets or sets the IndicatorNewColorStop property.
        /// </summary>
        public Brush IndicatorNewColorStop
        {
            get { return _indicatorNewColorStop; }
            set
            {
                _indicatorNewColorStop = value;
                NotifyPropertyChanged("IndicatorNewColorStop");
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
