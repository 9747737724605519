using System;
using System.Windows.Forms;

namespace ElreTec
{
    static class Program
    {
        /// <summary>
        /// The main window; pop-ups and dialogs centre on it and take it as their parent.
        /// </summary>
        public static Form MainForm { get; set; }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm = new Form1();
            Application.Run(MainForm);
            // Ends the threads still running (as the end of the process does on Windows): Mono
            // waits at the end for a thread that cannot be aborted, such as an MQTT handler
            // blocked in Control.Invoke once the message loop has ended.
            Environment.Exit(0);
        }
    }
}
