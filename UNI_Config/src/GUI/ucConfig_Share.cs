/*
 * Edits one shared folder path, stored as RootPath in a settings object that the main singleton
 * loads and saves. Text changes only set WasChanged. The text reaches Config when SaveConfig runs,
 * and only if the folder exists. validate checks the folder through checkFolderExists and, when it
 * is missing, marks the browse button with an ErrorProvider message. The browse dialog starts in
 * the current folder when it exists, and the box takes over only an existing selection that
 * differs from its text.
 */
using System;
using System.Windows.Forms;
using UNI_Config.BO;
using UNI_Config.Properties;
using System.IO;
using System.ComponentModel;
using System.Drawing;

namespace UNI_Config.GUI
{
    public class ucConfig_Share : UserControl
    {
        cfg_Share config;
        public bool WasChanged = false;
        private bool loading = false;
        /// <summary>
        /// Box text right after the last LoadConfig; Init starts it empty.
        /// </summary>
        string oldFolder;
        private IContainer components;
        private Button btnSelectShareFolder;
        private TextBox txtShareFolder;
        private Label lblShareFolder;
        private Label lHinweis;
        private ErrorProvider ep;

        public cfg_Share Config
        {
            get { return config; }
            set
            {
                // Unlike the setter on the other settings pages, assigning here does not refresh
                // the text box; ShowObject must be called for that.
                config = value;
            }
        }

        public ucConfig_Share()
        {
            // The constructor has no design-time check, so it always loads through the main
            // singleton.
            this.InitializeComponent();
            this.Init();
        }

        #region Ereignisbehandlung
        private void btnSelectShareFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = lHinweis.Text;
            fbd.ShowNewFolderButton = true;
            // Preselects the typed folder only if it exists, so the dialog never starts at an
            // invalid path.
            if (checkFolderExists(this.txtShareFolder.Text))
            {
                fbd.SelectedPath = this.txtShareFolder.Text;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // An unchanged or missing selection leaves the box and WasChanged as they were; a
                // changed one also fires TextChanged.
                if (checkFolderExists(fbd.SelectedPath) && this.txtShareFolder.Text != fbd.SelectedPath)
                {
                    this.txtShareFolder.Text = fbd.SelectedPath;
                    WasChanged = true;
                }
            }
            fbd.Dispose();
        }

        private void txtShareFolder_TextChanged(object sender, EventArgs e)
        {
            // Does not copy into Config; that happens only in ApplytoObject, called from
            // SaveConfig.
            WasChanged = true;
        }
        #endregion

        private void Init()
        {
            oldFolder = string.Empty;
            this.LoadConfig();
        }
        private bool validate()
        {
            bool ok = true;
            // Clears any earlier mark, so a folder that is now valid shows no error.
            ep.Clear();

            if (!checkFolderExists(this.txtShareFolder.Text))
            {
                ep.SetError(btnSelectShareFolder, "Der eingegebene Ordner ist nicht verfügbar");
                ok = false;
            }

            return ok;
        }
        private void ShowObject()
        {
            try
            {
                // The flag only affects ApplytoObject; TextChanged still sets WasChanged during
                // this write.
                loading = true;
                this.txtShareFolder.Text = Config != null ? Config.RootPath : string.Empty;
            }
            finally
            {
                loading = false;
            }
        }
        private void ApplytoObject()
        {
            if (loading) return;
            // If the folder is missing, Config keeps its previous RootPath.
            if (!validate()) return;

            // Uses the setter, which only stores the value here.
            if (Config == null) Config = new cfg_Share();
            Config.RootPath = this.txtShareFolder.Text;
        }

        private bool checkFolderExists(string folder)
        {
            bool ok = false;
            try
            {
                // Null or empty counts as missing; a malformed path that makes DirectoryInfo throw
                // is caught below and also counts as missing.
                if (!string.IsNullOrEmpty(folder) && new DirectoryInfo(folder).Exists) ok = true;
            }
            catch (Exception)
            {
                ok = false;
            }
            return ok;
        }

        public void SaveConfig()
        {
            try
            {
                this.ApplytoObject();
                // A missing folder is not saved, and the page stays changed.
                if (!validate()) return;
                // Reached only when the folder exists, so RootPath now holds the box text.
                main.getInstance().SaveConfigShare(Config);
                WasChanged = false;
            }
            catch (Exception ex)
            {
                string msg = "Beim Speichern der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, msg);
            }
        }

        public void LoadConfig()
        {
            try
            {
                loading = true;
                this.Config = main.getInstance().LoadConfigShare();
                // A null result gets a new object but leaves the text box as it was, empty on the
                // first load.
                if (this.Config == null)
                {
                    this.Config = new cfg_Share();
                }
                else
                {
                    this.ShowObject();
                }
                // Taken from the box after it is filled, not from Config.
                oldFolder = this.txtShareFolder.Text;
                // Reset because the ShowObject write fired TextChanged.
                this.WasChanged = false;
            }
            catch (Exception ex)
            {
                string msg = "Beim Laden der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, msg);
            }
            finally
            {
                loading = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSelectShareFolder = new System.Windows.Forms.Button();
            this.txtShareFolder = new System.Windows.Forms.TextBox();
            this.lblShareFolder = new System.Windows.Forms.Label();
            this.lHinweis = new System.Windows.Forms.Label();
            this.ep = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ep)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSelectShareFolder
            // 
            this.btnSelectShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectShareFolder.Location = new System.Drawing.Point(462, 70);
            this.btnSelectShareFolder.Name = "btnSelectShareFolder";
            this.btnSelectShareFolder.Size = new System.Drawing.Size(25, 20);
            this.btnSelectShareFolder.TabIndex = 43;
            this.btnSelectShareFolder.Text = "...";
            this.btnSelectShareFolder.UseVisualStyleBackColor = true;
            this.btnSelectShareFolder.Click += new System.EventHandler(this.btnSelectShareFolder_Click);
            // 
            // txtShareFolder
            // 
            this.txtShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShareFolder.Location = new System.Drawing.Point(180, 70);
            this.txtShareFolder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShareFolder.MaxLength = 255;
            this.txtShareFolder.Name = "txtShareFolder";
            this.txtShareFolder.Size = new System.Drawing.Size(275, 20);
            this.txtShareFolder.TabIndex = 42;
            this.txtShareFolder.TextChanged += new System.EventHandler(this.txtShareFolder_TextChanged);
            // 
            // lblShareFolder
            // 
            this.lblShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblShareFolder.AutoSize = true;
            this.lblShareFolder.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblShareFolder.Location = new System.Drawing.Point(3, 72);
            this.lblShareFolder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblShareFolder.Name = "lblShareFolder";
            this.lblShareFolder.Size = new System.Drawing.Size(169, 14);
            this.lblShareFolder.TabIndex = 44;
            this.lblShareFolder.Text = "Gemeinsame UNI-Dateien";
            // 
            // lHinweis
            // 
            this.lHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lHinweis.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lHinweis.Location = new System.Drawing.Point(0, 0);
            this.lHinweis.Name = "lHinweis";
            this.lHinweis.Size = new System.Drawing.Size(514, 55);
            this.lHinweis.TabIndex = 45;
            this.lHinweis.Text = "Gemeinsamer Ordner für alle UNI-Produkte.\r\nDieser Ordner muss für alle Arbeitsplät" +
                "ze im Netzwerk freigegeben sein, damit ein gemeinsamer Zugriff erfolgen kann.";
            // 
            // ep
            // 
            this.ep.ContainerControl = this;
            // 
            // ucConfig_Share
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lHinweis);
            this.Controls.Add(this.btnSelectShareFolder);
            this.Controls.Add(this.txtShareFolder);
            this.Controls.Add(this.lblShareFolder);
            this.Name = "ucConfig_Share";
            this.Size = new System.Drawing.Size(517, 93);
            ((System.ComponentModel.ISupportInitialize)(this.ep)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
