/*
 * Starts the Windows Forms message loop with ps_pac_form as the main window.
 */
using System;
using System.Windows.Forms;

namespace CysaTro
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new ps_pac_form());
        }
    }
}
