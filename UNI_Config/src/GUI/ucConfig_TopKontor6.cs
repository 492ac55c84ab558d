/*
 * Shows the database path from main's TopKontor6 settings in a read-only box beside an image. The
 * control loads at construction unless it runs inside the designer, and it offers no way to save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace UNI_Config.GUI
{
    public class ucConfig_TopKontor6 : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbDbPath;
        private System.Windows.Forms.Label lblDBPath;
        private System.Windows.Forms.PictureBox pictureBox3;

        public ucConfig_TopKontor6()
        {
            InitializeComponent();
            // Turns on double-buffered user painting to reduce flicker; UpdateStyles applies the
            // new styles at once.
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer,
                          true);
            this.UpdateStyles();
            if (DesignMode) return;
            this.LoadConfig();
        }

        /// <summary>
        /// Hides the inherited DesignMode and is true only when the current process is named
        /// devenv; the Process object is disposed after the name check.
        /// </summary>
        public bool DesignMode
        {
            get { using (Process process = Process.GetCurrentProcess()) return process.ProcessName == "devenv"; }
        }


        /// <summary>
        /// Writes the given password into the loaded database settings, then shows their path. A
        /// null result or a missing database part clears the box, and any exception appears in a
        /// message box.
        /// </summary>
        public void LoadConfig(string passwort = "<db-password>")
        {
            try
            {
                var result = main.getInstance().LoadConfigTopKontor6();
                if ((result != null) && (result.cfgDatabase != null))
                {
                    result.cfgDatabase.Password = passwort;
                    tbDbPath.Text = result.cfgDatabase.Database_Path;
                }
                else
                {
                    tbDbPath.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                string caption = "Beim Laden der Einstellungen ist ein Fehler aufgetreten:";
                MessageBox.Show(ex.Message, caption);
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
            this.tbDbPath = new System.Windows.Forms.TextBox();
            this.lblDBPath = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // tbDbPath
            // 
            this.tbDbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDbPath.Location = new System.Drawing.Point(145, 34);
            this.tbDbPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbDbPath.Name = "tbDbPath";
            this.tbDbPath.ReadOnly = true;
            this.tbDbPath.Size = new System.Drawing.Size(292, 20);
            this.tbDbPath.TabIndex = 24;
            // 
            // lblDBPath
            // 
            this.lblDBPath.AutoSize = true;
            this.lblDBPath.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDBPath.Location = new System.Drawing.Point(59, 36);
            this.lblDBPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDBPath.Name = "lblDBPath";
            this.lblDBPath.Size = new System.Drawing.Size(73, 14);
            this.lblDBPath.TabIndex = 26;
            this.lblDBPath.Text = "Datenpfad";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::UNI_Config.Properties.Resources.IMHOTEP;
            this.pictureBox3.Location = new System.Drawing.Point(2, 5);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(48, 48);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 25;
            this.pictureBox3.TabStop = false;
            // 
            // ucConfig_TopKontor6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbDbPath);
            this.Controls.Add(this.lblDBPath);
            this.Controls.Add(this.pictureBox3);
            this.Name = "ucConfig_TopKontor6";
            this.Size = new System.Drawing.Size(441, 60);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
