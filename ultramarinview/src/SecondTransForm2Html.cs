/*
 * Runs the second XSLT stage, turning the first stage's intermediate XML into HTML, and prepares
 * that HTML for the embedded browser. The constructor does the whole transformation with an
 * embedded stylesheet and keeps the result in a MemoryStream, and the getters decode it as UTF-8.
 * getOptimizedHtmlAsString swaps the charset meta tag for a compatibility tag and inlines the
 * stylesheet and script resources in place of marker elements.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using Saxon.Api;

namespace ultramarinview
{
    class SecondTransForm2Html
    {
        private MemoryStream m_OutputStream;

        /// <summary>
        /// Each replacement is an exact string match; if the output spells a tag differently, for
        /// example with other spacing or quotes, it is left unchanged.
        /// </summary>
        public String getOptimizedHtmlAsString()
        {
            String unoptimizedOutputString = Encoding.UTF8.GetString(this.m_OutputStream.ToArray());
            String metaHtml4 = "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">";
            String metaEdge = "<meta http-equiv = \"X-UA-Compatible\" content = \"IE=edge\" />";
            LocalLogger.log("=== Non-Optimized.Length = " + unoptimizedOutputString.Length + "#####");
            // The two meta tags differ in length, so equal logged lengths mean that no
            // substitution took place.
            String optimizedOutputString = unoptimizedOutputString.Replace(metaHtml4, metaEdge);
            LocalLogger.log("===     Optimized.Length = " + optimizedOutputString.Length + "#####");

            String latesubSt1 = "<latesubstitution>xrechnung-viewer.css</latesubstitution>";
            String css = ultramarinview.Properties.Resources.xrechnung_viewer_css;

            // The marker element is replaced with the full text of the CSS resource, so the styles
            // are inlined rather than linked.
            optimizedOutputString = optimizedOutputString.Replace(latesubSt1, css);

            String latesubSt2 = "<latesubstitution>xrechnung-viewer.js</latesubstitution>";
            String javascript = ultramarinview.Properties.Resources.xrechnung_viewer_js;

            // Likewise, the script marker is replaced with the full text of the JS resource.
            optimizedOutputString = optimizedOutputString.Replace(latesubSt2, javascript);

            return optimizedOutputString;
        }


        public MemoryStream getHtmlMemStream()
        {
            return this.m_OutputStream;
        }

        public String getHtmlAsString()
        {
            // Raw second-stage output, without the meta swap and without the inlined resources.
            return Encoding.UTF8.GetString(this.m_OutputStream.ToArray());
        }

        /// <summary>
        /// Any exception from loading, compiling or transforming reaches the caller.
        /// </summary>
        public SecondTransForm2Html(MemoryStream IntermediateXML)
        {
            System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream file = thisExe.GetManifestResourceStream("ultramarinview.Resources.intermediate-xsl-2-html-late-substitution.xsl");
            using (System.IO.StreamReader reader = new System.IO.StreamReader(file))
            {
                this.m_OutputStream = this.doStreamBasedSecondXSLT(IntermediateXML, reader);
            }
        }
        
        private MemoryStream doStreamBasedSecondXSLT(Stream IntermediateInputStream, System.IO.StreamReader transformatorXsl)
        {
            MemoryStream htmlOutputStream = new MemoryStream();
            Processor processor = new Processor();
            XsltExecutable transformator = processor.NewXsltCompiler().Compile(transformatorXsl);
            Xslt30Transformer xsltTransformer = transformator.Load30();
            Serializer serializer = processor.NewSerializer(htmlOutputStream);
            // The first stage leaves the MemoryStream at its end; without rewinding, the
            // transformation would read no input.
            IntermediateInputStream.Seek(0, System.IO.SeekOrigin.Begin);
            xsltTransformer.ApplyTemplates(IntermediateInputStream, serializer);
            return htmlOutputStream;
        }

        /// <summary>
        /// Same as the stream-based variant, except that the stylesheet is compiled from a file
        /// path, which FileInfo turns into an absolute URI.
        /// </summary>
        private MemoryStream doSecondXSLT(Stream IntermediateInputStream, String transformatorFilePath)
        {
            FileInfo transformatorFile = new FileInfo(transformatorFilePath);
            MemoryStream htmlOutputStream = new MemoryStream();
            Processor processor = new Processor();
            XsltExecutable transformator = processor.NewXsltCompiler().Compile(new Uri(transformatorFile.FullName));
            Xslt30Transformer xsltTransformer = transformator.Load30();
            Serializer serializer = processor.NewSerializer(htmlOutputStream);
            IntermediateInputStream.Seek(0, System.IO.SeekOrigin.Begin);
            xsltTransformer.ApplyTemplates(IntermediateInputStream, serializer);
            return htmlOutputStream;
        }

    }
}
