/*
 * Hosts a single ServerAccess control that is docked to fill the form, with CommitPending set to
 * false when the control is created.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RoboServerConsole
{
  public class TestForm1 : Form
  {
    private IContainer components;

    public TestForm1()
    {
      InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.serverAccess1 = new ServerAccess();
      this.SuspendLayout();
      // 
      // serverAccess1
      // 
      this.serverAccess1.AutoSize = true;
      this.serverAccess1.CommitPending = false;
      this.serverAccess1.Dock = DockStyle.Fill;
      this.serverAccess1.Location = new System.Drawing.Point(0, 0);
      this.serverAccess1.Margin = new Padding(4, 5, 4, 5);
      this.serverAccess1.Name = "serverAccess1";
      this.serverAccess1.Size = new System.Drawing.Size(588, 620);
      this.serverAccess1.TabIndex = 0;
      // 
      // TestForm1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(588, 620);
      this.Controls.Add(this.serverAccess1);
      this.Name = "TestForm1";
      this.Text = "TestForm1";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// The form's only child control, created and laid out in InitializeComponent.
    /// </summary>
    private ServerAccess serverAccess1;


  }
}
