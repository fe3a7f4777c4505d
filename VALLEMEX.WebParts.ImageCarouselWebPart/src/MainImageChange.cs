/*
 * Holds the picture, detail text and center coordinates for a main image view, and reports each
 * change through INotifyPropertyChanged so that bound controls refresh. Every setter stores the
 * value and then raises PropertyChanged with its own property name, even when the new value equals
 * the old one.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;
 
namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public class MainImageChange : INotifyPropertyChanged
    {
        private BitmapImage _mainViewBoxImageURL;

        public BitmapImage MainViewBoxImageURL
        {
            get { return _mainViewBoxImageURL; }
            set
            {
                _mainViewBoxImageURL = value;
                // The name passed must match the property exactly, because listeners use it to
                // pick which binding to refresh.
                NotifyPropertyChanged("MainViewBoxImageURL");
            }
        }

        private string _mainDetailDisplay;

        public string MainDetailDisplay
        {
            get { return _mainDetailDisplay; }
            set
            {
                _mainDetailDisplay = value;
                NotifyPropertyChanged("MainDetailDisplay");
            }
        }

        private double _mainImageCenterX;

        public double MainImageCenterX
        {
            get { return _mainImageCenterX; }
            set
            {
                _mainImageCenterX = value;
                NotifyPropertyChanged("MainImageCenterX");
            }
        }

        private double _mainImageCenterY;

        public double MainImageCenterY
        {
            get { return _mainImageCenterY; }
            set
            {
                _mainImageCenterY = value;
                NotifyPropertyChanged("MainImageCenterY");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // PropertyChanged is null until something subscribes, so raising it unchecked would
            // throw a NullReferenceException.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
