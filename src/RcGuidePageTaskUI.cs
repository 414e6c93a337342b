/*
 * Fills a guide page from TaskInfo with three areas: a featured-task list, a two-column grid of
 * sub-category lists, and, when RxCertificates.ShowTochPoint is set, a touch-point browser
 * control. The same setup methods run from the constructor, on every change to the plugin
 * manager's task list, and whenever TaskInfo changes. The grid setups clear their contents first,
 * so repeated calls rebuild rather than add. While TaskInfo is null the setup methods leave their
 * areas alone. Window size changes and the plugin manager's touch-point switch adjust the
 * touch-point control afterwards.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;

using Valletra.WPF.Windows.Controls;

using Sonic.PluginFramework;

using Framework;

using PelvaNia.Framework.Utils;

namespace PelvaNia.Framework
{
    public partial class RcGuidePageTaskUI : RcTaskUI
    {
        public RcGuidePageTaskUI()
        {
            try
            {
                // A failure to load the XAML is only logged; the setup calls below still run.
                InitializeComponent();
            }
            catch (Exception e)
            {
                UTrace.TraceOut.Error( e );
            }

            _SetupFeaturedTasks();
            _SetupSubCategories();

            if (RxCertificates.ShowTochPoint)
            {
                _SetupTouchPoint();
                PluginMgr.Current.OnEnableTouchPoints += new PluginMgr.EnableTouchPointsDelegate(Current_OnEnableTouchPoints);
            }

            ((ObservableCollection<Task>)PluginMgr.Current.TaskList).CollectionChanged += this.TaskList_CollectionChanged;
            // Reruns all setup when TaskInfo changes, which is what fills the page if TaskInfo is
            // assigned after construction.
            this.PropertyChanged += new PropertyChangedEventHandler(RcGuidePageTaskUI_PropertyChanged);

        }

        void TaskList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset in the task list rebuilds both areas so that sub-category
            // lists reflect the current tasks.
            _SetupFeaturedTasks();
            _SetupSubCategories();
        }

        public void OnMainWindowSizeChanged(double mainWindowHeight, double mainWindowWidth)
        {
            // Below a 768-pixel screen height the touch point scales to 100/738 of the window
            // height: a 600-pixel window gives (600 * 100) / 738 = 81.3, truncated to 81.
            if (Functions.ScreenHeight < 768 && mainWindowHeight > 0)
            {
                TouchPoint.Height = (int)((mainWindowHeight * 100) / 738);
            }

            // Below a 1024-pixel screen width the touch point takes the window width minus 189, so
            // 900 gives 711; the > 189 check keeps the width positive.
            if (Functions.ScreenWidth < 1024 && mainWindowWidth > 189)
            {
                TouchPoint.Width = (mainWindowWidth - 189);
            }
        }

        void Current_OnEnableTouchPoints(bool bEnabled)
        {
            if (!bEnabled)
            {
                TouchPoint.Visibility = Visibility.Collapsed;
            }
            else
            {
                TouchPoint.Visibility = Visibility.Visible;
            }

            // EnableOnline follows the same flag as the visibility.
            TouchPoint.EnableOnline = bEnabled;
        }

        private void _SetupTouchPoint()
        {
            // Set all the paths for the touchpoint browser...
            String strOfflineContentPath = Functions.GetOfflineContentPath();

            if (this.TaskInfo != null && this.TaskInfo.Category != null)
            {
                // The category key is the default redirect parameter; a task that shows HTML
                // replaces it with its full type name just below.
                TouchPoint.OnlineContent = (PluginMgr.Current as RcPluginMgr).CreateRedirectURL(this.TaskInfo.Category.Key);

                if (TaskInfo.bShowHtml == true)
                {
                    TouchPoint.OnlineContent = (PluginMgr.Current as RcPluginMgr).CreateRedirectURL(this.TaskInfo.FullTypeName);

                    // OfflineContent is left unchanged when the local page is missing.
                    if (File.Exists(TaskInfo.LocalHtmlPage))
                    {
                        TouchPoint.OfflineContent = TaskInfo.LocalHtmlPage;
                    }

                    // The casts expect the touch point to sit in a Grid inside another Grid; that
                    // layout is stretched to the grandparent's size and moved to row 0, and
                    // TasksGrid is hidden, so the HTML takes over the page.
                    Grid parent = (Grid)this.TouchPoint.Parent;
                    if (parent != null)
                    {
                        Grid grandparent = (Grid)parent.Parent;
                        if (grandparent != null)
                        {
                            parent.Height = grandparent.Height;
                            parent.Margin = new Thickness(0, 0, 0, 0);
                            Grid.SetRow(parent, 0);

                            TouchPoint.Width = grandparent.Width;
                            TouchPoint.Height = grandparent.Height;
                            TouchPoint.HorizontalAlignment = HorizontalAlignment.Stretch;
                            TouchPoint.VerticalAlignment = VerticalAlignment.Stretch;
                            TouchPoint.EnableAnimations = true;
                        }
                    }

                    TasksGrid.Visibility = Visibility.Hidden;
                }

                // For a category key of Music this gives Music_BottomTP.html, combined with the
                // offline content path below.
                String strOfflineDocPath = String.Format("{0}_BottomTP.html", this.TaskInfo.Category.Key);

                // Get the bottom touchpoint html page from the offline content; a task that
                // shows HTML keeps its own page.
                if (TaskInfo.bShowHtml == false)
                {
                    TouchPoint.OfflineContent = Path.Combine(strOfflineContentPath, strOfflineDocPath);
                }
            }

            // Applies the manager's current touch-point setting; later changes arrive through
            // Current_OnEnableTouchPoints.
            TouchPoint.EnableOnline = PluginMgr.Current.EnableTouchPoints;
        }


        private void _SetupSubCategories()
        {
            if (this.TaskInfo != null)
            {
                // Clearing rows and children first keeps controls from being duplicated when this
                // reruns after a task list or TaskInfo change.
                this.SubCatGrid.RowDefinitions.Clear();
                this.SubCatGrid.Children.Clear();

                int i = 0;
                int j = 0;

                List<SubCategoryList> subCategoryLists = new List<SubCategoryList>();

                // Get all the subcategories that have visible tasks
                CollectionViewSource view = new CollectionViewSource();

                view.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
                view.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

                // Setup view for all tasks
                view.Source = TaskInfo.Category.Children;

                foreach (Category subcat in view.View)
                {
                    SubCategoryList ctrl = new SubCategoryList(TaskInfo.Category, subcat);

                    // Each SubCategoryList filters its tasks in its constructor, so
                    // HasVisibleChildren is already meaningful here; empty sub-categories get no
                    // place in the grid.
                    if (ctrl.HasVisibleChildren)
                        subCategoryLists.Add(ctrl);
                }

                // Lists fill column 0 top to bottom, then column 1: 5 lists give colHalf 3, so
                // lists 0 to 2 take rows 0 to 2 of column 0 and lists 3 and 4 take rows 0 and 1 of
                // column 1. No lists give no rows.
                int colHalf = (int)Math.Ceiling(subCategoryLists.Count / 2.0);

                for (int rows = 0; rows < colHalf; rows++)
                {
                    RowDefinition row         = new RowDefinition();
                    row.Height                = GridLength.Auto;
                    this.SubCatGrid.RowDefinitions.Add(row);
                }

                foreach (SubCategoryList ctrl in subCategoryLists)
                {
                    ctrl.SetValue( Grid.RowProperty,      i );
                    ctrl.SetValue( Grid.ColumnProperty,   j );

                    ctrl.Margin = new Thickness(0, 0, 50, 0);

                    this.SubCatGrid.Children.Add(ctrl);

                    i++;

                    // Once column 0 holds colHalf lists, i restarts and j stays 1; column 1
                    // receives at most colHalf lists.
                    if (i == colHalf)
                    {
                        i = 0;
                        j = 1;
                    }
                }
            }
        }

        private void _SetupFeaturedTasks()
        {
            if (this.TaskInfo != null)
            {
                this.FeaturedTaskGrid.Children.Clear();
                FeaturedTasksList ctrl = new FeaturedTasksList(TaskInfo.Category);
                this.FeaturedTaskGrid.Children.Add(ctrl);
            }
        }

        /// <summary>
        /// Opens the help page that the plugin manager's redirect gives for this task.
        /// </summary>
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.TaskInfo != null)
            {
                // The task's own key is the redirect parameter here; an empty URL, which
                // CreateRedirectURL returns when no handler is attached, opens nothing.
                String helpUrl = (PluginMgr.Current as RcPluginMgr).CreateRedirectURL(this.TaskInfo.Key);

                if (!String.IsNullOrEmpty(helpUrl))
                {
                    System.Diagnostics.Process.Start(helpUrl);
                }
            }

            // The command is marked handled even when no page opens.
            e.Handled = true;
        }

        private void RcGuidePageTaskUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TaskInfo")
            {
                _SetupSubCategories();
                _SetupFeaturedTasks();

                if (RxCertificates.ShowTochPoint)
                {
                    _SetupTouchPoint();
                }
            }
        }
    }
}
