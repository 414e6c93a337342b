/*
 * Extends the plugin manager with two hooks the host can subscribe to: building a redirect URL
 * from a parameter, and hearing when a task UI's TaskUIState changes.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Sonic.PluginFramework;

namespace PelvaNia.Framework
{
    /// <summary>
    /// This is the base class for a plugin manager that is used for ValletraCentral.  This manager will load plugins such as RcTasks.
    /// </summary>
    public class RcPluginMgr : PluginMgr
    {
        #region Constructors

        #region Public

        public RcPluginMgr()
        {
        }

        #endregion

        #endregion

        #region Properties

        #endregion

        #region Delegates

        public delegate string CreateRedirectURLDelegate(string redirectParam);
        public delegate void TaskUIStateChangedDelegate(RcTaskUI taskUI, TaskUIState taskUIState);

        #endregion

        #region Events

        public event CreateRedirectURLDelegate OnCreateRedirectURL;
        public event TaskUIStateChangedDelegate OnTaskUIStateChanged;

        #endregion

        #region Delegate Methods

        public string CreateRedirectURL(string redirectParam)
        {
            string redirectUrl = string.Empty;

            // With no subscriber the result is an empty string; with several, the multicast call
            // returns only the last handler's value.
            if (OnCreateRedirectURL != null)
            {
                redirectUrl = OnCreateRedirectURL(redirectParam);
            }

            return redirectUrl;
        }


        #endregion

        #region Overrides

        protected override void TaskUIPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first; the TaskUIState event follows only for that property
            // name and passes the state read back from the sender.
            base.TaskUIPropertyChangedHandler(sender, e);
            RcTaskUI castedSender = sender as RcTaskUI;

            if (e.PropertyName == "TaskUIState")
            {
                if (OnTaskUIStateChanged != null)
                {
                    OnTaskUIStateChanged(castedSender, castedSender.TaskUIState);
                }
            }
        }

        #endregion
    }
}
