// Stand-in for Dbgview.exe, the Windows trace viewer that the
// program's Debug menu starts and ends (WM16MEV.3.cs). It shows a small window until it is ended.
using System;
using System.Windows.Forms;

static class Dbgview
{
    [STAThread]
    static void Main()
    {
        Form form = new Form();
        form.Text = "Dbgview";
        Label label = new Label();
        label.Dock = DockStyle.Fill;
        label.Text = "Stand-in for the trace viewer. It stays open until it is ended.";
        form.Controls.Add(label);
        Application.Run(form);
    }
}
