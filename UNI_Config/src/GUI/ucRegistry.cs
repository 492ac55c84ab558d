/*
 * Reads and writes single registry values through RegistryUtils, with combo boxes for the hive,
 * the subkey path and the value name, and a text box for the value. Changing the subkey validates
 * it and refills the value-name list. Picking a name validates the pair and reads its value into
 * the text box. Errors appear as ErrorProvider icons beside the fields, and the result of a write
 * appears in a message box.
 */
using BO = UNI_Config.BO;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;
using SPHUtilities;

namespace UNI_Config.GUI
{
    public class ucRegistry : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbRegProperty;
        private System.Windows.Forms.ComboBox cbRegSubKey;
        private System.Windows.Forms.Button btnRegWrite;
        private System.Windows.Forms.Button btnRegRead;
        private System.Windows.Forms.TextBox tbRegValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRegRootKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider epMain;

        public ucRegistry()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// The root combo holds RegistryKey objects, so its text shows each hive's name and
        /// SelectedItem can be passed straight to RegistryUtils; index 0 picks LocalMachine. The
        /// subkey combo gets one preset path but stays editable.
        /// </summary>
        private void Init()
        {
            this.cbRegRootKey.Items.Clear();
            this.cbRegRootKey.Items.Add(Registry.LocalMachine);
            this.cbRegRootKey.Items.Add(Registry.CurrentUser);
            this.cbRegRootKey.Items.Add(Registry.ClassesRoot);
            this.cbRegRootKey.Items.Add(Registry.CurrentConfig);
            this.cbRegRootKey.Items.Add(Registry.PerformanceData);
            cbRegRootKey.SelectedIndex = 0;
            this.cbRegSubKey.Items.Clear();
            this.cbRegSubKey.Items.Add(@"SOFTWARE\blue:solution\HANDWERK\Konstanten");
            cbRegRootKey.SelectedIndex = 0;
        }

        /// <summary>
        /// Selecting the first name after the refill raises cbRegProperty_TextChanged, which
        /// validates and reads that value; an empty list clears the name text instead.
        /// </summary>
        private void Fill_ComboBox_With_RegValueNames()
        {
            this.cbRegProperty.Items.Clear();
            var list = RegistryUtils.GetValueNames( cbRegRootKey.SelectedItem as RegistryKey, cbRegSubKey.Text);
            foreach(var value in list)
            {
                this.cbRegProperty.Items.Add(value);
            }
            if (this.cbRegProperty.Items.Count > 0)
                this.cbRegProperty.SelectedIndex = 0;
            else
                this.cbRegProperty.Text = string.Empty;
        }

        private void btnRegWrite_Click(object sender, EventArgs e)
        {
            // Built from the displayed texts only for the message below; the write itself receives
            // the RegistryKey object and the separate parts.
            string key = this.cbRegRootKey.Text + @"\" + this.cbRegSubKey.Text + @"\" + this.cbRegProperty.Text;
            bool isSuccess = true;
            Exception exception = null;
            try
            {
                // A false return and a thrown exception both lead to the failure message; only the
                // exception adds a reason.
                isSuccess = RegistryUtils.Write_Registry_Value(this.cbRegRootKey.SelectedItem as RegistryKey, this.cbRegSubKey.Text, this.cbRegProperty.Text, this.tbRegValue.Text);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                exception = ex;
            }

            if (isSuccess)
                MessageBox.Show("Wert :'" + this.tbRegValue.Text + "' " + Environment.NewLine + "für:" + Environment.NewLine + "'" + key + "'" + Environment.NewLine + "wurde erfolgreich gespeichert");
            else
                MessageBox.Show("Wert :'" + this.tbRegValue.Text + "könnte nicht gespeichert werden:" + Environment.NewLine + (exception != null ? exception.Message : string.Empty));

        }

        private void btnRegRead_Click(object sender, EventArgs e)
        {
            RegReadValue();
        }

        /// <summary>
        /// The path is the hive's full name plus the subkey, so LocalMachine with subkey SOFTWARE\A
        /// gives HKEY_LOCAL_MACHINE\SOFTWARE\A. A null value or a thrown exception leaves the box
        /// empty and shows the exception text, or "null", beside it.
        /// </summary>
        private void RegReadValue()
        {
            Exception exception = null;
            object o = null;
            try
            {
                o = RegistryUtils.Get_Registry_Value((this.cbRegRootKey.SelectedItem as RegistryKey).Name + @"\" + this.cbRegSubKey.Text, this.cbRegProperty.Text, false);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            this.tbRegValue.Text = o == null ? string.Empty : o.ToString();
            if (o == null)
                this.epMain.SetError(this.tbRegValue, exception != null ? exception.Message : "null");
            else
                this.epMain.SetError(this.tbRegValue, string.Empty);
        }

        /// <summary>
        /// Validation runs first, so the subkey icon matches the new text before the name list is
        /// rebuilt.
        /// </summary>
        private void cbRegSubKey_TextChanged(object sender, EventArgs e)
        {
            ValidateSelectedRegistryOptions();
            Fill_ComboBox_With_RegValueNames();
        }

        /// <summary>
        /// Reads only when both the subkey and the value exist under the newly chosen hive.
        /// </summary>
        private void cbRegRootKey_TextChanged(object sender, EventArgs e)
        {
            if (this.ValidateSelectedRegistryOptions())
                RegReadValue();
        }

        /// <summary>
        /// Reads even when validation fails; for a missing value the read also runs inside
        /// validation, so it happens twice.
        /// </summary>
        private void cbRegProperty_TextChanged(object sender, EventArgs e)
        {
            this.ValidateSelectedRegistryOptions();
            this.RegReadValue();
        }

        /// <summary>
        /// Returns true only if the subkey is non-empty and exists under the selected hive, and the
        /// value name is non-empty and exists there; each check sets or clears its own icon. A
        /// missing value also triggers RegReadValue, which empties the value box and marks it.
        /// </summary>
        private bool ValidateSelectedRegistryOptions()
        {
            bool result = true;

            if (!string.IsNullOrEmpty(this.cbRegSubKey.Text) && RegistryUtils.CheckIfSubKeyExists(this.cbRegRootKey.SelectedItem as RegistryKey, this.cbRegSubKey.Text))
            {
                this.epMain.SetError(this.cbRegSubKey, string.Empty);
            }
            else
            {
                string key = (this.cbRegRootKey.SelectedItem as RegistryKey).Name + @"\" + this.cbRegSubKey.Text;
                this.epMain.SetError(this.cbRegSubKey, "Subkey '" + key + "' wurde nicht gefunden");
                result = false;
            }
            if (!string.IsNullOrEmpty(this.cbRegSubKey.Text) && !string.IsNullOrEmpty(this.cbRegProperty.Text) && RegistryUtils.CheckIfValueExists(this.cbRegRootKey.SelectedItem as RegistryKey, this.cbRegSubKey.Text, this.cbRegProperty.Text))
            {
                this.epMain.SetError(this.cbRegProperty, string.Empty);
            }
            else
            {
                this.epMain.SetError(this.cbRegProperty, "Wert '" + this.cbRegProperty.Text + "' wurde nicht gefunden");
                RegReadValue();
                result = false;
            }

            return result;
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
            this.cbRegProperty = new System.Windows.Forms.ComboBox();
            this.cbRegSubKey = new System.Windows.Forms.ComboBox();
            this.btnRegWrite = new System.Windows.Forms.Button();
            this.btnRegRead = new System.Windows.Forms.Button();
            this.tbRegValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbRegRootKey = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.epMain = new System.Windows.Forms.ErrorProvider(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.epMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // cbRegProperty
            // 
            this.cbRegProperty.FormattingEnabled = true;
            this.cbRegProperty.Location = new System.Drawing.Point(111, 101);
            this.cbRegProperty.Name = "cbRegProperty";
            this.cbRegProperty.Size = new System.Drawing.Size(205, 21);
            this.cbRegProperty.TabIndex = 17;
            this.cbRegProperty.TextChanged += new System.EventHandler(this.cbRegProperty_TextChanged);
            // 
            // cbRegSubKey
            // 
            this.cbRegSubKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRegSubKey.FormattingEnabled = true;
            this.cbRegSubKey.Location = new System.Drawing.Point(111, 74);
            this.cbRegSubKey.Name = "cbRegSubKey";
            this.cbRegSubKey.Size = new System.Drawing.Size(350, 21);
            this.cbRegSubKey.TabIndex = 15;
            this.cbRegSubKey.TextChanged += new System.EventHandler(this.cbRegSubKey_TextChanged);
            // 
            // btnRegWrite
            // 
            this.btnRegWrite.BackColor = System.Drawing.Color.Orange;
            this.btnRegWrite.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRegWrite.Location = new System.Drawing.Point(111, 167);
            this.btnRegWrite.Name = "btnRegWrite";
            this.btnRegWrite.Size = new System.Drawing.Size(124, 35);
            this.btnRegWrite.TabIndex = 21;
            this.btnRegWrite.Text = "Speichern";
            this.btnRegWrite.UseVisualStyleBackColor = false;
            this.btnRegWrite.Click += new System.EventHandler(this.btnRegWrite_Click);
            // 
            // btnRegRead
            // 
            this.btnRegRead.BackColor = System.Drawing.Color.YellowGreen;
            this.btnRegRead.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRegRead.Location = new System.Drawing.Point(337, 167);
            this.btnRegRead.Name = "btnRegRead";
            this.btnRegRead.Size = new System.Drawing.Size(124, 35);
            this.btnRegRead.TabIndex = 20;
            this.btnRegRead.Text = "Lesen";
            this.btnRegRead.UseVisualStyleBackColor = false;
            this.btnRegRead.Click += new System.EventHandler(this.btnRegRead_Click);
            // 
            // tbRegValue
            // 
            this.tbRegValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRegValue.Location = new System.Drawing.Point(111, 141);
            this.tbRegValue.Name = "tbRegValue";
            this.tbRegValue.Size = new System.Drawing.Size(350, 20);
            this.tbRegValue.TabIndex = 18;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Value";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Value name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "SubKey";
            // 
            // cbRegRootKey
            // 
            this.cbRegRootKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRegRootKey.FormattingEnabled = true;
            this.cbRegRootKey.Location = new System.Drawing.Point(111, 47);
            this.cbRegRootKey.Name = "cbRegRootKey";
            this.cbRegRootKey.Size = new System.Drawing.Size(205, 21);
            this.cbRegRootKey.TabIndex = 13;
            this.cbRegRootKey.TextChanged += new System.EventHandler(this.cbRegRootKey_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "RootKey";
            // 
            // epMain
            // 
            this.epMain.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.epMain.ContainerControl = this;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::UNI_Config.Properties.Resources.einstellungen20;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(39, 36);
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // ucRegistry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbRegProperty);
            this.Controls.Add(this.cbRegSubKey);
            this.Controls.Add(this.btnRegWrite);
            this.Controls.Add(this.btnRegRead);
            this.Controls.Add(this.tbRegValue);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbRegRootKey);
            this.Controls.Add(this.label1);
            this.Name = "ucRegistry";
            this.Size = new System.Drawing.Size(478, 205);
            ((System.ComponentModel.ISupportInitialize)(this.epMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
