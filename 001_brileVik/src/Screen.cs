/*
 * Event arguments carrying a single read-only message set at construction.
 */
using System;

namespace solsaFen
{
	public class ScreenMesageEventArgs : EventArgs
	{
		private string mMessage;

		public ScreenMesageEventArgs(string inMessage)
		{
			mMessage = inMessage;
		}

		public string Message
		{
			get { return mMessage; }
		}
	}
}
