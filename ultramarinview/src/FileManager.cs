/*
 * Connects the main window to the two-stage invoice rendering and to the static pages shown in its
 * embedded web browser. Opening a file through the dialog, drag and drop, or previous/next
 * navigation ends in displayFile. That method records the path, builds an EarlyFileEvaluator, and
 * either passes its intermediate stream to SecondTransForm2Html or picks an error message from the
 * evaluator's flags. The stored path and the last evaluator are shared state: navigation finds
 * neighbours from the path, the info dialog reports the evaluator's flags, and displayError
 * inserts the path's file name into messages.
 */
using Saxon.Api;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ultramarinview.Properties;

namespace ultramarinview
{
    public class FileManager
    {
        /// <summary>
        /// Target window for rendered HTML and for the status label text.
        /// </summary>
        private MainForm m_GuiForm;
        /// <summary>
        /// The last evaluation; the info dialog reads its flags.
        /// </summary>
        private EarlyFileEvaluator FirstEval;
        /// <summary>
        /// Current file path, set by displayFile; navigation and error messages rely on it.
        /// </summary>
        private string m_WorkingDirFilePath;

        // Version string for the early checkversion functionality (might be better placed in other files than FileManager.cs).
        public const string ULTRAMARIN_VERSION = "1.1";
        // Application name for titel bar of main window frame.
        public const string ApplicationNameDisplayedInFormTitle = "Ultramarin eRechnung viewer " + FileManager.ULTRAMARIN_VERSION;

        // Error messages shown in browser window.
        private const string FILE_LENGTH_ZERO = "Fehler 400: Eine Datei mit Länge Null ist keine valide XRechnung.";
        private const string FILE_DOES_NOT_EXIST = "Fehler 410: Datei nicht gefunden.";
        /// <summary>
        /// The {0} placeholder is replaced by displayError with the current file name when a path
        /// is known.
        /// </summary>
        private const string FILE_IS_NOT_WELLFORMED_XML = "Fehler 420: Die Datei {0} ist keine XRechnung.";
        private const string FILE_IS_XML_BUT_NO_UBL_OR_CII_INVOICE = "Fehler 440: Die XML Datei ist keine XRechnung (Überprüfen Sie die UBL / CII Elemente und Datumswerte)";
        private const string FILE_IS_UBL_OR_CII_BUT_NO_XRECHNUNG = "Fehler 450: Die XML Datei kann nicht angezeigt werden: XRechnungstransformationsfehler.";
        private const string FILE_IS_FAILING_AT_SECOND_XSLT = "Fehler 460: Die XML Datei kann nicht angezeigt werden: XRechnungsvisualisierungsfehler (Überprüfen Sie die Datumswerte).";

        public FileManager(MainForm pGuiForm)
        {
            this.m_GuiForm = pGuiForm;
        }

        // File manager reading files from working directory.

        public void openNextFileInWorkingDirectory()
        {
            // Index 1 is the next file. It is null when no path is current, the folder has fewer
            // than two files, or the current path is not found in the listing.
            String nextFile = getPrevAndNextFileInWorkingDirectory()[1];
            if (nextFile != null)
            {
                displayFile(nextFile);
                LocalLogger.log("GOTO  next file: ###" + nextFile + "###");
            }
        }

        public void openPreviousFileInWorkingDirectory()
        {
            // Index 0 is the previous file, with the same null cases as for the next file.
            String prevFile = getPrevAndNextFileInWorkingDirectory()[0];  // previous
            if (prevFile != null)
            {
                displayFile(prevFile);
                LocalLogger.log("GOTO  prev file: ###" + prevFile + "###");
            }
        }

        /// <summary>
        /// Returns {previous, next} for the current file and wraps around at both ends, in the
        /// order Directory.GetFiles lists them. For example, with [a, b, c]: a gives {c, b}, b
        /// gives {a, c}, c gives {b, a}. With two files, both entries are the other file. The match
        /// uses exact string equality with the listed paths.
        /// </summary>
        private String[] getPrevAndNextFileInWorkingDirectory()
        {
            String prevFile = null;
            String nextFile = null;
            // Find the next / previous file in working directory...
            if (this.m_WorkingDirFilePath != null)
            {
                String[] fileList = Directory.GetFiles(Path.GetDirectoryName(m_WorkingDirFilePath));
                // A folder that holds only the current file has no neighbours, so both entries
                // stay null.
                if (fileList.Length > 1)
                {
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        if (fileList[i].Equals(m_WorkingDirFilePath))
                        {
                            LocalLogger.log("This is the current file: ###" + fileList[i] + "###");
                            if (i == 0)
                            {
                                prevFile = fileList[fileList.Length - 1];
                                nextFile = fileList[1];
                            }
                            else if (i == (fileList.Length - 1))
                            {
                                prevFile = fileList[fileList.Length - 2];
                                nextFile = fileList[0];
                            }
                            else
                            {
                                prevFile = fileList[i - 1];
                                nextFile = fileList[i + 1];
                            }
                            LocalLogger.log("This is the prev file: ###" + prevFile + "###");
                            LocalLogger.log("This is the next file: ###" + nextFile + "###");
                        }
                    }
                }
            }
            return new String[] { prevFile, nextFile };
        }

        /// <summary>
        /// Before any file has been evaluated, the default message is shown instead of the flag
        /// table.
        /// </summary>
        public void openModalInfoDialog()
        {
            String contextualMessage = "Keine Dokumenteigenschaften verfügbar.\n";
            if (FirstEval != null)
            {
                contextualMessage = "Wohlgeformtes XML\t= " + (FirstEval.isFileWellFormedXml() ? "ja" : "nein") +
                                  "\nUBL Syntax\t\t= " + (FirstEval.isFileSupposedUBLinvoice() ? "ja" : "nein") +
                                  "\nCII Syntax\t\t= " + (FirstEval.isFileSupposedCIIinvoice() ? "ja" : "nein") +
                                  "\nVisualisierbar\t\t= " + (FirstEval.isFileSupposedxRechnung() ? "ja" : "nein") + "\n";
            }
            MessageBox.Show(contextualMessage, "Dokumenteigenschaften");
        }

        public void openFileDialogAndProcessOrError()
        {

            // FilterIndex 2 selects the second filter entry; both entries accept all files.
            OpenFileDialog openFileDialog1 = new OpenFileDialog
            {
                Title = "XRechnung öffnen",
                Filter = "All files (*.*)|*.*|All files (*.*)|*.*",
                FilterIndex = 2,
                RestoreDirectory = true
            };

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filePath = openFileDialog1.FileName;
                FileInfo fileInfo = new FileInfo(filePath);
                LocalLogger.log("1 Chosen filepath = ###" + filePath + "###");
                // A missing or empty file is rejected before evaluation, and in that case neither
                // the stored path nor the status label changes.
                if (!fileInfo.Exists)
                {
                    displayError(FILE_DOES_NOT_EXIST);
                    return;
                }
                else if (fileInfo.Length == 0)
                {
                    displayError(FILE_LENGTH_ZERO);
                    return;
                }
                LocalLogger.log("2 Chosen filepath = ###" + filePath + "###");
                displayFile(filePath);
            }
        }

        // nothing but internal warm up
        public void displayFile_INTERNAL_WARM_UP(Stream pFileStream)
        {
            // Runs the UBL stylesheet once on the given stream, because the stream constructor
            // presets the UBL flag. The result replaces FirstEval, but the current path is left
            // unchanged.
            FirstEval = new EarlyFileEvaluator(pFileStream);
        }

        // Needed for drag and drop.
        public void displayFile(String FilePath)
        {
            // The path is stored before the null check, so a null argument also clears the current
            // path; navigation then finds no neighbours.
            this.m_WorkingDirFilePath = FilePath;

            if (m_WorkingDirFilePath == null)
            {
                this.m_GuiForm.setFileStatusBottomLabelText("Keine Datei geladen");
                return;
            }
            else
            {
                this.m_GuiForm.setFileStatusBottomLabelText(m_WorkingDirFilePath);
            }

            FirstEval = new EarlyFileEvaluator(FilePath); // do the early evaluation of the file
            // Only a successful first stage leads to the second stage; any exception from the
            // second transformation or from HTML post-processing shows error 460.
            if (FirstEval.isFileSupposedxRechnung())
            {
                try
                {
                    var intermediateXML = FirstEval.getIntermediateXSLTMemStream();
                    var transformedOutput = new SecondTransForm2Html(intermediateXML);
                    this.m_GuiForm.getWebBrowser().DocumentText = transformedOutput.getOptimizedHtmlAsString();
                }
                catch (System.Exception e)
                {
                    LocalLogger.log("FILE_IS_FAILING_AT_SECOND_XSLT:" + e.Message);
                    this.displayError(FileManager.FILE_IS_FAILING_AT_SECOND_XSLT);
                }
            }
            else
            {
                // Order of failure reasons: not well-formed gives 420; well-formed with a UBL or
                // CII marker but a failed first stage gives 450; well-formed with neither marker
                // gives 440.
                if (!FirstEval.isFileWellFormedXml())
                {
                    this.displayError(FileManager.FILE_IS_NOT_WELLFORMED_XML);
                }
                else
                {
                    if (FirstEval.isFileSupposedCIIinvoice() || FirstEval.isFileSupposedUBLinvoice())
                    {
                        this.displayError(FileManager.FILE_IS_UBL_OR_CII_BUT_NO_XRECHNUNG);
                    }
                    else
                    {
                        this.displayError(FileManager.FILE_IS_XML_BUT_NO_UBL_OR_CII_INVOICE);
                    }
                }
            }
        }

        /// <summary>
        /// Handler for browser navigation. A file URL, such as a dropped file, is shown through its
        /// local path; any other URL is only logged. The navigation event itself is not cancelled
        /// here.
        /// </summary>
        public void InterceptingWebBrowserDragAndDrop(object sender, WebBrowserNavigatingEventArgs e)
        {
            LocalLogger.log("EVENT   = ###" + e.Url.ToString() + "###");
            LocalLogger.log("EVENT   = ###" + e.Url.LocalPath + "###");
            if (e.Url.IsFile)
            {
                displayFile(e.Url.LocalPath);
            }
        }

        // -----------------------------------------------------------------------------
        // Static Ressource Transformations
        // -----------------------------------------------------------------------------

        public void displayOnlineHelpManual()
        {
            // Loads a built-in resource page and resets the status label, because no invoice file
            // is shown.
            String optimizedOutputString = ultramarinview.Properties.Resources.Ultramarinviewer_Handbuch;
            this.m_GuiForm.getWebBrowser().DocumentText = optimizedOutputString;
            this.m_GuiForm.setFileStatusBottomLabelText("Keine Datei geladen");
        }

        public void displayVersionInformation()
        {
            String optimizedOutputString =
                "<!DOCTYPE html> " +
                "<html><head><style> p.dashed { font-size:200%;    text-align: center; }</style></head><body>" +
                "<br>&nbsp;<br>&nbsp;<br>&nbsp;<br>&nbsp;<p class='dashed'><br>&nbsp; " +
                "<br>Ultramarin viewer version " + FileManager.ULTRAMARIN_VERSION + "<br>&nbsp;" +
                "<br>&nbsp; </p>" +
                "</body></html>";

            // Unlike the other static pages, this one leaves the status label as it was.
            this.m_GuiForm.getWebBrowser().DocumentText = optimizedOutputString;
        }

    public void CheckForUpdatesInExternalBrowser()
    {
        // Opens the system's default handler for the URL and appends the version constant as the
        // ver query parameter.
        System.Diagnostics.Process.Start("https://www.einvoice-viewer.example/checkversion?ver=" + FileManager.ULTRAMARIN_VERSION);
    }

    public void displayLicenceInformation()
        {
            String optimizedOutputString = ultramarinview.Properties.Resources.ultramarinviewerlicense;
            this.m_GuiForm.getWebBrowser().DocumentText = optimizedOutputString;
            this.m_GuiForm.setFileStatusBottomLabelText("Keine Datei geladen");
        }

        public void displayStartseite()
        {
            // Start page with a dashed drop-target box and the instruction to drag a file in or
            // open one.
            String optimizedOutputString =
                "<!DOCTYPE html> " +
                "<html><head><style> p.dashed { border-style: dashed;     text-align: center; }</style></head><body>" +
                "<br>&nbsp;<br>&nbsp;<br>&nbsp;<br>&nbsp;<p class='dashed'><br>&nbsp; " +
                "<br>XRechnung hierher ziehen oder 'Datei öffnen'<br>&nbsp;" +
                "<br>&nbsp; </p>" +
                "</body></html>";

            this.m_GuiForm.getWebBrowser().DocumentText = optimizedOutputString;
            this.m_GuiForm.setFileStatusBottomLabelText("Keine Datei geladen");
        }

        public void displayFeedback()
        {
            // The mailto link's subject and body are pre-filled, with line breaks encoded as
            // %0D%0A and the version constant added to the subject.
            String optimizedOutputString =
                "<!DOCTYPE html> " +
                "<html><head>" +
                "<h2>Feedback</h2>" +
                "Bitte senden Sie mir Ihr Feedback zum Ultramarinviewer als E-Mail. Mich interessiert, wie Sie den Ultramarinviewer benutzen und welche Weiterentwicklung Sie sich wünschen." +
                "<ul>" +
                "  <li>" +
                "    Falls Sie einen E-Mail-Client installiert haben: klicken Sie auf den Link, um mir ein Feedback zu geben: " +
                "<a target='_blank' href='mailto:feedback@einvoice-viewer.example?subject=Feedback%20zum%20Ultramarinviewer%20" + FileManager.ULTRAMARIN_VERSION +
                    "&amp;body=Mein Feedback (bitte ausfüllen/streichen):%0D%0A%0D%0AIch benutze die Software in folgendem Kontext:%0D%0A&nbsp;&nbsp;&nbsp;Behörde, Steuerberatung, Behördenlieferant, EDV-Unternehmen, privat" +
                                 "%0D%0A%0D%0AIch möchte folgenden Fehler melden / Das gefällt mir nicht so gut:%0D%0A&nbsp;&nbsp;&nbsp;..." +
                                 "%0D%0A%0D%0AIch habe folgendes Feature vermisst:%0D%0A&nbsp;&nbsp;&nbsp;..." +
                                 "%0D%0A%0D%0AMein Feedback darf auf der Website www.einvoice-viewer.example veröffentlicht werden:%0D%0A&nbsp;&nbsp;&nbsp;Ja / Nein" +
                                 "%0D%0A%0D%0A(Hinweis: weder Ihr Name noch Ihre E-Mail-Adresse wird veröffentlicht. Falls Sie eine Veröffentlichung unter Ihrem Namen wünschen, schreiben Sie es bitte dazu)" +
                                 "%0D%0A" +
                "'>Feedback-Link</a>" +
                "  </li>" +
                "  <li>" +
                "   Falls Sie einen Webmailer benutzen: senden Sie mir Ihr Feedback an die E-Mail-Adresse: feedback@einvoice-viewer.example" +
                "   </li>" +
                "</ul>" +  
                "</body></html>";

            this.m_GuiForm.getWebBrowser().DocumentText = optimizedOutputString;
            this.m_GuiForm.setFileStatusBottomLabelText("Keine Datei geladen");
        }

        public void displayError(String ErrorText)
        {
            // The substitution happens only when the text has a placeholder and a path is current;
            // otherwise the text is shown as it is. The status label is not touched.
            if (ErrorText.Contains("{0}") & this.m_WorkingDirFilePath != null)
            {
                ErrorText = ErrorText.Replace("{0}", Path.GetFileName(this.m_WorkingDirFilePath));
            }
            this.m_GuiForm.getWebBrowser().DocumentText = "<HTML><BODY><H2>" + ErrorText + "</H2></BODY></HTML>";
        }
    }
}
