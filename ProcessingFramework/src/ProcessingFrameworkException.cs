/*
 * Exception thrown by framework code such as FolderMonitor.Start; the two-argument constructor
 * keeps the cause as InnerException.
 */
using System;

namespace ProcessingFramework
{
    public class ProcessingFrameworkException : Exception
    {
        public ProcessingFrameworkException() : base() { }

        public ProcessingFrameworkException(string message) : base(message) { }

        public ProcessingFrameworkException(string message, Exception ex) 
            : base(message, ex) { }
    }
}
