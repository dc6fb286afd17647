/*
 * Event arguments for a cancelled file pick, with an exception property.
 */
using System;

namespace designIT_Mobile.Services
{
    public class FilePickerCancelledEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }
}
