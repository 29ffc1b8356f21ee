/*
 * Starts the application by running the main window on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;
using AutoFarmTiktok.App.Gui.Forms;

namespace AutoFarmTiktok
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
