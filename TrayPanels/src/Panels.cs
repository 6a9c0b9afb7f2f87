/*
 * Wraps an observable list of Panel items and forwards add, remove, clear and indexed replacement
 * to it, raising PropertyChanged for PanelsList after each change as well as the collection's own
 * notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TrayPanels
{
    public class Panels : INotifyPropertyChanged
    {
        private ObservableCollection<Panel> panelsList = new ObservableCollection<Panel>();

        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>
        /// Replacing the whole list raises PropertyChanged; Count and the indexer then read the new
        /// list.
        /// </summary>
        public ObservableCollection<Panel> PanelsList { get { return panelsList; } set { panelsList = value; NotifyPropertyChanged("PanelsList"); } }
        /// <summary>
        /// Count raises no change notification of its own, so bindings to it refresh only when they
        /// re-read it.
        /// </summary>
        public int Count { get { return panelsList.Count; } }


        public void Add(Panel panel) { PanelsList.Add(panel); NotifyPropertyChanged("PanelsList"); }
        public void Remove(Panel panel) { PanelsList.Remove(panel); NotifyPropertyChanged("PanelsList"); }
        public void Clear() { PanelsList.Clear(); NotifyPropertyChanged("PanelsList"); }

        

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Indexing goes straight to the underlying collection, so an out-of-range index throws
        /// just as the collection does.
        /// </summary>
        public Panel this[int index] { get { return panelsList[index]; } set { panelsList[index] = value; NotifyPropertyChanged("PanelsList"); } }
    }
}
