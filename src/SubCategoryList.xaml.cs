/*
 * Shows the tasks of one sub-category within one category, through a CollectionViewSource found as
 * the resource TasksGroupViewSource. FilterTasks installs a predicate on that view, and it runs
 * again whenever Category or SubCategory is assigned. HasVisibleChildren counts what passes, which
 * the guide page uses to skip empty sub-categories. Clicking a task either selects it in the
 * plugin manager or, for a gray launcher, opens a tip popup whose Learn More button opens the
 * task's GrayURL.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using Button = System.Windows.Controls.Button;

using Sonic.PluginFramework;

namespace PelvaNia.Framework
{
    public partial class SubCategoryList : UserControl
    {
        #region Constructors

        #region Public

        public SubCategoryList()
        {
            // No filter is installed here; one is added once Category or SubCategory is assigned.
            Initialize();
        }

        #endregion

        #region Internal

        public SubCategoryList(Category cat, Category subCat)
        {
            // The fields are set before the filter is installed so that it sees both categories
            // from its first evaluation.
            _Category = cat;
            _SubCategory = subCat;

            Initialize();

            FilterTasks();
        }

        private void Initialize()
        {
            try
            {
                InitializeComponent();
                // Null when the resource is not found; FilterTasks then does nothing and
                // HasVisibleChildren reports false.
                _ViewTasksSource = this.TryFindResource("TasksGroupViewSource") as CollectionViewSource;
            }
            catch (System.Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
        }
        
        #endregion

        #endregion

        #region Fields

        private Category _Category;
        private Category _SubCategory;

        private CollectionViewSource _ViewTasksSource;

        #endregion

        #region Properties

        public Category Category
        {
            get { return _Category; }
            set
            {
                _Category = value;
                FilterTasks();
            }
        }

        public Category SubCategory
        {
            get { return _SubCategory; }
            set
            {
                _SubCategory = value;
                FilterTasks();
            }
        }

        /// <summary>
        /// Checks the number of visible tasks.
        /// </summary>
        /// <returns>
        /// False if no tasks are visible; true otherwise.
        /// </returns>
        public bool HasVisibleChildren
        {
            get
            {
                int VisibleTasks = 0;
                if ((_ViewTasksSource != null) && (_ViewTasksSource.View != null))
                {
                    // Sums the item counts of the groups left after filtering; any total above
                    // zero counts as visible.
                    foreach (CollectionViewGroup group in _ViewTasksSource.View.Groups)
                    {
                        VisibleTasks += group.Items.Count;
                    }
                }

                return (VisibleTasks > 0);
            }
        }


        #endregion

        #region Events

        private void LearnMoreClicked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                Button learnMoreLink = sender as Button;
                if ((learnMoreLink != null) && (learnMoreLink.CommandParameter != null))
                {
                    if (learnMoreLink.CommandParameter is Task)
                    {
                        Task clickedTask = learnMoreLink.CommandParameter as Task;
                        // Only gray launchers have a Learn More target; clicks for other tasks do
                        // nothing.
                        if (clickedTask.IsGrayLauncher == true)
                        {
                            System.Diagnostics.Process.Start(clickedTask.GrayURL);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        private void taskBtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                Button taskBtn = sender as Button;

                if ((taskBtn != null) && (taskBtn.CommandParameter != null))
                {
                    if (taskBtn.CommandParameter is Task)
                    {
                        Task clickedTask = taskBtn.CommandParameter as Task;
                        if (clickedTask.IsGrayLauncher == true)
                        {
                            Popup TipPopup = (Popup)taskBtn.FindName("tipPopup");
                            if (TipPopup != null)
                            {
                                TipPopup.IsOpen = true;
                                TipPopup.Focusable = true;
                                TipPopup.Focus();
                                // With StaysOpen false the popup closes when the user clicks
                                // outside it.
                                TipPopup.StaysOpen = false;


                                TextBlock popupText = (TextBlock)TipPopup.FindName("tipText");
                                if (popupText != null)
                                {
                                    popupText.Text = clickedTask.PopupText;
                                }

                                Button LearnMoreBtn = (Button)TipPopup.FindName("LearnMore");
                                if (LearnMoreBtn != null)
                                {
                                    LearnMoreBtn.Content = clickedTask.LearnMoreText;
                                }
                            }
                        }
                        else
                        {
                            // Tasks that are not gray launchers go straight to the plugin
                            // manager's selection.
                            PluginMgr.Current.SelectTask(taskBtn.CommandParameter as Task);
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods

        private void FilterTasks()
        {
            if ((_ViewTasksSource != null) && (_ViewTasksSource.View != null))
            {
                // The predicate reads Category and SubCategory when it runs, not when it is
                // created, so each evaluation uses the current keys.
                _ViewTasksSource.View.Filter = (item) =>
                {
                    Task task = item as Task;
                    bool include = false;

                    // A task passes only if it is shown in menus, is not uninstalled, and its
                    // category and sub-category keys match exactly under case-sensitive string
                    // equality; a task with an empty sub-category key never passes, even when
                    // SubCategory's key is empty.
                    if ((task != null)
                        && (Category != null)
                        && (SubCategory != null)
                        && task.ShowInMenus
                        && (task.CategoryKey == Category.Key)
                        && (!String.IsNullOrEmpty(task.SubCategoryKey))
                        && (task.SubCategoryKey == SubCategory.Key)
                        && (task.State != Task.TaskState.Uninstalled))
                    {
                        include = true;
                    }

                    return include;
                };
            }
        }

        #endregion
    }
}
