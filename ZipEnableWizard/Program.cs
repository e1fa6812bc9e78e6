/*
 * Runs a configuration wizard that allows only one copy at a time, using a named mutex. When g.act
 * reports activation, one loaded Settings object is shared by all pages, which are shown in turn
 * as modal dialogs. Each page sets s.dir, and the loop reads it to step back, step forward or
 * stop.
 */
using System;
using System.Windows.Forms;
using Melvevio.Util;

namespace ZipEnableWizard
{
    static class Program
    {
        /// <summary>
        /// The values are used as indexes into formArray, so their order must match that array.
        /// </summary>
        public enum Page : int { Welcome = 0, Static, Dynamic, Finished }
        private static string mutexName = "ZipEnableWizard.Mutex";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Threading.Mutex SingleInstanceMutex;
            try
            {
                // This only succeeds when another running copy created the mutex; otherwise the
                // exception takes the catch path, which runs the wizard.
                SingleInstanceMutex = System.Threading.Mutex.OpenExisting(mutexName);
                MessageBox.Show("ZipEnableWizard is already running.", "ZipEnableWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception ex)
            {
                SingleInstanceMutex = new System.Threading.Mutex(true, mutexName);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Global g = Global.GetInstance();
                if (g.act.IsActivated())
                {
                   
                    Settings s = new Settings();
                    s.Load();

                    Page curPage = Page.Welcome;

                    // The array is indexed by Page, and every page edits the same Settings
                    // instance.
                    Form[] formArray = { new Welcome(s), new ConfigureCompression(s, Settings.CompType.Static), new ConfigureCompression(s, Settings.CompType.Dynamic), new Finished(s) };

                    while (true)
                    {
                        formArray[(int)curPage].ShowDialog();
                        if (s.dir == Direction.Cancel || s.dir == Direction.Finish)
                            break;

                        int i = (int)curPage;
                        // For example, Back on Static (1) gives Welcome (0), and Next gives
                        // Dynamic (2).
                        if (s.dir == Direction.Back)
                            i--;
                        else
                            i++;

                        curPage = (Page)i;

                        // The settings are saved on reaching Finished, before that page is shown.
                        if (curPage == Page.Finished)
                            s.Save();
                    }
                }
                else
                {
                    MessageBox.Show("You must license ZipEnable in order to use the Configuration Wizard.", "ZipEnable Configuration Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   
                    if(System.IO.File.Exists(g.progFiles + "ZipEnable.exe"))
                        System.Diagnostics.Process.Start(g.progFiles + "ZipEnable.exe");
                }

                SingleInstanceMutex.ReleaseMutex();
            }
        }
    }
}
