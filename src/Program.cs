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
        }
    }
}
