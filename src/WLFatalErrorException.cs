using System;

namespace WordToLatex
{
    /// <summary>
    /// Error that ends the conversion.
    /// </summary>
    public class WLFatalErrorException : Exception
    {
        /// <summary>
        /// Creates the error.
        /// </summary>
        /// <param name="message">What went wrong</param>
        public WLFatalErrorException(string message) : base(message)
        {
        }
    }
}
