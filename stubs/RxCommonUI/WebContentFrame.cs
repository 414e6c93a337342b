// Stand-in for the web content renderer: it holds the content settings and renders nothing.
using System.Windows.Controls;

namespace Valletra.WPF.Windows.Controls
{
    public class WebContentFrame : Control
    {
        public string OnlineContent { get; set; }

        public string OfflineContent { get; set; }

        public bool EnableOnline { get; set; }

        public bool EnableAnimations { get; set; }
    }
}
