/*
 * Checks how the invoice viewer classifies and renders the inline UBL and CII samples, and also
 * its folder navigation and embedded resources. EarlyFileEvaluator examines a file or stream and
 * produces an intermediate stream. Html passes that stream to SecondTransForm2Html, so the tests
 * assert on the finished page text. The assembly attribute turns off parallel runs for every test
 * class in this assembly, which the config and SQL tests depend on because they share the main
 * singleton, the registry and port 1433. Each test writes into its own temporary folder, which
 * Dispose deletes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ultramarinview;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UNI.Tests
{
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// Minimal UBL invoice with one line item; the UBL test looks for its values in the HTML.
        /// </summary>
        private const string Ubl =
            "<Invoice xmlns='urn:oasis:names:specification:ubl:schema:xsd:Invoice-2' xmlns:cac='urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2' xmlns:cbc='urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2'>" +
            "<cbc:ID>UBL-4711</cbc:ID><cbc:IssueDate>2024-03-05</cbc:IssueDate><cbc:DocumentCurrencyCode>EUR</cbc:DocumentCurrencyCode><cbc:BuyerReference>04011000-1234512345-06</cbc:BuyerReference>" +
            "<cac:AccountingSupplierParty><cac:Party><cac:PostalAddress><cbc:StreetName>Hafenstr. 3</cbc:StreetName><cbc:CityName>Kiel</cbc:CityName><cbc:PostalZone>24103</cbc:PostalZone><cac:Country><cbc:IdentificationCode>DE</cbc:IdentificationCode></cac:Country></cac:PostalAddress><cac:PartyLegalEntity><cbc:RegistrationName>Blau Handel GmbH</cbc:RegistrationName></cac:PartyLegalEntity></cac:Party></cac:AccountingSupplierParty>" +
            "<cac:AccountingCustomerParty><cac:Party><cac:PartyName><cbc:Name>Stadtverwaltung Nord</cbc:Name></cac:PartyName></cac:Party></cac:AccountingCustomerParty>" +
            "<cac:TaxTotal><cbc:TaxAmount currencyID='EUR'>19.00</cbc:TaxAmount></cac:TaxTotal>" +
            "<cac:LegalMonetaryTotal><cbc:TaxExclusiveAmount currencyID='EUR'>100.00</cbc:TaxExclusiveAmount><cbc:PayableAmount currencyID='EUR'>119.00</cbc:PayableAmount></cac:LegalMonetaryTotal>" +
            "<cac:InvoiceLine><cbc:ID>1</cbc:ID><cbc:InvoicedQuantity unitCode='HUR'>4</cbc:InvoicedQuantity><cbc:LineExtensionAmount currencyID='EUR'>100.00</cbc:LineExtensionAmount><cac:Item><cbc:Name>Wartung Heizung</cbc:Name></cac:Item><cac:Price><cbc:PriceAmount currencyID='EUR'>25.00</cbc:PriceAmount></cac:Price></cac:InvoiceLine></Invoice>";

        /// <summary>
        /// Minimal CII invoice with one line item; the CII test looks for its values in the HTML.
        /// </summary>
        private const string Cii =
            "<rsm:CrossIndustryInvoice xmlns:rsm='urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100' xmlns:ram='urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100' xmlns:udt='urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100'>" +
            "<rsm:ExchangedDocument><ram:ID>CII-0815</ram:ID><ram:IssueDateTime><udt:DateTimeString format='102'>20231224</udt:DateTimeString></ram:IssueDateTime></rsm:ExchangedDocument>" +
            "<rsm:SupplyChainTradeTransaction><ram:IncludedSupplyChainTradeLineItem><ram:SpecifiedTradeProduct><ram:Name>Dachrinne</ram:Name></ram:SpecifiedTradeProduct>" +
            "<ram:SpecifiedLineTradeAgreement><ram:NetProductTradePrice><ram:ChargeAmount>12.50</ram:ChargeAmount></ram:NetProductTradePrice></ram:SpecifiedLineTradeAgreement>" +
            "<ram:SpecifiedLineTradeDelivery><ram:BilledQuantity unitCode='MTR'>8</ram:BilledQuantity></ram:SpecifiedLineTradeDelivery>" +
            "<ram:SpecifiedLineTradeSettlement><ram:SpecifiedTradeSettlementLineMonetarySummation><ram:LineTotalAmount>100.00</ram:LineTotalAmount></ram:SpecifiedTradeSettlementLineMonetarySummation></ram:SpecifiedLineTradeSettlement></ram:IncludedSupplyChainTradeLineItem>" +
            "<ram:ApplicableHeaderTradeAgreement><ram:SellerTradeParty><ram:Name>Klempnerei Grün</ram:Name></ram:SellerTradeParty><ram:BuyerTradeParty><ram:Name>Gemeinde Süd</ram:Name></ram:BuyerTradeParty></ram:ApplicableHeaderTradeAgreement>" +
            "<ram:ApplicableHeaderTradeSettlement><ram:InvoiceCurrencyCode>EUR</ram:InvoiceCurrencyCode><ram:SpecifiedTradeSettlementHeaderMonetarySummation><ram:TaxBasisTotalAmount>100.00</ram:TaxBasisTotalAmount><ram:TaxTotalAmount currencyID='EUR'>19.00</ram:TaxTotalAmount><ram:DuePayableAmount>119.00</ram:DuePayableAmount></ram:SpecifiedTradeSettlementHeaderMonetarySummation></ram:ApplicableHeaderTradeSettlement>" +
            "</rsm:SupplyChainTradeTransaction></rsm:CrossIndustryInvoice>";

        private readonly string dir = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));

        public ViewerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The evaluator's intermediate stream feeds the second transform, whose optimized HTML
        /// comes back as a string.
        /// </summary>
        private static string Html(EarlyFileEvaluator eval)
        {
            return new SecondTransForm2Html(eval.getIntermediateXSLTMemStream()).getOptimizedHtmlAsString();
        }

        [Fact]
        public void UblInvoiceBecomesHtmlWithStylesInlined()
        {
            var eval = new EarlyFileEvaluator(Write("a.xml", Ubl));
            // The viewer holds the file no longer, so it can be written again.
            Write("a.xml", Cii);
            // A UBL file counts both as UBL and as an XRechnung candidate.
            Assert.True(eval.isFileSupposedUBLinvoice());
            Assert.True(eval.isFileSupposedxRechnung());
            string html = Html(eval);
            // Besides the invoice data, the page must carry the td.zahl style, the IE=edge text
            // and the issue date written day.month.year.
            foreach (string expected in new[] { "UBL-4711", "05.03.2024", "Blau Handel GmbH", "24103 Kiel", "Stadtverwaltung Nord", "Wartung Heizung", "HUR", "25.00", "119.00 EUR", "td.zahl", "IE=edge" })
                Assert.Contains(expected, html);
            // This marker must be replaced before the page is returned.
            Assert.DoesNotContain("latesubstitution", html);
        }

        [Fact]
        public void CiiInvoiceBecomesHtml()
        {
            var eval = new EarlyFileEvaluator(Write("b.xml", Cii));
            // A CII file is not mistaken for UBL.
            Assert.True(eval.isFileSupposedCIIinvoice());
            Assert.False(eval.isFileSupposedUBLinvoice());
            string html = Html(eval);
            // The compact date string from the source comes out as day.month.year with dots.
            foreach (string expected in new[] { "CII-0815", "24.12.2023", "Klempnerei Grün", "Gemeinde Süd", "Dachrinne", "MTR", "12.50", "119.00 EUR" })
                Assert.Contains(expected, html);
        }

        [Fact]
        public void WarmUpSampleIsTransformed()
        {
            // Uses a sample invoice embedded in the viewer assembly through the stream
            // constructor, without any file.
            var sample = typeof(FileManager).Assembly.GetManifestResourceStream("ultramarinview.Resources.internal_kosit_01_03a_INVOICE_uncefact.xml");
            var eval = new EarlyFileEvaluator(sample);
            Assert.True(eval.isFileSupposedxRechnung());
            // A valid sample reports no exception.
            Assert.Null(eval.getReportedXRechnungException());
        }

        [Fact]
        public void FileThatIsNotXmlIsNotWellFormed()
        {
            var eval = new EarlyFileEvaluator(Write("c.xml", "Rechnung Nr. 1"));
            Assert.False(eval.isFileWellFormedXml());
            // The parse failure is kept and can be read afterwards.
            Assert.NotNull(eval.getReportedWellFormedException());
            Assert.False(eval.isFileSupposedxRechnung());
        }

        [Fact]
        public void XmlThatIsNeitherUblNorCiiIsNoInvoice()
        {
            var eval = new EarlyFileEvaluator(Write("d.xml", "<Bestellung><Nummer>1</Nummer></Bestellung>"));
            Assert.True(eval.isFileWellFormedXml());
            // Well-formed XML that is neither UBL nor CII yields no intermediate stream, so
            // nothing can be rendered.
            Assert.False(eval.isFileSupposedUBLinvoice() || eval.isFileSupposedCIIinvoice());
            Assert.False(eval.isFileSupposedxRechnung());
            Assert.Null(eval.getIntermediateXSLTMemStream());
        }

        /// <summary>
        /// Subclass that calls the protected ProcessCmdKey so a key can be fed in without a
        /// keyboard. Status reads the first item of the status strip, where the shown file path
        /// appears.
        /// </summary>
        private class KeyedMainForm : MainForm
        {
            public void Press(Keys key)
            {
                Message msg = new Message();
                ProcessCmdKey(ref msg, key);
            }

            public string Status
            {
                get { return ((StatusStrip)Controls.Find("statusStrip1", true)[0]).Items[0].Text; }
            }
        }

        [Fact]
        public void NextAndPreviousWrapAroundTheFolder()
        {
            // Three files, one of them not XML, so navigation must also step onto a file the
            // viewer cannot parse.
            Write("1.xml", Ubl); Write("2.xml", Cii); Write("3.xml", "kein xml");
            // The folder's own listing order, as the file manager reads it.
            string[] files = Directory.GetFiles(dir);
            using (var form = new KeyedMainForm())
            {
                // The manager receives the form in its constructor and the form receives the
                // manager through setFileManager; both links are needed.
                var manager = new FileManager(form);
                form.setFileManager(manager);
                manager.displayFile(files[2]);
                Assert.Equal(files[2], form.Status);
                // Trace: from files[2], Right wraps to files[0] and previous wraps back to
                // files[2]. Left then goes to files[1] and next to files[2], so Right means next
                // and Left means previous.
                form.Press(Keys.Right);
                Assert.Equal(files[0], form.Status);
                manager.openPreviousFileInWorkingDirectory();
                Assert.Equal(files[2], form.Status);
                form.Press(Keys.Left);
                Assert.Equal(files[1], form.Status);
                manager.openNextFileInWorkingDirectory();
                Assert.Equal(files[2], form.Status);
                // Returning to the start page resets the status text.
                manager.displayStartseite();
                Assert.Equal("Keine Datei geladen", form.Status);
            }
        }

        [Fact]
        public void StaticPagesAndImagesAreInTheResources()
        {
            // Checks that each embedded page and image exists, using only the shown text and the
            // version constant.
            Assert.Contains("410", ultramarinview.Properties.Resources.Ultramarinviewer_Handbuch);
            Assert.Contains(FileManager.ULTRAMARIN_VERSION, ultramarinview.Properties.Resources.ultramarinviewerlicense);
            Assert.NotNull(ultramarinview.Properties.Resources.Home_32x);
            Assert.NotNull(ultramarinview.Properties.Resources.ultramarin);
        }
    }
}
