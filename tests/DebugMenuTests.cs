/*
 * Calls the program's Debug menu handlers directly and reads back its dbgview process and the menu
 * items' Enabled and Checked state. The steps run in order: Start, Stop, then automatic start
 * through a settings write and read. The finally block undoes the automatic start and deletes the
 * copied viewer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WM16MEV.Tests
{
    public class DebugMenuTests
    {
        static ToolStripMenuItem Item(string name)
        {
            return TheProgram.Field<ToolStripMenuItem>(name);
        }

        static Process Viewer()
        {
            return TheProgram.Field<Process>("dbgview");
        }

        // Debug > Start runs Dbgview.exe beside the program and Stop ends it; "Automatically start"
        // is saved with the settings and starts the viewer when they are read again at start-up.
        [Fact]
        public void DebugMenu_StartsStopsAndAutomaticallyStartsViewer()
        {
            // Under the test runner the program's folder is the runner's, so the viewer goes there.
            string viewer = Path.Combine(Application.StartupPath, "Dbgview.exe");
            // The viewer lies beside the test assembly and is copied over any earlier copy, so the
            // program finds it in its own folder.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(DebugMenuTests).Assembly.Location), "Dbgview.exe"), viewer, true);
            try
            {
                TheProgram.Call("tsmiDebugStart_Click", null, EventArgs.Empty);
                Thread.Sleep(1000);
                Assert.False(Viewer().HasExited);
                // While the viewer runs, Start is disabled and Stop is enabled; the next asserts
                // check the reverse after Stop.
                Assert.False(TheProgram.Ui(() => Item("tsmiDebugStart").Enabled || !Item("tsmiDebugStop").Enabled));
                TheProgram.Call("tsmiDebugStop_Click", null, EventArgs.Empty);
                Assert.True(TheProgram.WaitFor(() => Viewer() == null));
                Assert.True(TheProgram.Ui(() => Item("tsmiDebugStart").Enabled && !Item("tsmiDebugStop").Enabled));

                TheProgram.Call("tsmiDebugAutomaticallyStart_Click", null, EventArgs.Empty);
                // Writing, reading and applying the settings acts as a restart; the viewer runs
                // again afterwards even though Stop ended it above.
                TheProgram.Call("WriteCfgFile");
                TheProgram.Call("ReadCfgFile");
                TheProgram.Call("UpdateFormFromCfgFile");
                Assert.True(TheProgram.Ui(() => Item("tsmiDebugAutomaticallyStart").Checked));
                Assert.False(Viewer().HasExited);
            }
            finally
            {
                // The menu click toggles, so it is clicked only while checked; writing the
                // settings then keeps automatic start from reaching later runs.
                if (TheProgram.Ui(() => Item("tsmiDebugAutomaticallyStart").Checked))
                    TheProgram.Call("tsmiDebugAutomaticallyStart_Click", null, EventArgs.Empty);
                TheProgram.Call("WriteCfgFile");
                TheProgram.Call("tsmiDebugStop_Click", null, EventArgs.Empty);
                TheProgram.WaitFor(() => Viewer() == null);
                File.Delete(viewer);
            }
        }
    }
}
