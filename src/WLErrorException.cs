using System;

namespace WordToLatex
{
    /// <summary>
    /// Error after which the conversion goes on: it is logged.
    /// </summary>
    public class WLErrorException : Exception
    {
        /// <summary>
        /// Creates the error.
        /// </summary>
        /// <param name="message">What went wrong</param>
        public WLErrorException(string message) : base(message)
        {
        }
    }
}
