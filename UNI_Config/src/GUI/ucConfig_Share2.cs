/*
 * Lets the user pick a shared folder, keeps it in a cfg_Share2 object and passes that object to
 * main for loading and saving. The constructor runs LoadConfig, which fills the text box while the
 * loading flag is set. Typing or browsing marks the page as changed. SaveConfig copies the text
 * box into the object only when the folder exists on disk, then saves it and clears the change
 * flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SPHUtilities;
using UNI_Config.BO;


namespace UNI_Config.GUI
{
    public class ucConfig_Share2 : UserControl
    {
        private cfg_Share2 config;
        /// <summary>
        /// Set by any text edit or successful browse and cleared only after a successful load or
        /// save, so callers can see whether unsaved input remains.
        /// </summary>
        public bool WasChanged;
        /// <summary>
        /// Set while the text box is filled from the object, so that ApplytoObject ignores that
        /// write.
        /// </summary>
        private bool loading;
        private string oldFolder;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lHinweis;
        private System.Windows.Forms.Button btnSelectShareFolder;
        private System.Windows.Forms.TextBox txtShareFolder;
        private System.Windows.Forms.Label lblShareFolder;
        private System.Windows.Forms.ErrorProvider ep;

        public ucConfig_Share2()
        {
            InitializeComponent();
            this.Init();
        }

        public cfg_Share2 Config
        {
            set
            {
                this.config = value;
            }
            get
            {
                return this.config;
            }
        }

        private void btnSelectShareFolder_Click(object sender, EventArgs e)
        {
            var folderDia = new FolderBrowserDialog();
            folderDia.Description = this.lHinweis.Text;
            folderDia.ShowNewFolderButton = true;

            // The dialog starts in the current folder only if that folder exists; otherwise it
            // opens at its default location.
            if (this.checkFolderExists(this.txtShareFolder.Text))
                folderDia.SelectedPath = this.txtShareFolder.Text;
            DialogResult result = folderDia.ShowDialog();
            // A cancelled dialog, a folder that no longer exists, or the same path as before
            // leaves both the text and the flag untouched.
            if (result == DialogResult.OK && this.checkFolderExists(folderDia.SelectedPath) && this.txtShareFolder.Text != folderDia.SelectedPath)
            {
                this.txtShareFolder.Text = folderDia.SelectedPath;
                this.WasChanged = true;
            }
            folderDia.Dispose();
        }

        private void txtShareFolder_TextChanged(object sender, EventArgs e)
        {
            this.WasChanged = true;
        }

        private void Init()
        {
            oldFolder = string.Empty;
            LoadConfig();
        }

        private bool validate()
        {
            bool result = true;

            this.ep.Clear();

            // Old errors are cleared first, so a folder that now exists loses its icon; the error
            // icon appears beside the browse button, not the text box.
            if (!this.checkFolderExists(this.txtShareFolder.Text) )
            {
                this.ep.SetError(this.btnSelectShareFolder, "Der eingegebene Ordner ist nicht verfügbar");
                result = false;
            }

            return result;
        }

        private void ShowObject()
        {
            try
            {
                this.loading = true;
                this.txtShareFolder.Text = Config != null ? Config.RootPath : string.Empty;
            }
            finally
            {
                this.loading = false;
            }
        }

        private void ApplytoObject()
        {
            // Returns without change during a load or when the folder is missing, so the object
            // keeps its last valid path.
            if (this.loading)
                return;

            if (!validate())
                return;

            // Creates the object on the first save if none was loaded.
            if(Config==null)
                this.Config = new cfg_Share2();

            Config.RootPath = this.txtShareFolder.Text;
        }

        /// <summary>
        /// Returns false for null or empty text, for a path that does not exist, and for any
        /// exception from DirectoryInfo, such as a malformed path, so callers never see an
        /// exception here.
        /// </summary>
        private bool checkFolderExists(string folder)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    DirectoryInfo di = new DirectoryInfo(folder);
                    if (di.Exists)
                        result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public void SaveConfig()
        {
            try
            {
                this.ApplytoObject();
                // A missing folder is not saved, and the page stays changed.
                if (!validate()) return;
                // If main throws, the message box shows the error and WasChanged stays true.
                main.getInstance().SaveConfigShare2(Config);
                this.WasChanged = false;
            }
            catch (Exception ex)
            {
                string caption = "Beim Speichern der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, caption);
            }
        }

        public void LoadConfig()
        {
            try
            {
                this.loading = true;
                // A null result from main is replaced by an empty object, and the text box then
                // keeps what it showed before.
                Config = main.getInstance().LoadConfigShare2();
                if (Config == null)
                    this.Config = new cfg_Share2();
                else
                    this.ShowObject();
                oldFolder = txtShareFolder.Text;
                // This is cleared after the text is set, because setting the text raises
                // TextChanged, which would mark the page as changed.
                this.WasChanged = false;
            }
            catch (Exception ex)
            {
                string caption = "Beim Laden der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, caption);
            }
            finally
            {
                this.loading = false;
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
            this.lHinweis = new System.Windows.Forms.Label();
            this.btnSelectShareFolder = new System.Windows.Forms.Button();
            this.txtShareFolder = new System.Windows.Forms.TextBox();
            this.lblShareFolder = new System.Windows.Forms.Label();
            this.ep = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ep)).BeginInit();
            this.SuspendLayout();
            // 
            // lHinweis
            // 
            this.lHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lHinweis.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lHinweis.Location = new System.Drawing.Point(1, 1);
            this.lHinweis.Name = "lHinweis";
            this.lHinweis.Size = new System.Drawing.Size(514, 55);
            this.lHinweis.TabIndex = 49;
            this.lHinweis.Text = "Gemeinsamer Ordner für alle UNI-Produkte.\r\nDieser Ordner muss für alle Arbeitsplätze im Netzwerk freigegeben sein, damit ein gemeinsamer Zugriff erfolgen kann.";
            // 
            // btnSelectShareFolder
            // 
            this.btnSelectShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectShareFolder.Location = new System.Drawing.Point(463, 71);
            this.btnSelectShareFolder.Name = "btnSelectShareFolder";
            this.btnSelectShareFolder.Size = new System.Drawing.Size(25, 20);
            this.btnSelectShareFolder.TabIndex = 47;
            this.btnSelectShareFolder.Text = "...";
            this.btnSelectShareFolder.UseVisualStyleBackColor = true;
            this.btnSelectShareFolder.Click += new System.EventHandler(this.btnSelectShareFolder_Click);
            // 
            // txtShareFolder
            // 
            this.txtShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShareFolder.Location = new System.Drawing.Point(181, 71);
            this.txtShareFolder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShareFolder.MaxLength = 255;
            this.txtShareFolder.Name = "txtShareFolder";
            this.txtShareFolder.Size = new System.Drawing.Size(275, 20);
            this.txtShareFolder.TabIndex = 46;
            this.txtShareFolder.TextChanged += new System.EventHandler(this.txtShareFolder_TextChanged);
            // 
            // lblShareFolder
            // 
            this.lblShareFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblShareFolder.AutoSize = true;
            this.lblShareFolder.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShareFolder.Location = new System.Drawing.Point(4, 73);
            this.lblShareFolder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblShareFolder.Name = "lblShareFolder";
            this.lblShareFolder.Size = new System.Drawing.Size(169, 14);
            this.lblShareFolder.TabIndex = 48;
            this.lblShareFolder.Text = "Gemeinsame UNI-Dateien";
            // 
            // ep
            // 
            this.ep.ContainerControl = this;
            // 
            // ucConfig_Share2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lHinweis);
            this.Controls.Add(this.btnSelectShareFolder);
            this.Controls.Add(this.txtShareFolder);
            this.Controls.Add(this.lblShareFolder);
            this.Name = "ucConfig_Share2";
            this.Size = new System.Drawing.Size(517, 93);
            ((System.ComponentModel.ISupportInitialize)(this.ep)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
