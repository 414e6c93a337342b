// Stand-in for the host program's path locker.
using System.Collections.Generic;
using System.IO;

namespace Sonic.PluginFramework
{
    /// <summary>
    /// Keeps the files locked for a task open, so that nothing else changes them, until the task
    /// unlocks them.
    /// </summary>
    public static class PathLocker
    {
        private static Dictionary<string, List<FileStream>> _Locks = new Dictionary<string, List<FileStream>>();

        public static void LockPaths(string key, IEnumerable<string> paths)
        {
            lock (_Locks)
            {
                if (!_Locks.ContainsKey(key))
                {
                    _Locks[key] = new List<FileStream>();
                }

                foreach (string path in paths)
                {
                    _Locks[key].Add(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
                }
            }
        }

        public static void UnlockPaths(string key)
        {
            lock (_Locks)
            {
                List<FileStream> streams;
                if (_Locks.TryGetValue(key, out streams))
                {
                    foreach (FileStream stream in streams)
                    {
                        stream.Close();
                    }

                    _Locks.Remove(key);
                }
            }
        }
    }
}
