/*
 * Forwards exceptions, errors and information messages to System.Diagnostics.Trace, so they reach
 * the configured trace listeners.
 */
using System;
using System.Diagnostics;

namespace PelvaNia.Framework
{
    /// <summary>
    /// Writes the library's errors and information to System.Diagnostics.Trace.
    /// </summary>
    public class UTrace
    {
        /// <summary>
        /// A single shared instance; the class holds no state.
        /// </summary>
        public static readonly UTrace TraceOut = new UTrace();

        public void Error(Exception e)
        {
            Trace.TraceError(e.ToString());
        }

        public void Error(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }

        public void Info(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }
    }
}
