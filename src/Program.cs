/*
 * Entry point: turns on visual styles and GDI text rendering, then runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace PC_Link {
    static class Program {
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new MainForm() );
        }
    }
}
