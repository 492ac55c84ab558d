/*
 * Builds the main window, sizes it to the screen and connects it to a FileManager that handles all
 * file loading and display. If the first command-line argument names an existing file, that file
 * is displayed at once. Otherwise an embedded sample invoice is run through the file manager's
 * warm-up path before the start page is shown. The Windows Forms message loop then runs until the
 * window closes.
 */
using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using ultramarinview.Properties;
using System.Xml.Xsl;
using System.Runtime;

namespace ultramarinview
{
    static class MainProgram
    {
        /// <summary>
        /// Windows Forms and its embedded browser control need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //START SAXON warm up:
            string pathOfXMLFile_forSAXONWarmUp = null;

           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainForm = new MainForm();
            mainForm.Icon = Properties.Resources.ultramarin;
         
            mainForm.Size = new System.Drawing.Size(800, 600);
            // For example, a working area 1366 pixels wide gives 1150 by 700, while 1024 keeps 800
            // by 600.
            if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width >= 1150)
            {
                mainForm.Size = new System.Drawing.Size(1150, 700);
            }
            FileManager fileManager = new FileManager(mainForm);
            
            //from here on fileManager can be used to handle all the load file related tasks
            mainForm.StartPosition = FormStartPosition.CenterScreen;
            mainForm.setFileManager(fileManager);


            mainForm.Text = FileManager.ApplicationNameDisplayedInFormTitle;
            LocalLogger.log("WebBrowser version: " + mainForm.getWebBrowser().Version);
            // Each navigation of the embedded browser first passes through the file manager's
            // handler.
            mainForm.getWebBrowser().Navigating += fileManager.InterceptingWebBrowserDragAndDrop;

            //Command line arguments/parameters extracted
            if (args.Length >= 1 && System.IO.File.Exists(args[0]))
            {
                LocalLogger.log("Found valid file path as first command line argument: "+args[0]);
                pathOfXMLFile_forSAXONWarmUp = Path.GetFullPath(args[0]);
                //display file
                fileManager.displayFile(pathOfXMLFile_forSAXONWarmUp);
            }
            // This stays null unless the first argument named an existing file, so the warm-up and
            // start page run only without one.
            if(pathOfXMLFile_forSAXONWarmUp==null)
            {
                LocalLogger.log("SAXON warm up starting:"+DateTime.Now);
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                Stream warmUpFileStream = assembly.GetManifestResourceStream("ultramarinview.Resources.internal_kosit_01_03a_INVOICE_uncefact.xml");
                fileManager.displayFile_INTERNAL_WARM_UP(warmUpFileStream);


                LocalLogger.log("SAXON warm up ended:"+DateTime.Now);
                fileManager.displayStartseite();
            }

            // Blocks until the main form closes.
            Application.Run(mainForm);
        }

    }
}
