/*
 * Holds one panel's display data (index, icon, name, status and description) and raises
 * PropertyChanged from every setter, so bound views refresh when any field is assigned.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace TrayPanels
{
    public class Panel : INotifyPropertyChanged
    {
        private int index;
        private string name;
        private ImageSource icon;
        private string status;
        private string description;



        public event PropertyChangedEventHandler PropertyChanged;


        public int Index { get { return index; } set { index = value; NotifyPropertyChanged("Index"); } }
        public ImageSource Icon { get { return icon; } set { icon = value; NotifyPropertyChanged("Icon"); } }
        public string Name { get { return name; } set { name = value; NotifyPropertyChanged("Name"); } }
        public string Status { get { return status; } set { status = value; NotifyPropertyChanged("Status"); } }
        public string Description { get { return description; } set { description = value; NotifyPropertyChanged("Description"); } }


        /// <summary>
        /// Raises the event only when a handler is attached; setters call it even when the new
        /// value equals the old one.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
