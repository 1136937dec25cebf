using System;
using System.Threading;
using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Runs the work on a worker thread once shown, handing it this form, and closes when the work
    /// returns; without work it stays open until its owner closes it. Status may be set from the
    /// worker; a string is shown under the bar.
    /// </summary>
    public partial class ProgressBarForm : Form
    {
        private readonly WaitCallback m_Work;
        private object m_Status;

        public ProgressBarForm(string title, WaitCallback work)
        {
            InitializeComponent();
            Text = title;
            m_Work = work;
        }

        public object Status
        {
            get { return m_Status; }
            set
            {
                m_Status = value;
                string text = value as string;
                if (text != null && IsHandleCreated)
                    BeginInvoke(new Action(() => labelStatus.Text = text));
                else if (text != null)
                    labelStatus.Text = text;
            }
        }

        private void ProgressBarForm_Shown(object sender, EventArgs e)
        {
            if (m_Work == null)
                return;
            Thread worker = new Thread(() =>
            {
                try
                {
                    m_Work(this);
                }
                finally
                {
                    BeginInvoke(new Action(Close));
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }
    }
}
