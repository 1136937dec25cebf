/*
 * Trace window that takes pipe-separated lines from any thread and marshals each update onto the
 * form's UI thread with Invoke.
 */
using System;
using System.Windows.Forms;

namespace RoboLibrary
{
    public partial class LogView : Form
    {
        /// <summary>
        /// Matches RichTextBox.AppendText so that it can be passed to Invoke with the line as its
        /// single argument.
        /// </summary>
        delegate void AppendTextDelegate(string line);

        public LogView(string ServiceName)
        {
            InitializeComponent();
            this.Text = ServiceName + " Trace Window";
        }
        /// <summary>
        /// Field 0 goes to the status label and field 1 to the script label. Fields 2–4 are
        /// appended as text only when there are at least four fields. For example, "Idle|job|Done|
        /// |42" appends "Done - 42\n", because the blank detail field is dropped.
        /// </summary>
        public bool PrintLine(string line)
        {
            try
            {
                string[] tokens = line.Split('|');
                this.Invoke((MethodInvoker)delegate { toolStripStatusLabelStatus.Text = tokens[0]; });
                if (tokens.Length > 1)
                {
                    this.Invoke((MethodInvoker)delegate { toolStripStatusLabelScript.Text = tokens[1]; });
                    if (tokens.Length > 3)
                    {
                        string sToWrite = tokens[2];
                        string detail = tokens[3].Trim();
                        if (detail.Length > 0)
                            sToWrite += " - " + detail;
                        if (tokens.Length > 4)
                            sToWrite += " - " + tokens[4];
                        if (!sToWrite.EndsWith("\n"))
                            sToWrite += "\n";
                        richTextBoxOutput.Invoke(new AppendTextDelegate(this.richTextBoxOutput.AppendText), sToWrite);
                    }
                }
                return true;
            }
            catch (InvalidOperationException)
            {
                //The window has been closed.
            }
            return false;
        }

    }
}
