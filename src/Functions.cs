/*
 * Reports the primary screen's size in device-independent units and the OfflineContent folder
 * beside the program.
 */
using System;
using System.IO;
using System.Windows;

namespace PelvaNia.Framework.Utils
{
    public static class Functions
    {
        public static double ScreenHeight
        {
            get { return SystemParameters.PrimaryScreenHeight; }
        }

        public static double ScreenWidth
        {
            get { return SystemParameters.PrimaryScreenWidth; }
        }

        /// <summary>
        /// The OfflineContent folder beside the running program.
        /// </summary>
        public static string GetOfflineContentPath()
        {
            // BaseDirectory is the application folder, not the working directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfflineContent");
        }
    }
}
