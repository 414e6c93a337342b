// Stand-in for the host program's task view base.
using System.ComponentModel;
using System.Windows.Controls;

namespace Sonic.PluginFramework
{
    /// <summary>
    /// The view of one task; the plugin manager sets its TaskInfo and listens to its changes.
    /// </summary>
    public class TaskUI : UserControl, INotifyPropertyChanged
    {
        private Task _TaskInfo = null;

        protected bool _NeedsAttention = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public Task TaskInfo
        {
            get { return _TaskInfo; }
            set
            {
                _TaskInfo = value;
                NotifyPropertyChanged("TaskInfo");
            }
        }

        public virtual bool NeedsAttention
        {
            get { return _NeedsAttention; }
            set
            {
                _NeedsAttention = value;
                NotifyPropertyChanged("NeedsAttention");
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
