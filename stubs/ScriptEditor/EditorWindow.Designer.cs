// Stands in for the layout of the window of the product's script editor and script settings
// program.
namespace ScriptEditor
{
    public partial class EditorWindow
    {
        private void InitializeComponent()
        {
            this.labelCommandLine = new System.Windows.Forms.Label();
            this.textBoxCommandLine = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelCommandLine
            // 
            this.labelCommandLine.AutoSize = true;
            this.labelCommandLine.Location = new System.Drawing.Point(12, 12);
            this.labelCommandLine.Name = "labelCommandLine";
            // 
            // textBoxCommandLine
            // 
            this.textBoxCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCommandLine.Location = new System.Drawing.Point(12, 30);
            this.textBoxCommandLine.Name = "textBoxCommandLine";
            this.textBoxCommandLine.ReadOnly = true;
            this.textBoxCommandLine.Size = new System.Drawing.Size(456, 20);
            // 
            // EditorWindow
            // 
            this.ClientSize = new System.Drawing.Size(480, 64);
            this.Controls.Add(this.labelCommandLine);
            this.Controls.Add(this.textBoxCommandLine);
            this.Name = "EditorWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCommandLine;
        private System.Windows.Forms.TextBox textBoxCommandLine;
    }
}
