/*
 * Builds a WPF application whose window shows whichever task view the plugin manager has selected,
 * with a single plugin whose category holds a guide task and several launcher tasks. Main
 * registers the manager in the application's resources, wires two host callbacks, fills and loads
 * the plugin, binds the window content to the manager's CurrentTaskUI, selects the guide task and
 * runs. The order matters: the plugin is added before Load, because Load copies the tasks at that
 * moment, and the guide task is selected last so its view appears through the binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using PelvaNia.Framework;

using Sonic.PluginFramework;

namespace GuideHost
{
    /// <summary>
    /// The shortest host of the guide page: it registers the plugin manager, gives it one plugin's
    /// tasks and shows the selected task's view in one window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The Application comes first, since PluginMgr.Current reads
            // Application.Current.Resources and needs a live application.
            Application app = new Application();
            Window window = new Window();
            RcPluginMgr pluginMgr = new RcPluginMgr();

            // Registering under PluginMgrKey is what lets PluginMgr.Current find this manager.
            app.Resources[PluginMgr.PluginMgrKey] = pluginMgr;

            // The manager's CreateRedirectURL returns whatever this handler builds from its
            // parameter; the parameter is escaped so it is safe inside a query string.
            pluginMgr.OnCreateRedirectURL += (redirectParam) => "https://www.example.com/help?topic=" + Uri.EscapeDataString(redirectParam);
            // With the task "Guide" in state ErrorAtStart, the title becomes "Guide:
            // ErrorAtStart".
            pluginMgr.OnTaskUIStateChanged += (taskUI, taskUIState) => window.Title = taskUI.TaskInfo.DisplayName + ": " + taskUIState;

            Plugin plugin = new Plugin();
            // The plugin's tasks must be filled in before Load runs; tasks added afterwards would
            // not reach the manager's task list.
            Task guideTask = CreatePlugin(plugin);

            pluginMgr.AddPlugin(plugin);
            // Load copies every task of the added plugins into TaskList; LoadComplete follows it.
            pluginMgr.StartupServices(StartupKind.Load);
            pluginMgr.StartupServices(StartupKind.LoadComplete);

            // The window follows the view of whichever task is selected.
            window.SetBinding(ContentControl.ContentProperty, new Binding("CurrentTaskUI") { Source = pluginMgr });
            // Size changes reach the view only while the guide page is the current one; other
            // views never see them.
            window.SizeChanged += (sender, e) =>
            {
                RcGuidePageTaskUI guidePage = pluginMgr.CurrentTaskUI as RcGuidePageTaskUI;
                if (guidePage != null)
                {
                    guidePage.OnMainWindowSizeChanged(e.NewSize.Height, e.NewSize.Width);
                }
            };
            // This title stays until the first state change replaces it.
            window.Title = "Guide";
            window.Width = 900;
            window.Height = 600;

            // The view is created here from the task's type name, and the resulting
            // PropertyChanged updates the window's content binding.
            pluginMgr.SelectTask(guideTask);
            app.Run(window);
        }

        /// <summary>
        /// Fills the plugin with one category: the guide task, a featured task, three shown
        /// subcategories and one whose tasks are all hidden. Returns the guide task.
        /// </summary>
        private static Task CreatePlugin(Plugin plugin)
        {
            Category category = new Category() { Key = "Create", DisplayName = "Create" };
            Category burn = new Category() { Key = "Burn", DisplayName = "Burn", Priority = 1 };
            Category copy = new Category() { Key = "Copy", DisplayName = "Copy", Priority = 2 };
            Category audio = new Category() { Key = "Audio", DisplayName = "Audio", Priority = 3 };
            Category hidden = new Category() { Key = "Hidden", DisplayName = "Hidden", Priority = 4 };

            // The children are added in priority order 3, 1, 4, 2, not sorted.
            category.Children.AddRange(new Category[] { audio, burn, hidden, copy });

            // The guide task has no subcategory and is kept out of menus.
            Task guideTask = AddTask(plugin, category, "Guide", String.Empty, typeof(RcGuidePageTaskUI));
            guideTask.ShowInMenus = false;

            AddTask(plugin, category, "Quick Start", String.Empty, typeof(RcTaskUI));
            AddTask(plugin, category, "Burn Data Disc", burn.Key, typeof(RcTaskUI));
            AddTask(plugin, category, "Copy Disc", copy.Key, typeof(RcTaskUI));
            AddTask(plugin, category, "Rip Audio", audio.Key, typeof(RcTaskUI));

            Task grayTask = AddTask(plugin, category, "Master Audio", audio.Key, typeof(RcTaskUI));
            grayTask.IsGrayLauncher = true;
            grayTask.PopupText = "Mastering comes with the full edition.";
            grayTask.LearnMoreText = "Learn more";
            grayTask.GrayURL = "https://www.example.com/mastering";

            AddTask(plugin, category, "Archive Discs", hidden.Key, typeof(RcTaskUI)).State = Task.TaskState.Uninstalled;
            AddTask(plugin, category, "Archive Settings", hidden.Key, typeof(RcTaskUI)).ShowInMenus = false;

            return guideTask;
        }

        /// <summary>
        /// Key and DisplayName are both the name. SelectTask caches views by Key, so two tasks with
        /// the same name would share one view.
        /// </summary>
        private static Task AddTask(Plugin plugin, Category category, string name, string subCategoryKey, Type viewType)
        {
            Task task = new Task()
            {
                Key = name,
                DisplayName = name,
                FullTypeName = viewType.AssemblyQualifiedName,
                Category = category,
                SubCategoryKey = subCategoryKey,
                ShowInMenus = true
            };

            plugin.Tasks.Add(task);

            return task;
        }
    }
}
