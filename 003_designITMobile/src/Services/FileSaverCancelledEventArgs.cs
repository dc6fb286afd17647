/*
 * Event arguments for a cancelled file save, with an exception property.
 */
using System;

namespace designIT_Mobile.Services
{
    public class FileSaverCancelledEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }
}
