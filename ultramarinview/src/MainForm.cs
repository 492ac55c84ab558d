/*
 * Main window that passes menu, toolbar and arrow-key commands on to a FileManager supplied after
 * construction through setFileManager. It also exposes its embedded WebBrowser and its status
 * label to outside code. Handlers that use the manager check it for null first, so those commands
 * do nothing until setFileManager has run. Zoom commands do not use the manager: they focus the
 * browser and send it Ctrl key shortcuts.
 */
using System;
using System.Windows.Forms;

namespace ultramarinview
{
    /// <summary>
    /// Ultramarin Anzeige Fenster, Ultramarin Viewer
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Stays null until setFileManager is called, which is why every handler that uses it
        /// checks it first.
        /// </summary>
        private FileManager m_FileManager;

        /// <summary>
        /// Standardkonstruktor des Dialogs
        /// </summary>
        public MainForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        void öffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.openFileDialogAndProcessOrError();
        }
        
        void eigenschaftenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.openModalInfoDialog();
        }

        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void NextDocToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.openNextFileInWorkingDirectory();
        }

        private void PreviousDocToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.openPreviousFileInWorkingDirectory();
        }

        private void ZoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SendKeys delivers keystrokes to whichever control has focus, so the browser must be
            // focused first or the shortcut would go to the toolbar or menu.
            webBrowser1.Focus();
            // In SendKeys syntax, ^ means Ctrl and {+} escapes the plus sign, which on its own
            // would mean Shift.
            SendKeys.Send("^{+}");
        }

        private void ZoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            webBrowser1.Focus();
            SendKeys.Send("^-");
        }

        private void ZoomOriginalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            webBrowser1.Focus();
            // Ctrl+0 is the shortcut for returning the zoom to its normal level.
            System.Windows.Forms.SendKeys.Send("^0");
        }

        private void HelpManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.displayOnlineHelpManual();
        }

        private void ShowVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.displayVersionInformation();
        }

        private void ShowLicenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.displayLicenceInformation();
        }

        private void CheckForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.CheckForUpdatesInExternalBrowser();
        }

        private void StartseiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.displayStartseite();
        }

        private void ShowFeedbackHintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_FileManager != null)
                m_FileManager.displayFeedback();
        }

        /// <summary>
        /// Hands out the form's own browser instance, so callers can load content into the visible
        /// view.
        /// </summary>
        public WebBrowser getWebBrowser()
        {
            return webBrowser1;
        }

        /// <summary>
        /// Shows caller-supplied text in the status bar, replacing "Keine Datei geladen" at the
        /// bottom of the window.
        /// </summary>
        public void setFileStatusBottomLabelText(string text)
        {
            FileStatusBottomLabel.Text = text;
        }

        public void setFileManager(FileManager p_FileManager)
        {
            m_FileManager = p_FileManager;
        }

        /// <summary>
        /// Runs before the focused control handles the key, so the arrow keys switch files even
        /// while the browser has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Exits the whole application rather than closing only this form; the key then
                // still reaches the base call.
                Application.Exit();
            }
            else if (keyData == Keys.Right)
            {
                if (m_FileManager != null)
                    m_FileManager.openNextFileInWorkingDirectory();
                // Returning true marks the key as handled, so the browser does not also scroll
                // sideways.
                return true;
            }
            else if (keyData == Keys.Left)
            {
                if (m_FileManager != null)
                    m_FileManager.openPreviousFileInWorkingDirectory();
                return true;
            }
            // Keys not handled above go on to normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
