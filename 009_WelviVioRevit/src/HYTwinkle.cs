/*
 * Blinks a set of elements in one view by hiding and unhiding them on alternate ticks of a Windows
 * Forms timer, committing each toggle in its own transaction. View and Ids must be set before
 * Start. Start returns false and starts nothing when Ids is null or empty. The hide flag tracks
 * the current state, so Stop and Dispose restore the elements to visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public sealed class HYTwinkle : IDisposable
    {
        private Timer twinkleTimer;

        /// <summary>
        /// Changed only after a transaction commits. A toggle that throws leaves it unchanged, so
        /// the next tick retries the same action.
        /// </summary>
        private bool hide = false;

        /// <summary>
        /// 闪烁的间隔时间，单位ms，默认值300ms
        /// </summary>
        public int TwinkleInterval { get; set; }

        public Autodesk.Revit.DB.View View { get; set; }

        public ICollection<ElementId> Ids { get; set; }
        public void Dispose()
        {
            Stop();
            if (twinkleTimer != null)
                twinkleTimer.Dispose();
        }

        public HYTwinkle()
        {
            // Default of 300 ms. A new value takes effect only at the next Start, which copies it
            // into the timer.
            TwinkleInterval = 300;
            twinkleTimer = new Timer();
            twinkleTimer.Tick += this.OnTick;
        }
        public bool Start()
        {
            if (Ids == null || Ids.Count == 0) return false;

            twinkleTimer.Interval = TwinkleInterval;
            twinkleTimer.Start();
            return true;
        }
        public void Stop()
        {
            twinkleTimer.Stop();
            // Unhides after stopping, so the elements do not stay hidden when the blink ends on a
            // hidden phase.
            UnHide();
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (!hide)
            {
                Hide();
            }
            else
            {
                UnHide();
            }
        }
        private void Hide()
        {
            if (Ids == null || Ids.Count == 0 || hide == true) return;
            try
            {
                var t = new Transaction(View.Document, "HYTwinkle Hide");
                t.Start();
                View.HideElements(Ids);
                t.Commit();
                hide = true;
            }
            catch { };
        }

        private void UnHide()
        {
            if (Ids == null || Ids.Count == 0 || hide == false) return;
            try
            {
                var t = new Transaction(View.Document, "HYTwinkle UnHide");
                t.Start();
                View.UnhideElements(Ids);
                t.Commit();
                hide = false;
            }
            catch { };
        }


    }
}
