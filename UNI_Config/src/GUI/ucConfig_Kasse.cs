/*
 * Edits two paths, a program file and a database file, for a settings object that the main
 * singleton loads and saves. Construction loads the settings, except at design time, and shows
 * them in two text boxes. Each text change copies both boxes back into the object and sets
 * WasChanged. SaveConfig hands the object back to the singleton. The loading flag stops the
 * copy-back while ShowObject is filling the boxes.
 */
using System;
using System.Windows.Forms;
using UNI_Config.BO;
using UNI_Config.Properties;
using System.Drawing;
using System.ComponentModel;

namespace UNI_Config.GUI
{
    public class ucConfig_Kasse : UserControl
    {
        /// <summary>
        /// Settings being edited; replaced by LoadConfig or the Config setter, or created by
        /// ApplytoObject when still null.
        /// </summary>
        cfg_Kasse config;
        /// <summary>
        /// Becomes true on any text change, including the ones ShowObject makes; LoadConfig and a
        /// save without exception reset it.
        /// </summary>
        public bool WasChanged = false;
        /// <summary>
        /// Set while ShowObject writes the boxes: writing tbProgPath fires textChanged while
        /// tbDbPath still holds its old text, and the flag keeps that mixed state out of Config.
        /// </summary>
        private bool loading = false;
        private IContainer components;
        private Button btnDatenpfad_Browse;
        private Button btnProgPath_Browse;
        private TextBox tbProgPath;
        private Label lblProgPath;
        private TextBox tbDbPath;
        private Label lblDBPath;
        private PictureBox pictureBox3;

        public cfg_Kasse Config
        {
            get { return config; }
            // Assigning refreshes both boxes at once; a null value shows empty boxes.
            set
            {
                config = value;
                this.ShowObject();
            }
        }

        public ucConfig_Kasse()
        {
            this.InitializeComponent();
            // Double buffering with user painting, to reduce flicker when the control is redrawn.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            this.UpdateStyles();
            // no code if design mode:
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            // Reached only outside the designer, so the designer never calls the main singleton.
            this.Init();
        }


        private void ApplytoObject()
        {
            if (loading)
                return;
            // Assigns the field rather than the setter, so ShowObject does not overwrite the boxes
            // with the empty object's values.
            if (Config == null) config = new cfg_Kasse();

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
                main.getInstance().SaveConfigKasse(Config);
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
                this.Config = main.getInstance().LoadConfigKasse();
                // A null result becomes a new object, so later edits and saves always have a
                // target.
                if (this.Config == null) this.Config = new cfg_Kasse();

                this.ShowObject();
                // Reset after showing, because the box writes made by ShowObject set WasChanged
                // through textChanged.
                this.WasChanged = false;
            }
            catch (Exception ex)
            {
                string msg = "Beim Laden der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, msg);
            }
            finally { loading = false; }
        }

        private void textChanged(object sender, EventArgs e)
        {
            this.ApplytoObject();
            // Set even while loading; in that case only the copy into Config is skipped.
            WasChanged = true;
        }

         private void btnProgPath_Browse_Click_1(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Programme (*.exe)|*.exe";
            ofd.FileName = "Kasse.exe";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Assigning the text raises textChanged, which stores the path and marks the page
                // changed; a cancelled dialog changes nothing.
                tbProgPath.Text = ofd.FileName;
            }
            // The dialog is released after use.
            ofd.Dispose();
        }

        private void btnDatenpfad_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Datenbank-Dateien (*.mdb)|*.mdb";
            ofd.FileName = "dbFibu.mdb";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                tbDbPath.Text = ofd.FileName;
            }
            ofd.Dispose();
        }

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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDatenpfad_Browse = new Button();
            this.btnProgPath_Browse = new Button();
            this.tbProgPath = new TextBox();
            this.lblProgPath = new Label();
            this.tbDbPath = new TextBox();
            this.lblDBPath = new Label();
            this.pictureBox3 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDatenpfad_Browse
            // 
            this.btnDatenpfad_Browse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnDatenpfad_Browse.Location = new Point(476, 47);
            this.btnDatenpfad_Browse.Name = "btnDatenpfad_Browse";
            this.btnDatenpfad_Browse.Size = new Size(25, 20);
            this.btnDatenpfad_Browse.TabIndex = 44;
            this.btnDatenpfad_Browse.Text = "...";
            this.btnDatenpfad_Browse.UseVisualStyleBackColor = true;
            this.btnDatenpfad_Browse.Click += new EventHandler(this.btnDatenpfad_Browse_Click);
            // 
            // btnProgPath_Browse
            // 
            this.btnProgPath_Browse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnProgPath_Browse.Location = new Point(476, 21);
            this.btnProgPath_Browse.Name = "btnProgPath_Browse";
            this.btnProgPath_Browse.Size = new Size(25, 20);
            this.btnProgPath_Browse.TabIndex = 43;
            this.btnProgPath_Browse.Text = "...";
            this.btnProgPath_Browse.UseVisualStyleBackColor = true;
            this.btnProgPath_Browse.Click += new EventHandler(this.btnProgPath_Browse_Click_1);
            // 
            // tbProgPath
            // 
            this.tbProgPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.tbProgPath.Location = new Point(160, 21);
            this.tbProgPath.Margin = new Padding(4, 3, 4, 3);
            this.tbProgPath.Name = "tbProgPath";
            this.tbProgPath.Size = new Size(309, 20);
            this.tbProgPath.TabIndex = 41;
            this.tbProgPath.TextChanged += new EventHandler(this.textChanged);
            // 
            // lblProgPath
            // 
            this.lblProgPath.AutoSize = true;
            this.lblProgPath.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblProgPath.Location = new Point(55, 23);
            this.lblProgPath.Margin = new Padding(4, 0, 4, 0);
            this.lblProgPath.Name = "lblProgPath";
            this.lblProgPath.Size = new Size(99, 14);
            this.lblProgPath.TabIndex = 42;
            this.lblProgPath.Text = "Programmpfad";
            // 
            // tbDbPath
            // 
            this.tbDbPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.tbDbPath.Location = new Point(160, 47);
            this.tbDbPath.Margin = new Padding(4, 3, 4, 3);
            this.tbDbPath.Name = "tbDbPath";
            this.tbDbPath.Size = new Size(309, 20);
            this.tbDbPath.TabIndex = 38;
            this.tbDbPath.TextChanged += new EventHandler(this.textChanged);
            // 
            // lblDBPath
            // 
            this.lblDBPath.AutoSize = true;
            this.lblDBPath.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDBPath.Location = new Point(55, 49);
            this.lblDBPath.Margin = new Padding(4, 0, 4, 0);
            this.lblDBPath.Name = "lblDBPath";
            this.lblDBPath.Size = new Size(73, 14);
            this.lblDBPath.TabIndex = 40;
            this.lblDBPath.Text = "Datenpfad";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Resources.Lohn;
            this.pictureBox3.Location = new Point(0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(48, 48);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 39;
            this.pictureBox3.TabStop = false;
            // 
            // ucConfig_Kasse
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnDatenpfad_Browse);
            this.Controls.Add(this.btnProgPath_Browse);
            this.Controls.Add(this.tbProgPath);
            this.Controls.Add(this.lblProgPath);
            this.Controls.Add(this.tbDbPath);
            this.Controls.Add(this.lblDBPath);
            this.Controls.Add(this.pictureBox3);
            this.Name = "ucConfig_Kasse";
            this.Size = new Size(504, 76);
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
