using System.Windows.Forms;

namespace RoboLibraryExample
{
    public partial class ExampleWindow : Form
    {
        public ExampleWindow()
        {
            InitializeComponent();
        }
    }
}
