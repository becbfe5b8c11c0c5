/*
 * Checks the main window after start-up and how it falls back to defaults when its settings file
 * cannot be opened, reaching the form's fields and private methods through TheProgram.
 */
using System.Collections.Generic;
using System.IO;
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
            // Eight charts are registered, COM1 must be listed, and the status box must report the
            // finished port scan.
            Assert.Equal(8, TheProgram.Field<List<PerfChart>>("perfcharts").Count);
            Assert.True(TheProgram.Ui(() => TheProgram.Field<CheckedListBox>("clbAvailable_Comm_Ports").Items.Contains("COM1")));
            Assert.Contains("Scan complete", TheProgram.Ui(() => TheProgram.Field<RichTextBox>("rtbStatus").Text));
        }

        // A settings file that cannot be opened is read as empty: every setting takes its default.
        [Fact]
        public void Settings_UnreadableFileGivesDefaults()
        {
            TheProgram.Call("WriteCfgFile");
            string cfg = TheProgram.Field<string>("cfgfilepath");
            try
            {
                // FileShare.None holds the file exclusively, so ReadCfgFile cannot open it and
                // every setting takes its default, such as a poll speed of 250.
                using (new FileStream(cfg, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    TheProgram.Call("ReadCfgFile");
                    TheProgram.Call("UpdateFormFromCfgFile");
                }
                Assert.Equal("250", TheProgram.Ui(() => TheProgram.Field<NumericUpDown>("nudPollSpeed").Value.ToString()));
            }
            finally
            {
                // Reading again after the lock is released restores the saved settings for the
                // other tests.
                TheProgram.Call("ReadCfgFile");
                TheProgram.Call("UpdateFormFromCfgFile");
            }
        }
    }
}
