// Stand-in for the Saxon-HE .NET API (namespace Saxon.Api), which no package registry reachable
// here serves. It holds only the members that ultramarinview calls and hands the transformation
// on to the framework's XslCompiledTransform, so the stylesheets it runs are XSLT 1.0.
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Saxon.Api
{
    public class Processor
    {
        public XsltCompiler NewXsltCompiler()
        {
            return new XsltCompiler();
        }

        public Serializer NewSerializer(Stream output)
        {
            return new Serializer(output);
        }
    }

    public class XsltCompiler
    {
        public XsltExecutable Compile(TextReader stylesheet)
        {
            using (XmlReader reader = XmlReader.Create(stylesheet))
            {
                return Compile(reader);
            }
        }

        public XsltExecutable Compile(Uri stylesheet)
        {
            using (XmlReader reader = XmlReader.Create(stylesheet.AbsoluteUri))
            {
                return Compile(reader);
            }
        }

        private XsltExecutable Compile(XmlReader reader)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(reader);
            return new XsltExecutable(transform);
        }
    }

    public class XsltExecutable
    {
        private readonly XslCompiledTransform m_Transform;

        internal XsltExecutable(XslCompiledTransform transform)
        {
            m_Transform = transform;
        }

        public Xslt30Transformer Load30()
        {
            return new Xslt30Transformer(m_Transform);
        }
    }

    public class Xslt30Transformer
    {
        private readonly XslCompiledTransform m_Transform;

        internal Xslt30Transformer(XslCompiledTransform transform)
        {
            m_Transform = transform;
        }

        /// <summary>
        /// Transforms the XML document read from input and writes the result to the serializer's
        /// stream, with the output method of the stylesheet, in UTF-8 without a byte-order mark.
        /// </summary>
        public void ApplyTemplates(Stream input, Serializer destination)
        {
            XmlWriterSettings settings = m_Transform.OutputSettings.Clone();
            settings.Encoding = new UTF8Encoding(false);
            settings.CloseOutput = false;
            using (XmlReader reader = XmlReader.Create(input))
            using (XmlWriter writer = XmlWriter.Create(destination.Output, settings))
            {
                m_Transform.Transform(reader, null, writer);
            }
        }
    }

    public class Serializer
    {
        internal Serializer(Stream output)
        {
            Output = output;
        }

        internal Stream Output { get; private set; }
    }
}
