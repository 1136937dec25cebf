/*
 * Shows a read-only, colour-coded list of the past and current runs of one scheduled job. The
 * constructor stores the job key and fills the grid once through ResetList, which asks the
 * scheduler extensions proxy for that job's run history and turns each run record into one row.
 * Any exception during loading is shown in a message box rather than thrown, leaving the dialog
 * open with whatever rows were added before the failure. The OK button, or a click on the form
 * itself, closes the dialog with an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quartz;
using RoboLibrary.Schedule;

namespace RoboLibrary
{
    public partial class ScheduleJobHistory : Form
    {
        #region Variables

        /// <summary>
        /// Key of the job whose history is listed; it stays null when the constructor receives
        /// null, and then the grid is never filled.
        /// </summary>
        JobKey m_JobKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Coustructor
        /// </summary>
        public ScheduleJobHistory(JobKey myJobKey)
        {
            // This has to come first, because ResetList writes into the grid that it creates.
            InitializeComponent();

            try
            {
                if (myJobKey != null)
                {
                    m_JobKey = myJobKey;
                    ResetList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Job History", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region ResetList

        /// <summary>
        /// Clears the grid and rebuilds it from the job history in the order the proxy returns it.
        /// If SchedulerExtensions is null, the grid is left empty and no error is raised.
        /// </summary>
        private void ResetList()
        {
            dataGridJobHistory.Rows.Clear();
            IRoboSchedulerExtensions targetSvcExt = RoboSchedulerProxyFactory.SchedulerExtensions;
            if (targetSvcExt != null)
            {
                foreach (RunStats result in targetSvcExt.JobHistory(m_JobKey))
                {
                    // An end time equal to DateTime.MinValue is read as "not ended", so the run is
                    // shown as running, with an empty result cell, no tooltip and the default
                    // colour.
                    if (result.ended == DateTime.MinValue)
                    {
                        // hasn't stopped yet so is still running...
                        dataGridJobHistory.Rows.Add(new object[] { result.started.ToString(), "Running Now", "" });
                    }
                    else
                    {
                        // Finished runs are classed by result code: 0 is green "Succeeded", 94 and
                        // 41 are yellow "Shutdown" and "Cancelled", and any other code is pink and
                        // shows the raw number, so a code of 3 shows "3".
                        switch (result.result)
                        {
                            case 0:
                                {
                                    // ok, and ended okay too...
                                    int myNewRow = dataGridJobHistory.Rows.Add(new object[] { result.started.ToString(), result.ended.ToString(), "Succeeded" });
                                    // Rows.Add returns the new row's index, and the chained
                                    // assignment gives all three cells of that row the same
                                    // tooltip.
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[1].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[2].ToolTipText = "The script completed successfully";
                                    // The chained assignment colours the whole row, not only the
                                    // result cell.
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[1].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[2].Style.BackColor = Color.LightGreen;
                                    break;
                                }
                            case 94:
                                {
                                    // 94 - was shutdown
                                    int myNewRow = dataGridJobHistory.Rows.Add(new object[] { result.started.ToString(), result.ended.ToString(), "Shutdown" });
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[1].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[2].ToolTipText = "The scheduler service was stopped\r\nduring this run so it did not complete";
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[1].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[2].Style.BackColor = Color.LightYellow;
                                    break;
                                }
                            case 41:
                                {
                                    // 41 - cancelled
                                    int myNewRow = dataGridJobHistory.Rows.Add(new object[] { result.started.ToString(), result.ended.ToString(), "Cancelled" });
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[1].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[2].ToolTipText = "The run was cancelled by user intervention";
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[1].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[2].Style.BackColor = Color.LightYellow;
                                    break;
                                }
                            default:
                                {
                                    // some other error code?
                                    int myNewRow = dataGridJobHistory.Rows.Add(new object[] { result.started.ToString(), result.ended.ToString(), result.result.ToString() });
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[1].ToolTipText = dataGridJobHistory.Rows[myNewRow].Cells[2].ToolTipText = "The run returned an error code";
                                    dataGridJobHistory.Rows[myNewRow].Cells[0].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[1].Style.BackColor = dataGridJobHistory.Rows[myNewRow].Cells[2].Style.BackColor = Color.LightPink;
                                    break;
                                }
                        }
                    }
                }
            }       
        }

        #endregion ResetList

        #region Button Clicks

        private void OK_button_Click(System.Object sender, System.EventArgs e)
        {
            // Setting DialogResult before Close lets a caller of ShowDialog read OK as the return
            // value.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

    }

}
