using System.Text;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class PipeProcessTests
    {
        [Fact]
        public void GetFirstOccuranceFindsTheNextLineEnd()
        {
            byte[] data = Encoding.ASCII.GetBytes("DASHBOARDMSGOUTPUT one /status=good\nDASHBOARDMSGOUTPUT two /status=bad\nrest");

            Assert.Equal(35, PipeProcess.GetFirstOccurance((byte)'\n', data, 0, data.Length));
            Assert.Equal(70, PipeProcess.GetFirstOccurance((byte)'\n', data, 36, data.Length - 36));
            Assert.Equal(-1, PipeProcess.GetFirstOccurance((byte)'\n', data, 36, 34));
            Assert.Equal(-1, PipeProcess.GetFirstOccurance((byte)'\n', data, 71, data.Length - 71));
        }
    }
}
