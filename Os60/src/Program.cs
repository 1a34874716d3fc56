using System;
using System.Windows.Forms;

namespace melleria
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ApplicationContext context = new ApplicationContext(new MainForm());
            // Under Mono, Application.Exit posts its quit message to the main form's window after
            // it has destroyed it, and the message can get lost; post it once more without one.
            context.MainForm.Disposed += delegate { context.MainForm = null; Application.ExitThread(); };
            Application.Run(context);
        }
    }
}
