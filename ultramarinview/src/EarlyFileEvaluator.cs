/*
 * Decides whether a file looks like a UBL or CII invoice and runs the first of two XSLT stages on
 * it. The path constructor first scans the file with XmlReader to set the well-formed, UBL and CII
 * flags. It then reopens the file and passes the stream to evaluate, which picks an embedded
 * stylesheet from those flags and serializes the Saxon result into a MemoryStream. Callers read
 * the flags, the intermediate stream and any stored exception through the getters afterwards; the
 * stream is left positioned at its end.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using Saxon.Api;

namespace ultramarinview
{
    class EarlyFileEvaluator
    {
        /// <summary>
        /// True only after XmlReader has read the whole file without throwing, or when preset by
        /// the stream constructor.
        /// </summary>
        public Boolean wellformed = false;
        /// <summary>
        /// Set by the scan when any element's qualified name contains AccountingSupplierParty.
        /// </summary>
        private Boolean couldBeUBL_invoice = false;
        /// <summary>
        /// Set by the scan when any element's qualified name contains SellerTradeParty.
        /// </summary>
        private Boolean couldBeCII_invoice = false;
        /// <summary>
        /// True only when the first stylesheet compiled and ran without throwing.
        /// </summary>
        private Boolean couldBeXRechnung = false;

        private Exception m_Reported_WellFormedException = null;
        private Exception m_Reported_XRechnungException = null;

        /// <summary>
        /// Holds the first-stage output; null when neither invoice flag was set.
        /// </summary>
        private MemoryStream m_MemStream;

        public EarlyFileEvaluator(String pFilePath)
        {
            // The scan must come first, because evaluate chooses its branch from the flags that
            // the scan sets.
            this.parseFileAsXMLToCheckXml(pFilePath);
            // The stream is disposed after evaluate returns; the intermediate result has already
            // been written into a separate MemoryStream.
            using (Stream fileStream = File.OpenRead(pFilePath))
            {
                this.evaluate(fileStream);
            }
        }

        // Constructor applied to FileStream of XML input file.
        public EarlyFileEvaluator(Stream pFileStream)
        {
            // No scan is done here, so these presets make evaluate always take the UBL branch.
            this.wellformed = true;
            this.couldBeUBL_invoice = true;
            this.evaluate(pFileStream);
        }

        private void evaluate(Stream pFileStream)
        {
            // Cleared first, so a failure in either branch reports false together with that
            // branch's exception.
            this.couldBeXRechnung = false;
            this.m_Reported_XRechnungException = null;

            // UBL is tested before CII, so a file containing both element names goes through the
            // UBL stylesheet only.
            if (this.wellformed && this.couldBeUBL_invoice)
            {
                try
                {
                    // GetManifestResourceStream returns null for an unknown name; the StreamReader
                    // constructor then throws, and the catch below records that exception.
                    System.IO.Stream file = Assembly.GetExecutingAssembly().GetManifestResourceStream("ultramarinview.Resources.first-xsl-ubl-invoice-xr.xsl");
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(file))
                    {
                        this.m_MemStream = this.doStreamBasedFirstXSLT(pFileStream, reader);
                    }
                    this.couldBeXRechnung = true;
                }
                catch (Exception e)
                {
                    // Any exception is caught here, whether from compiling the stylesheet or from
                    // transforming the input, and it is logged and stored.
                    LocalLogger.log("UBL XSL step 1 failed:\n" + e);
                    this.couldBeXRechnung = false;
                    this.m_Reported_XRechnungException = e;
                }
            }
            else if (this.wellformed && this.couldBeCII_invoice)
            {
                try
                {
                    System.IO.Stream file = Assembly.GetExecutingAssembly().GetManifestResourceStream("ultramarinview.Resources.first-xsl-cii-xr.xsl");
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(file))
                    {
                        this.m_MemStream = this.doStreamBasedFirstXSLT(pFileStream, reader);
                    }
                    this.couldBeXRechnung = true;
                }
                catch (Exception e)
                {
                    LocalLogger.log("CII XSL step 1 failed:\n" + e);
                    this.couldBeXRechnung = false;
                    this.m_Reported_XRechnungException = e;
                }
            }
            else
            {
                // Not well-formed, or neither element name was seen: there is no intermediate
                // output and couldBeXRechnung stays false.
                this.m_MemStream = null;
            }
        }

        /// <summary>
        /// Creates a new Processor, compiles the stylesheet read from the reader, applies templates
        /// with the input stream as the source document, and serializes into a fresh MemoryStream.
        /// The returned stream is not rewound.
        /// </summary>
        private MemoryStream doStreamBasedFirstXSLT(Stream inputStream, System.IO.StreamReader transformatorXsl)
        {
            MemoryStream intermediateXML = new MemoryStream();
            Processor processor = new Processor();

            XsltExecutable transformator = processor.NewXsltCompiler().Compile(transformatorXsl);
            Xslt30Transformer xsltTransformer = transformator.Load30();
            Serializer serializer = processor.NewSerializer(intermediateXML);
            xsltTransformer.ApplyTemplates(inputStream, serializer);
            return intermediateXML;
        }

        public Boolean isFileWellFormedXml()
        {
            return this.wellformed;
        }

        public Boolean isFileSupposedCIIinvoice()
        {
            return this.couldBeCII_invoice;
        }
        public Boolean isFileSupposedUBLinvoice()
        {
            return this.couldBeUBL_invoice;
        }

        public Boolean isFileSupposedxRechnung()
        {
            return this.couldBeXRechnung;
        }

        public MemoryStream getIntermediateXSLTMemStream()
        {
            return this.m_MemStream;
        }

        public Exception getReportedXRechnungException()
        {
            return this.m_Reported_XRechnungException;
        }

        public Exception getReportedWellFormedException()
        {
            return this.m_Reported_WellFormedException;
        }
        /*
         * for those who may wonder: we also loop through the XML AST
         * using XmlReader.
         */
        private void parseFileAsXMLToCheckXml(String Uri)
        {
            // Resets every result flag so that the scan alone decides them.
            this.wellformed = false;
            this.couldBeUBL_invoice = false;
            this.couldBeCII_invoice = false;
            this.m_Reported_WellFormedException = null;
            using (XmlReader reader = XmlReader.Create(Uri))
            {
                try
                {
                    while (reader.Read())
                    {
                        // The match is a substring test on the qualified name, so any prefix is
                        // accepted, e.g. cac:AccountingSupplierParty.
                        if ((reader.NodeType == XmlNodeType.Element) &&
                            (reader.Name.Contains("AccountingSupplierParty")))
                        {
                            couldBeUBL_invoice = true;
                        }
                        if ((reader.NodeType == XmlNodeType.Element) &&
                            (reader.Name.Contains("SellerTradeParty")))
                        {
                            couldBeCII_invoice = true;
                        }
                    }
                    // Reached only after Read has returned false at the end of the document
                    // without a parse error.
                    this.wellformed = true;
                    return;
                }
                catch (Exception e)
                {
                    // The parse error is kept for getReportedWellFormedException, and any flags
                    // set before the error stay as they are.
                    this.m_Reported_WellFormedException = e;
                    this.wellformed = false;
                    return;
                }
            }
        }
    }
}
