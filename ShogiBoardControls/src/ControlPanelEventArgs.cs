using System;

namespace ShogiBoard.Controls
{
    /// <summary>
    /// ControlPanel のボタンが押された時のイベント引数
    /// </summary>
    public class ControlPanelEventArgs : EventArgs
    {
        private readonly int command;

        public ControlPanelEventArgs(int command)
        {
            this.command = command;
        }

        /// <summary>
        /// The button's command number (FirstCommand … PlayCommand) read as a ControlPanelCommand.
        /// </summary>
        public ControlPanelCommand Command
        {
            get { return (ControlPanelCommand)this.command; }
        }
    }
}
