using System;

namespace WordToLatex
{
    /// <summary>
    /// Log interface
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Writes one line to log
        /// </summary>
        /// <param name="line">Line to write</param>
        void WriteLine(string line);
    }


    /// <summary>
    /// Simple log class - writes to console
    /// </summary>
    public class ConsoleLog : ILog
    {
        /// <summary>
        /// Writes one line to log
        /// </summary>
        /// <param name="line">Line to write</param>
        public void WriteLine(string line)
        {
            Console.WriteLine(line);
        }
    }
}
