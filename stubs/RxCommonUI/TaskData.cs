// Stand-ins for the task view's progress, error and completion data; nothing reads their members.
namespace Valletra.WPF.Windows.Controls
{
    public class ProgressInfo
    {
    }

    public class ErrorInfo
    {
    }

    public class CompleteInfo
    {
    }
}
