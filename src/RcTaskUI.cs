/*
 * Base class for task UIs that adds a TaskUIState dependency property, lazily created progress,
 * error and completion objects, and path unlocking by task key. The TaskUIState and NeedsAttention
 * setters keep TaskInfo.NeedsAttention true in either error state and equal to this control's
 * NeedsAttention otherwise, whichever setter runs last. IntializePluginMgrForDesigner builds a
 * plugin manager around one plugin and registers it as an application resource.
 */
using System.Windows;

using Valletra.WPF.Windows.Controls;

using Sonic.PluginFramework;

namespace PelvaNia.Framework
{
    public class RcTaskUI : TaskUI
    {
        #region Fields

        private          ProgressInfo            _ProgressData        = null;
        private          ErrorInfo               _ErrorData           = null;
        private          CompleteInfo            _CompleteData        = null;

        public    static DependencyProperty      TaskUIStateProperty;

        #endregion

        #region Constructors

        static RcTaskUI()
        {
            // Registered once per type in the static constructor, with TaskUIState.Normal as the
            // default.
            TaskUIStateProperty      = DependencyProperty.Register(   "TaskUIState",
                                                                      typeof(TaskUIState),
                                                                      typeof(RcTaskUI),
                                                                      new PropertyMetadata( TaskUIState.Normal ));
        }

        #endregion

        #region Properties

        public ProgressInfo ProgressData
        {
            get
            {
                // Created on first read and reused afterwards, so this getter does not return
                // null; the two getters below work the same way.
                if (_ProgressData == null)
                {
                    _ProgressData = new ProgressInfo();
                }

                return _ProgressData;
            }
        }

        public CompleteInfo CompleteData
        {
            get
            {
                if (_CompleteData == null)
                {
                    _CompleteData = new CompleteInfo();
                }

                return _CompleteData;
            }
        }

        public ErrorInfo ErrorData
        {
            get
            {
                if (_ErrorData == null)
                {
                    _ErrorData = new ErrorInfo();
                }

                return _ErrorData;
            }
        }

        #endregion

        #region Methods

        public void UnlockPaths()
        {
            // Does nothing while TaskInfo is null; otherwise the task key selects the paths to
            // release.
            if ( TaskInfo != null )
            {
                PathLocker.UnlockPaths(TaskInfo.Key);
            }
        }

        #endregion

        #region Protected

        protected void IntializePluginMgrForDesigner( Sonic.PluginFramework.Plugin newPluginToAdd )
        {
            RcPluginMgr defaultMgr = new RcPluginMgr();

            defaultMgr.AddPlugin(newPluginToAdd);
            // Load runs before LoadComplete, and only then is the manager stored under
            // PluginMgrKey.
            defaultMgr.StartupServices(StartupKind.Load);
            defaultMgr.StartupServices(StartupKind.LoadComplete);

            Application.Current.Resources[PluginMgr.PluginMgrKey] = defaultMgr;
        }

        #endregion

        #region Override Methods

        public TaskUIState TaskUIState
        {
            get
            {
                return (TaskUIState)GetValue(TaskUIStateProperty);
            }

            set
            {
                // The TaskInfo flag is updated before the new state is stored: either error state
                // forces it true, and any other state falls back to NeedsAttention.
                if (TaskInfo != null)
                {
                    if (value == TaskUIState.ErrorAtStart || value == TaskUIState.ErrorDuringProgress)
                    {
                        TaskInfo.NeedsAttention = true;
                    }
                    else
                    {
                        TaskInfo.NeedsAttention = this.NeedsAttention;
                    }
                }

                // Setting TaskUIStateProperty through SetValue or a binding skips this setter, so
                // neither the TaskInfo flag nor the notice below follows; RcPluginMgr reacts to
                // the TaskUIState name raised here.
                SetValue( TaskUIStateProperty, value );
                NotifyPropertyChanged( "TaskUIState" );
            }
        }

        #endregion

        public override bool NeedsAttention
        {
            get
            {
                return _NeedsAttention;
            }

            set
            {
                if (TaskInfo != null)
                {
                    // While in an error state, TaskInfo stays flagged whatever value is given; the
                    // value is still kept and applies once TaskUIState is set to a non-error
                    // state.
                    if (this.TaskUIState == TaskUIState.ErrorAtStart || this.TaskUIState == TaskUIState.ErrorDuringProgress)
                    {
                        TaskInfo.NeedsAttention = true;
                    }
                    else
                    {
                        TaskInfo.NeedsAttention = value;
                    }
                }

                _NeedsAttention = value;

                NotifyPropertyChanged("NeedsAttention");
            }
        }
    }
}
