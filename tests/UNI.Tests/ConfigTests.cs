/*
 * Drives the settings form through its controls and checks what ends up in the config folder, the
 * registry and the loaded config objects. The constructor points the shared main singleton at a
 * new temporary config folder. Dispose deletes that folder and both registry keys, so each test
 * starts from empty storage. Find, Error and Save reach into the form by control name, read a
 * page's private ErrorProvider through reflection and press the save button. Open builds and shows
 * a new form, so a second Open acts like a restart. The other tests call ConfigOperations, the
 * encrypted database settings, the colour fallbacks and the description-based enum converter
 * directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using UNI_Config;
using UNI_Config.BL;
using UNI_Config.BO;
using Xunit;

namespace UNI.Tests
{
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// Machine-wide key whose DataFolder value fills the tpTopKontor6 page; only that page's
        /// test creates it.
        /// </summary>
        private const string TopKontorKey = @"SOFTWARE\bluesolution software GmbH\TopKontor Handwerk";
        /// <summary>
        /// Per-user key that only the registry page test creates and writes to.
        /// </summary>
        private const string TestKey = @"SOFTWARE\UNI.Tests";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder name.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));

        public ConfigTests()
        {
            // main is a process-wide singleton, so this redirect reaches every form and loader a
            // test creates. That only holds while tests run one at a time, which the assembly
            // attribute in ViewerTests.cs enforces.
            main.getInstance().ConfigFolder = Path.Combine(dir, "Config");
        }

        public void Dispose()
        {
            // With false as the second argument a missing key raises no error, which matters
            // because only one test creates each key.
            Registry.LocalMachine.DeleteSubKeyTree(TopKontorKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
            // Not every test writes files, so the folder may not exist.
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Finds the tab page anywhere in the form first and then searches inside it, because
        /// several pages reuse names such as tbProgPath and tbDbPath. Indexing [0] throws if either
        /// name is absent.
        /// </summary>
        private static T Find<T>(Control root, string tab, string name) where T : Control
        {
            return (T)root.Controls.Find(tab, true)[0].Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The tab's first child is taken as the page's UserControl. Its ErrorProvider is a private
        /// field read by reflection under the given field name. The result is the error text set
        /// for the named control, or an empty string when none is set.
        /// </summary>
        private static string Error(Control tab, string provider, string control)
        {
            UserControl page = (UserControl)tab.Controls[0];
            ErrorProvider ep = (ErrorProvider)page.GetType().GetField(provider, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            return ep.GetError(page.Controls.Find(control, true)[0]);
        }

        /// <summary>
        /// Searches only the form's direct children for btnSave; PerformClick runs the same handler
        /// as a user's click.
        /// </summary>
        private static void Save(Form form)
        {
            ((Button)form.Controls.Find("btnSave", false)[0]).PerformClick();
        }

        /// <summary>
        /// Each call builds a new form that loads from storage again, which the tests use as a
        /// restart. Showing it raises the form's Load event.
        /// </summary>
        private static Form Open()
        {
            Form form = Program.CreateSettingsForm();
            form.Show();
            return form;
        }

        [Fact]
        public void KasseAndLohnPathsComeBackAfterARestart()
        {
            using (Form form = Open())
            {
                Find<TextBox>(form, "tpKasse", "tbProgPath").Text = "/opt/kasse/Kasse.exe";
                Find<TextBox>(form, "tpKasse", "tbDbPath").Text = "/srv/kasse/dbKasse.mdb";
                Find<TextBox>(form, "tpLohn", "tbProgPath").Text = "/opt/lohn/LOHN.exe";
                Find<TextBox>(form, "tpLohn", "tbDbPath").Text = "/srv/lohn";
                Save(form);
            }
            // The save must have written the Kasse file under the redirected folder.
            Assert.True(File.Exists(Path.Combine(dir, "Config", "cfg_Kasse.xml")));
            using (Form form = Open())
            {
                Assert.Equal("/opt/kasse/Kasse.exe", Find<TextBox>(form, "tpKasse", "tbProgPath").Text);
                Assert.Equal("/srv/kasse/dbKasse.mdb", Find<TextBox>(form, "tpKasse", "tbDbPath").Text);
                Assert.Equal("/opt/lohn/LOHN.exe", Find<TextBox>(form, "tpLohn", "tbProgPath").Text);
                // The Lohn database path is checked through the loader rather than through a text
                // box.
                Assert.Equal("/srv/lohn", main.getInstance().LoadConfigLohn().Database_Path);
            }
            // Replaces the saved file with the same content that
            // ConfigOperationsReportMissingAndBrokenFiles shows LoadConfig rejecting with
            // InvalidOperationException.
            File.WriteAllText(Path.Combine(dir, "Config", "cfg_Kasse.xml"), "<cfg_Kasse><cfg_Version>eins</cfg_Version></cfg_Kasse>");
            // Opening with an unreadable file may show message boxes, and the timer closes them so
            // the test does not block. A save made afterwards must still produce a file the loader
            // reads.
            ClosingMessageBoxes(() =>
            {
                using (Form form = Open())
                {
                    Find<TextBox>(form, "tpKasse", "tbProgPath").Text = "/opt/neu/Kasse.exe";
                    Save(form);
                }
            });
            Assert.Equal("/opt/neu/Kasse.exe", main.getInstance().LoadConfigKasse().Program_Path);
        }

        [Fact]
        public void SharedFolderPagesTakeOnlyExistingFolders()
        {
            // Only one of the two folders is created, so the page accepts the first path and
            // rejects the second.
            string existing = Path.Combine(dir, "share");
            string missing = Path.Combine(dir, "missing");
            Directory.CreateDirectory(existing);
            using (Form form = Open())
            {
                // Both shared-folder pages use the same control names, so the same steps run on
                // each.
                foreach (string tab in new[] { "tpSharedFolder", "tpSharedFolder2" })
                {
                    Find<TextBox>(form, tab, "txtShareFolder").Text = existing;
                    Save(form);
                    Find<TextBox>(form, tab, "txtShareFolder").Text = missing;
                    Save(form);
                    // The rejection appears as an error on the select button, not on the text box.
                    Assert.Equal("Der eingegebene Ordner ist nicht verfügbar", Error(form.Controls.Find(tab, true)[0], "ep", "btnSelectShareFolder"));
                }
                // After the rejected save, each stored root path is still the existing folder.
                Assert.Equal(existing, main.getInstance().LoadConfigShare().RootPath);
                Assert.Equal(existing, main.getInstance().LoadConfigShare2().RootPath);

                // The rejected edit stays unsaved, so once the folder exists the next save takes it.
                Directory.CreateDirectory(missing);
                Save(form);
            }
            // Both text boxes still held the rejected path, so both configs now store it.
            Assert.Equal(missing, main.getInstance().LoadConfigShare().RootPath);
            Assert.Equal(missing, main.getInstance().LoadConfigShare2().RootPath);
        }

        [Fact]
        public void TopKontor6PageShowsTheDataFolderFromTheRegistry()
        {
            // With no registry key the page's text box stays empty and the loader returns null.
            using (Form form = Open())
                Assert.Equal(string.Empty, Find<TextBox>(form, "tpTopKontor6", "tbDbPath").Text);
            Assert.Null(main.getInstance().LoadConfigTopKontor6());

            // Writing under LocalMachine normally needs an elevated process.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TopKontorKey))
                key.SetValue("DataFolder", "/srv/topkontor");
            using (Form form = Open())
                Assert.Equal("/srv/topkontor", Find<TextBox>(form, "tpTopKontor6", "tbDbPath").Text);
            // Once the data folder is set, the loader returns a config whose database user is a
            // fixed value.
            Assert.Equal("AdsSys", main.getInstance().LoadConfigTopKontor6().cfgDatabase.User);
            Assert.False(main.getInstance().ExistsConfigImhotep5());
        }

        /// <summary>
        /// Runs action while a timer closes every message box it opens.
        /// </summary>
        private static void ClosingMessageBoxes(Action action)
        {
            // A Windows Forms timer ticks only while the UI thread pumps messages, for example
            // inside the modal loop of a message box that the action opens.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Closes at most one matching form per tick. The break also leaves the loop
                    // before closing changes OpenForms during the enumeration.
                    foreach (Form open in Application.OpenForms)
                        if (open.GetType().Name.Contains("MessageBox")) { open.Close(); break; }
                };
                timer.Start();
                // Disposing the timer after the action returns stops it, so it closes nothing
                // outside this call.
                action();
            }
        }

        [Fact]
        public void RegistryPageWritesAndReadsValues()
        {
            using (Form form = Open())
            {
                TabPage tab = (TabPage)form.Controls.Find("tpRegistry", true)[0];
                ((TabControl)tab.Parent).SelectedTab = tab;
                ComboBox root = Find<ComboBox>(form, "tpRegistry", "cbRegRootKey");
                ComboBox subKey = Find<ComboBox>(form, "tpRegistry", "cbRegSubKey");
                ComboBox name = Find<ComboBox>(form, "tpRegistry", "cbRegProperty");
                TextBox value = Find<TextBox>(form, "tpRegistry", "tbRegValue");

                // The root combo box holds RegistryKey objects, so the per-user root is selected
                // by reference.
                root.SelectedItem = Registry.CurrentUser;
                subKey.Text = TestKey;
                // The subkey does not exist yet, so the page reports an error whose text starts
                // with Subkey.
                Assert.StartsWith("Subkey", Error(tab, "epMain", "cbRegSubKey"));

                // Once the key exists and a value name is entered, the subkey error clears and the
                // missing value is reported by name.
                Registry.CurrentUser.CreateSubKey(TestKey).Close();
                name.Text = "Laufwerk";
                Assert.Equal(string.Empty, Error(tab, "epMain", "cbRegSubKey"));
                Assert.Equal("Wert 'Laufwerk' wurde nicht gefunden", Error(tab, "epMain", "cbRegProperty"));

                value.Text = "/srv/daten";
                // The write may confirm with a message box, which the timer closes.
                ClosingMessageBoxes(() => Find<Button>(form, "tpRegistry", "btnRegWrite").PerformClick());
                // Reads back through the registry API itself rather than through the page.
                Assert.Equal("/srv/daten", Registry.GetValue(@"HKEY_CURRENT_USER\" + TestKey, "Laufwerk", null));

                // Clearing the box first proves that the read fills it.
                value.Text = string.Empty;
                Find<Button>(form, "tpRegistry", "btnRegRead").PerformClick();
                Assert.Equal("/srv/daten", value.Text);
                Assert.Equal(string.Empty, Error(tab, "epMain", "tbRegValue"));
            }
        }

        [Fact]
        public void DatabaseSettingsStoreOnlyTheEncryptedLogin()
        {
            string file = Path.Combine(dir, "db.xml");
            cfg_Database db = new cfg_Database { Server = "sql1", User = "sa", Password = "Geheim!1", Port = "1433" };
            new ConfigOperations().SaveConfig(db, file);
            string xml = File.ReadAllText(file);
            // Neither the plain password nor a User element may appear in the file; only the
            // vPassword element is written.
            Assert.DoesNotContain("Geheim!1", xml);
            Assert.DoesNotContain("<User>", xml);
            Assert.Contains("<vPassword>", xml);

            // The user and the password both come back from a file that has no User element and no
            // plain password.
            cfg_Database back = (cfg_Database)new ConfigOperations().LoadConfig<cfg_Database>(file);
            Assert.Equal("sa", back.User);
            Assert.Equal("Geheim!1", back.Password);
            // Empty input maps to empty output in both directions.
            Assert.Equal(string.Empty, AESEncryption.EasyEncrypt(string.Empty));
            Assert.Equal(string.Empty, AESEncryption.EasyDecrypt(string.Empty));
        }

        [Fact]
        public void ConfigOperationsReportMissingAndBrokenFiles()
        {
            ConfigOperations operations = new ConfigOperations();
            string file = Path.Combine(dir, "broken.xml");
            // A missing file returns null rather than throwing.
            Assert.Null(operations.LoadConfig<cfg_Kasse>(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, "<cfg_Kasse><cfg_Version>eins</cfg_Version></cfg_Kasse>");
            // An existing file that cannot be deserialized throws InvalidOperationException,
            // unlike a missing file.
            Assert.Throws<InvalidOperationException>(() => operations.LoadConfig<cfg_Kasse>(file));
            // No config exists for InterfaceMode.Excellent here, so the mode-based loader returns
            // null.
            Assert.Null(operations.LoadConfig(InterfaceMode.Excellent));
        }

        [Fact]
        public void RaumbuchColoursRoundTripWithTheirFallBacks()
        {
            cfg_ExpressRaumbuch raumbuch = new cfg_ExpressRaumbuch();
            Assert.Equal("34;139;34", raumbuch.color_Config1);
            raumbuch.color_Config1 = "1;2;3";
            Assert.Equal(Color.FromArgb(1, 2, 3), raumbuch.col_Config1);
            // A string with only two parts is ignored and the previous value kept, here 1;2;3.
            raumbuch.color_Config1 = "1;2";
            Assert.Equal("1;2;3", raumbuch.color_Config1);
            // Empty and null fall back to the defaults, ForestGreen for the first colour and
            // Maroon for the second.
            raumbuch.color_Config1 = string.Empty;
            raumbuch.color_Config2 = null;
            Assert.Equal(Color.ForestGreen.ToArgb(), raumbuch.col_Config1.ToArgb());
            Assert.Equal(Color.Maroon.ToArgb(), raumbuch.col_Config2.ToArgb());

            string file = Path.Combine(dir, "raumbuch.xml");
            // The 300 is out of the 0–255 range. After saving and loading, the second colour reads
            // back as Maroon's 128;0;0 and the emptied first colour as its default.
            raumbuch.color_Config2 = "10;20;300";
            new ConfigOperations().SaveConfig(raumbuch, file);
            cfg_ExpressRaumbuch back = (cfg_ExpressRaumbuch)new ConfigOperations().LoadConfig<cfg_ExpressRaumbuch>(file);
            Assert.Equal("34;139;34", back.color_Config1);
            Assert.Equal("128;0;0", back.color_Config2);
            // The loaded object carries a default database user.
            Assert.Equal("ERAdmin", back.cfgDatabase1.User);
        }

        [Fact]
        public void CaptionsComeFromTheDescriptions()
        {
            // The converter maps enum values to their description text and back. ConvertFromString
            // matches the description, not the member name.
            TypeConverter tabs = TypeDescriptor.GetConverter(typeof(AllConfig_Tabs));
            Assert.IsType<EnumToStringUsingDescription>(tabs);
            Assert.Equal("UNI-Kasse", tabs.ConvertToString(AllConfig_Tabs.tpKasse));
            Assert.Equal(AllConfig_Tabs.tpKasse, tabs.ConvertFromString("UNI-Kasse"));
            Assert.Equal(AllConfig_Tabs.tpSharedFolder, tabs.ConvertFromString("UNI-Gemeinsame Dateien"));
            Assert.Equal(InterfaceMode.none, TypeDescriptor.GetConverter(typeof(InterfaceMode)).ConvertFromString("Keine Schnittstelle gewählt"));
        }
    }
}
