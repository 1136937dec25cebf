/*
 * Hosts the logging tab and shows its Apply and Cancel buttons only while the tab reports unsaved
 * changes. Initialize keeps the config manager and product name so that the tab can be reloaded
 * later.
 */
using System;
using System.Windows.Forms;

using RoboLibrary;

namespace RoboServerConsole
{
    public partial class Information : UserControl
    {
        private IConfigManager m_Registry;
        private string m_strProduct;

        public Information()
        {
            InitializeComponent();
            loggingTab1.UpdateParent += new EventHandler(loggingTab1_UpdateParent);
        }

        public void Initialize(IConfigManager registry, string product)
        {
            m_Registry = registry;
            m_strProduct = product;
            loggingTab1.Initialize(registry, product);
        }

        public void LoadClientsOnlineSettings()
        {
        }

        public void LoadLoggingSettings()
        {
            // Reloads only when there are no unsaved edits, so a refresh does not throw them away.
            if (!loggingTab1.Dirty())
            {
                try
                {
                    loggingTab1.Initialize(m_Registry, m_strProduct);
                }
                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load Logging settings.");
                }
            }
        }

        private void loggingTab1_UpdateParent(object sender, EventArgs e)
        {
            buttonLoggingOK.Visible = loggingTab1.Dirty();
            buttonLoggingCancel.Visible = loggingTab1.Dirty();
        }

        private void buttonLoggingOK_Click(object sender, EventArgs e)
        {
            try
            {
                loggingTab1.set_LoggingTab();
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Unable to save Logging settings.");
            }
            // Exiting is held back for as long as the tab still reports changes after the save
            // attempt.
            Program.MainForm.CancelExiting = loggingTab1.Dirty();
        }

        private void buttonLoggingCancel_Click(object sender, EventArgs e)
        {
            // Discards the edits by reloading from the stored settings, then allows the program to
            // exit again.
            loggingTab1.Initialize(m_Registry, m_strProduct);
            Program.MainForm.CancelExiting = false;
        }
    }
}
