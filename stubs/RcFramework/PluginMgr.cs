// Stand-in for the host program's plugin manager: it loads the plugins' tasks and shows the
// selected task's view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Sonic.PluginFramework
{
    public class PluginMgr : INotifyPropertyChanged
    {
        #region Fields

        public const string PluginMgrKey = "PluginMgr";

        private List<Plugin> _Plugins = new List<Plugin>();
        private ObservableCollection<Task> _TaskList = new ObservableCollection<Task>();
        private Hashtable _TaskUIs = new Hashtable();
        private TaskUI _CurrentTaskUI;
        private bool _EnableTouchPoints = false;

        #endregion

        #region Delegates and Events

        public delegate void EnableTouchPointsDelegate(bool bEnabled);

        public event EnableTouchPointsDelegate OnEnableTouchPoints;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The manager registered in the application's resources under PluginMgrKey.
        /// </summary>
        public static PluginMgr Current
        {
            get { return Application.Current.Resources[PluginMgrKey] as PluginMgr; }
        }

        public IEnumerable<Task> TaskList
        {
            get { return _TaskList; }
        }

        /// <summary>
        /// The selected task's view, for the host to show.
        /// </summary>
        public TaskUI CurrentTaskUI
        {
            get { return _CurrentTaskUI; }
        }

        public bool EnableTouchPoints
        {
            get { return _EnableTouchPoints; }
            set
            {
                _EnableTouchPoints = value;

                if (OnEnableTouchPoints != null)
                {
                    OnEnableTouchPoints(value);
                }
            }
        }

        #endregion

        #region Methods

        public void AddPlugin(Plugin plugin)
        {
            _Plugins.Add(plugin);
        }

        /// <summary>
        /// Load puts the added plugins' tasks into the task list; LoadComplete follows it.
        /// </summary>
        public void StartupServices(StartupKind kind)
        {
            if (kind == StartupKind.Load)
            {
                foreach (Plugin plugin in _Plugins)
                {
                    foreach (Task task in plugin.Tasks)
                    {
                        _TaskList.Add(task);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the task the current one, creating its view the first time it is selected.
        /// </summary>
        public void SelectTask(Task task)
        {
            TaskUI taskUI = _TaskUIs[task.Key] as TaskUI;

            if (taskUI == null)
            {
                taskUI = (TaskUI)Activator.CreateInstance(Type.GetType(task.FullTypeName, true));
                taskUI.TaskInfo = task;
                taskUI.PropertyChanged += TaskUIPropertyChangedHandler;
                _TaskUIs[task.Key] = taskUI;
            }

            _CurrentTaskUI = taskUI;

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("CurrentTaskUI"));
            }
        }

        protected virtual void TaskUIPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
