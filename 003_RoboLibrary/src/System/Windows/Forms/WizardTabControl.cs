/*
 * A TabControl that hides its tab headers at run time and shows one page at a time. InitPages must
 * run once before ShowPage: it moves every page into AllPages and empties TabPages, and ShowPage
 * then swaps in one page.
 */
using System;
using System.Collections.Generic;

namespace System.Windows.Forms
{
    public class WizardTabControl : TabControl
    {
        private const int TCM_ADJUSTRECT = 0x1328;

        public List<TabPage> AllPages;

        public WizardTabControl()
        {
        }

        protected override void WndProc(ref Message m)
        {
            // hide the tab headers at run time
            if (m.Msg == TCM_ADJUSTRECT && !this.DesignMode)
            {
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        public void InitPages()
        {
            if (AllPages == null)
            {
                AllPages = new List<TabPage>();
                foreach (TabPage page in TabPages)
                {
                    AllPages.Add(page);
                }
                TabPages.Clear();
            }
        }

        /// <summary>
        /// PageIndex counts into AllPages in the original page order.
        /// </summary>
        public void ShowPage(int PageIndex)
        {
            TabPages.Clear();
            TabPages.Add(AllPages[PageIndex]);
        }
    }
}
