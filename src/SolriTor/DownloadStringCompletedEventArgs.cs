/*
 * Carries the outcome of one asynchronous download to handlers. The constructor used sets either
 * Result or Error and leaves the other null.
 */
using System;

namespace SolriTor
{
    public class DownloadStringCompletedEventArgs : EventArgs
    {
        public DownloadStringCompletedEventArgs(String result)
        {
            this.Result = result;
        }
        public DownloadStringCompletedEventArgs(Exception ex)
        {
            this.Error = ex;
        }

        public String Result { get; private set; }
        public Exception Error { get; private set; }
    }
}
