using System.Windows.Forms;
using RoboLibrary;

namespace RoboLibraryExample
{
    public partial class ExampleWindow : Form
    {
        public ExampleWindow()
        {
            InitializeComponent();
            jobList.Configure(new DataConfig(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), "SchedulerService.exe"), Text);
        }
    }
}
