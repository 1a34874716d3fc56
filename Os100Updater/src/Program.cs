/*
 * Starts the Windows Forms application with visual styles enabled, and runs frmMain as its main
 * window until that window closes.
 */
using System;
using System.Windows.Forms;

namespace Os100Updater
{
    internal static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
