// Stand-in for the host program's task description, holding only the members this library reads.
namespace Sonic.PluginFramework
{
    /// <summary>
    /// One task that a plugin brings, with the category and menu data the task lists show.
    /// </summary>
    public class Task
    {
        public enum TaskState
        {
            Installed,
            Uninstalled
        }

        public string Key { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Assembly-qualified type name of the task's view.
        /// </summary>
        public string FullTypeName { get; set; }

        public Category Category { get; set; }

        public string CategoryKey
        {
            get { return (Category == null) ? null : Category.Key; }
        }

        public string SubCategoryKey { get; set; }

        public bool ShowInMenus { get; set; }

        public TaskState State { get; set; }

        public bool IsGrayLauncher { get; set; }

        public string GrayURL { get; set; }

        public string PopupText { get; set; }

        public string LearnMoreText { get; set; }

        public bool bShowHtml { get; set; }

        public string LocalHtmlPage { get; set; }

        public bool NeedsAttention { get; set; }
    }
}
