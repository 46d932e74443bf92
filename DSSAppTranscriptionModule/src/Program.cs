/*
 * Runs the Windows Forms message loop until the main window closes.
 */
using System;
using System.Windows.Forms;

namespace DSS.App.TranscriptionModule
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainWindow());
        }
    }
}
