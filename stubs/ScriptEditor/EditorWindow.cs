// Stands in for the product's script editor and its script settings program (the console's Tools
// menu and a user's Automation tab start them from the install folder): one window that shows the
// name it was started under and the command line it was given.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ScriptEditor
{
    public partial class EditorWindow : Form
    {
        public EditorWindow(string name, string commandLine)
        {
            InitializeComponent();
            Text = name;
            labelCommandLine.Text = name + " was started with:";
            textBoxCommandLine.Text = commandLine;
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new EditorWindow(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location), Environment.CommandLine));
        }
    }
}
