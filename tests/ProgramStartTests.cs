using System.Collections.Generic;
using System.Windows.Forms;
using MitaTix;
using Xunit;

namespace WM16MEV.Tests
{
    public class ProgramStartTests
    {
        [Fact]
        public void Start_ShowsChartsPortsAndHistory()
        {
            Assert.True(TheProgram.Ui(() => TheProgram.Form.Visible));
            Assert.Equal(8, TheProgram.Field<List<PerfChart>>("perfcharts").Count);
            Assert.True(TheProgram.Ui(() => TheProgram.Field<CheckedListBox>("clbAvailable_Comm_Ports").Items.Contains("COM1")));
            Assert.Contains("Scan complete", TheProgram.Ui(() => TheProgram.Field<RichTextBox>("rtbStatus").Text));
        }
    }
}
