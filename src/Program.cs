/*
 * Enables visual styles, then runs the principal window's message loop until that window closes.
 */
using System;
using System.Windows.Forms;

namespace tuberias
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new principal());
        }
    }
}
