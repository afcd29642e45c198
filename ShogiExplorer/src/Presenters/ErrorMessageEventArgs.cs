/*
 * Carries an error message text to event handlers; Message stays settable after construction.
 */
using System;

namespace ShogiExplorer.Presenters
{
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string msg)
        {
            Message = msg;
        }
        public string Message { get; set; }
    }
}
