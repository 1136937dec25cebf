using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    /// <summary>
    /// A control that holds edits not saved yet. CommitChanged is raised only when CommitPending
    /// really changes.
    /// </summary>
    public class CommitControl : UserControl
    {
        public event EventHandler CommitChanged;

        private bool bCommitPending = false;
        public bool CommitPending
        {
            get { return bCommitPending; }
            set
            {
                if (value != bCommitPending)
                {
                    bCommitPending = value;
                    if (CommitChanged != null)
                        CommitChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
