/*
 * Wraps a Windows Forms timer so that each Start gives one Tick on the UI thread and then stops;
 * the owner calls Start again for the next tick.
 */
using System;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// UIスレッドで一度だけTickを送るタイマー（自動再生用、Startで再び動く）
    /// </summary>
    public class UITimer : IDisposable
    {
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public event EventHandler Tick;

        public UITimer()
        {
            timer.Tick += (sender, e) =>
            {
                // Stopping before raising Tick makes the timer one-shot; a handler that calls
                // Start rearms it for a fresh full interval.
                timer.Stop();
                Tick?.Invoke(this, e);
            };
        }

        /// <summary>
        /// 間隔（ミリ秒）
        /// </summary>
        public int Interval
        {
            get { return timer.Interval; }
            // Forms timers reject intervals below 1, so 0 or negative values become 1 ms; e.g.
            // setting 0 stores 1.
            set { timer.Interval = Math.Max(1, value); }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
