/*
 * Provides a UserControl base that implements INotifyPropertyChanged, so subclasses call
 * RaisePropertyChanged with a property name to notify bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace StyleCommon.BaseControls
{
    public class BaseUserControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
