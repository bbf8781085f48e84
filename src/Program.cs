global using static SmartView.SmartView;
using System;
using System.Windows.Forms;

namespace SmartView
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the main window signs in from its own Load handler.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SmartView());
        }
    }
}
