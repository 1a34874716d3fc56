/*
 * Starts the Windows Forms main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace melleria.Update
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
            catch(Exception ex)
            {
                // Exceptions leaving the message loop are caught and dropped, so the process ends
                // quietly.
                string temp = ex.Message;
            }
            }
    }
}
