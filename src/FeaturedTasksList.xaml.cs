/*
 * Shows the tasks of one category that have no subcategory, filtering a view declared in the
 * control's resources, and hands a clicked task to the plugin manager for display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Sonic.PluginFramework;

namespace PelvaNia.Framework
{
    /// <summary>
    /// The tasks of a category that belong to no subcategory.
    /// </summary>
    public partial class FeaturedTasksList : UserControl
    {
        public FeaturedTasksList(Category cat)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A failed InitializeComponent is traced and the constructor stops, so the filter
                // is never set.
                UTrace.TraceOut.Error(ex);
                return;
            }

            CollectionViewSource viewTasksSource = (CollectionViewSource)this.FindResource("FeaturedTasksViewSource");

            // Only installed menu tasks of this category with no subcategory key are shown.
            viewTasksSource.View.Filter = (item) =>
            {
                Task task = item as Task;

                // A null category makes every item fail, so the list stays empty.
                return (task != null)
                    && (cat != null)
                    && task.ShowInMenus
                    && (task.CategoryKey == cat.Key)
                    && String.IsNullOrEmpty(task.SubCategoryKey)
                    && (task.State != Task.TaskState.Uninstalled);
            };
        }

        private void taskBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter must hold a Task; selecting it creates its view on
            // first use.
            PluginMgr.Current.SelectTask((Task)((Button)sender).CommandParameter);
        }
    }
}
