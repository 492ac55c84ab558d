/*
 * Edits a program file path and a data folder for a settings object that the main singleton loads
 * and saves. Construction loads the settings unless the process is the designer, and shows them in
 * two text boxes. Every text change copies both boxes back into the object and sets WasChanged,
 * and SaveConfig passes the object to the singleton. The loading flag keeps ShowObject's own
 * writes from being copied back half-done.
 */
using System;
using System.Windows.Forms;
using UNI_Config.BO;
using System.Drawing;
using UNI_Config.Properties;
using System.ComponentModel;
using UNI_Config;

namespace UNI_Config.GUI
{
    public class ucConfig_Lohn : UserControl
    {
        private Button btnDatenpfad_Browse;
        private PictureBox pictureBox3;
        private Label lblDBPath;
        private TextBox tbDbPath;
        private Label lblProgPath;
        private TextBox tbProgPath;
        private Button btnProgPath_Browse;
        /// <summary>
        /// Settings being edited; may stay null after LoadConfig until the first edit or save
        /// creates one.
        /// </summary>
        private cfg_Lohn config;
        /// <summary>
        /// Becomes true on any text change, including those from ShowObject; cleared by LoadConfig
        /// and by a save without exception.
        /// </summary>
        public bool WasChanged = false;
        private bool loading = false;

        public cfg_Lohn Config
        {
            get { return config; }
            set
            {
                this.config = value;
                this.ShowObject();
            }
        }

        public ucConfig_Lohn()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            this.UpdateStyles();
            // Refers to the DesignMode property below, which hides the one inherited from Control.
            if (DesignMode) return;
            this.Init();
        }

        /// <summary>
        /// True only when the current process is named devenv; the process object is disposed by
        /// the using statement.
        /// </summary>
        public bool DesignMode { get { using (var process = System.Diagnostics.Process.GetCurrentProcess()) return (process.ProcessName == "devenv"); } }

        private void ApplytoObject()
        {
            if (loading) return;
            // Field assignment avoids the setter, so the boxes are not refreshed from the new
            // empty object.
            if (Config == null) config = new cfg_Lohn();

            Config.Program_Path = this.tbProgPath.Text;
            Config.Database_Path = this.tbDbPath.Text;
        }

        public void ShowObject()
        {
            try
            {
                loading = true;
                this.tbProgPath.Text = Config != null ? Config.Program_Path : string.Empty;
                this.tbDbPath.Text = Config != null ? Config.Database_Path : string.Empty;
            }
            finally
            {
                loading = false;
            }
        }

        private void Init()
        {
            this.LoadConfig();
        }

        public void SaveConfig()
        {
            try
            {
                this.ApplytoObject();
                main.getInstance().SaveConfigLohn(Config);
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
                // A null result is kept: the setter then shows empty boxes, and ApplytoObject
                // creates the object on the first edit or save.
                this.Config = main.getInstance().LoadConfigLohn();
                // Runs a second time after the setter, whose ShowObject call has already cleared
                // loading in its finally block.
                this.ShowObject();
                // Reset after showing, because the box writes set it through textChanged.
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

        private void textChanged(object sender, System.EventArgs e)
        {
            this.ApplytoObject();
            // Set even while loading; only the copy into Config is skipped then.
            WasChanged = true;
        }

        private void btnDatenpfad_Browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // Stores a folder, not a file; the TextChanged handler then copies it into Config.
                this.tbDbPath.Text = fbd.SelectedPath;
            }
            fbd.Dispose();
        }

        private void btnProgPath_Browse_Click_1(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Programme (*.exe)|*.exe";
            // Suggested file name in the dialog; the user can still pick any .exe.
            ofd.FileName = "LOHN.exe";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                tbProgPath.Text = ofd.FileName;
            }
            ofd.Dispose();
        }

        #region Code für Component Designer
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.btnDatenpfad_Browse = new System.Windows.Forms.Button();
            this.btnProgPath_Browse = new System.Windows.Forms.Button();
            this.tbProgPath = new System.Windows.Forms.TextBox();
            this.lblProgPath = new System.Windows.Forms.Label();
            this.tbDbPath = new System.Windows.Forms.TextBox();
            this.lblDBPath = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDatenpfad_Browse
            // 
            this.btnDatenpfad_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatenpfad_Browse.Location = new System.Drawing.Point(450, 58);
            this.btnDatenpfad_Browse.Name = "btnDatenpfad_Browse";
            this.btnDatenpfad_Browse.Size = new System.Drawing.Size(25, 20);
            this.btnDatenpfad_Browse.TabIndex = 37;
            this.btnDatenpfad_Browse.Text = "...";
            this.btnDatenpfad_Browse.UseVisualStyleBackColor = true;
            this.btnDatenpfad_Browse.Click += new System.EventHandler(this.btnDatenpfad_Browse_Click);
            // 
            // btnProgPath_Browse
            // 
            this.btnProgPath_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProgPath_Browse.Location = new System.Drawing.Point(450, 32);
            this.btnProgPath_Browse.Name = "btnProgPath_Browse";
            this.btnProgPath_Browse.Size = new System.Drawing.Size(25, 20);
            this.btnProgPath_Browse.TabIndex = 36;
            this.btnProgPath_Browse.Text = "...";
            this.btnProgPath_Browse.UseVisualStyleBackColor = true;
            this.btnProgPath_Browse.Click += new System.EventHandler(this.btnProgPath_Browse_Click_1);
            // 
            // tbProgPath
            // 
            this.tbProgPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProgPath.Location = new System.Drawing.Point(159, 32);
            this.tbProgPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbProgPath.Name = "tbProgPath";
            this.tbProgPath.Size = new System.Drawing.Size(284, 20);
            this.tbProgPath.TabIndex = 34;
            this.tbProgPath.TextChanged += new System.EventHandler(this.textChanged);
            // 
            // lblProgPath
            // 
            this.lblProgPath.AutoSize = true;
            this.lblProgPath.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgPath.Location = new System.Drawing.Point(58, 32);
            this.lblProgPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblProgPath.Name = "lblProgPath";
            this.lblProgPath.Size = new System.Drawing.Size(99, 14);
            this.lblProgPath.TabIndex = 35;
            this.lblProgPath.Text = "Programmpfad";
            // 
            // tbDbPath
            // 
            this.tbDbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDbPath.Location = new System.Drawing.Point(159, 58);
            this.tbDbPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbDbPath.Name = "tbDbPath";
            this.tbDbPath.Size = new System.Drawing.Size(284, 20);
            this.tbDbPath.TabIndex = 31;
            this.tbDbPath.TextChanged += new System.EventHandler(this.textChanged);
            // 
            // lblDBPath
            // 
            this.lblDBPath.AutoSize = true;
            this.lblDBPath.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDBPath.Location = new System.Drawing.Point(58, 58);
            this.lblDBPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDBPath.Name = "lblDBPath";
            this.lblDBPath.Size = new System.Drawing.Size(73, 14);
            this.lblDBPath.TabIndex = 33;
            this.lblDBPath.Text = "Datenpfad";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::UNI_Config.Properties.Resources.Lohn;
            this.pictureBox3.Location = new System.Drawing.Point(6, 4);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(48, 48);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 32;
            this.pictureBox3.TabStop = false;
            // 
            // ucConfig_Lohn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDatenpfad_Browse);
            this.Controls.Add(this.btnProgPath_Browse);
            this.Controls.Add(this.tbProgPath);
            this.Controls.Add(this.lblProgPath);
            this.Controls.Add(this.tbDbPath);
            this.Controls.Add(this.lblDBPath);
            this.Controls.Add(this.pictureBox3);
            this.Name = "ucConfig_Lohn";
            this.Size = new System.Drawing.Size(478, 88);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
