/*
 * Enables visual styles and default text rendering, then runs MainClass as the main form on an STA
 * thread.
 */
using System;
using System.Windows.Forms;

namespace Wall
{
    class program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainClass());
        }
        program progma = new program();
    }
}
