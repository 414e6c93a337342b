// Stand-in for the host program's plugin: the tasks it brings to the plugin manager.
using System.Collections.Generic;

namespace Sonic.PluginFramework
{
    public class Plugin
    {
        private List<Task> _Tasks = new List<Task>();

        public List<Task> Tasks
        {
            get { return _Tasks; }
        }
    }

    public enum StartupKind
    {
        Load,
        LoadComplete
    }
}
