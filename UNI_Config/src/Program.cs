/*
 * Starts the WinForms settings tool: Main runs, as the application's message loop, the form that
 * CreateSettingsForm builds with one tab page per settings page and a save button at the bottom.
 * The save handler reaches the four editable pages through locals captured by its delegate. The
 * TopKontor6 and registry pages are built inline and are not saved by the button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UNI_Config.GUI;

namespace UNI_Config
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Both settings must be made before the first window is created;
            // SetCompatibleTextRenderingDefault throws once a control exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateSettingsForm());
        }

        /// <summary>
        /// The settings window: one tab page, named after AllConfig_Tabs and captioned with its
        /// description, for each settings page; "Speichern" saves every page that was changed.
        /// </summary>
        internal static Form CreateSettingsForm()
        {
            // These four pages are kept in locals so the Save delegate below can reach them. Pages
            // created inside an AddTab call cannot be saved from here.
            ucConfig_Kasse kasse = new ucConfig_Kasse();
            ucConfig_Lohn lohn = new ucConfig_Lohn();
            ucConfig_Share share = new ucConfig_Share();
            ucConfig_Share2 share2 = new ucConfig_Share2();

            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            AddTab(tabs, AllConfig_Tabs.tpKasse, kasse);
            AddTab(tabs, AllConfig_Tabs.tpLohn, lohn);
            AddTab(tabs, AllConfig_Tabs.tpSharedFolder, share);
            AddTab(tabs, AllConfig_Tabs.tpSharedFolder2, share2);
            AddTab(tabs, AllConfig_Tabs.tpTopKontor6, new ucConfig_TopKontor6());
            AddTab(tabs, AllConfig_Tabs.tpRegistry, new ucRegistry());

            Button btnSave = new Button();
            btnSave.Name = "btnSave";
            btnSave.Text = "Speichern";
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Click += delegate
            {
                if (kasse.WasChanged) kasse.SaveConfig();
                if (lohn.WasChanged) lohn.SaveConfig();
                if (share.WasChanged) share.SaveConfig();
                if (share2.WasChanged) share2.SaveConfig();
            };

            Form form = new Form();
            form.Text = "UNI Einstellungen";
            form.ClientSize = new System.Drawing.Size(560, 300);
            form.Controls.Add(tabs);
            // The Fill-docked tabs are added before the bottom-docked button, so WinForms lays out
            // the button first and the tabs fill only the space above it. In the other order, the
            // tabs would run under the button.
            form.Controls.Add(btnSave);
            return form;
        }

        private static void AddTab(TabControl tabs, AllConfig_Tabs tab, Control page)
        {
            // The caption goes through the TypeConverter of AllConfig_Tabs, which gives the
            // description text. Name keeps the member name, so for example TabPages["tpKasse"]
            // finds the page.
            TabPage tabPage = new TabPage(TypeDescriptor.GetConverter(typeof(AllConfig_Tabs)).ConvertToString(tab));
            tabPage.Name = tab.ToString();
            page.Dock = DockStyle.Fill;
            tabPage.Controls.Add(page);
            tabs.TabPages.Add(tabPage);
        }
    }
}
