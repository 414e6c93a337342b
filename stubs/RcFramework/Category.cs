// Stand-in for the host program's task category.
using System.Collections.Generic;

namespace Sonic.PluginFramework
{
    /// <summary>
    /// A category of tasks; its children are its subcategories.
    /// </summary>
    public class Category
    {
        private List<Category> _Children = new List<Category>();

        public string Key { get; set; }

        public string DisplayName { get; set; }

        public int Priority { get; set; }

        public List<Category> Children
        {
            get { return _Children; }
        }
    }
}
