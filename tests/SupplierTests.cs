/*
 * Drives the Allied supplier plug-in through its search handler, search URL and options page,
 * against a local HTTP service started on a background thread. The constructor starts the
 * listener, routes every WebRequest through it by setting the default web proxy, and attaches a
 * Listener that flattens each report to "handle report values". Tests then compare those strings
 * and the returned parts. Dispose stops the listener and restores the previous default proxy,
 * which matters because that proxy is process-wide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Melnotro.DXP;
using Melnotro.SCH;
using SDKSupplier;
using SupplierPreferences;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the Allied plug-in as the host does, against the AlliedService stand-in on a free loopback port.
    /// </summary>
    public class SupplierTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; the actual port is read back from LocalEndpoint
        /// after Start.
        /// </summary>
        private readonly TcpListener service = new TcpListener(IPAddress.Loopback, 0);
        private readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;
        private readonly List<string> reports = new List<string>();
        private readonly Supplier supplier = (Supplier)new SupplierEntry().CreateSupplier(new Client());
        private readonly SupplierSearchHandler handler;

        public SupplierTests()
        {
            service.Start();
            // A background thread, so a serving thread still blocked on the listener cannot keep
            // the test process alive.
            new Thread(() => AlliedService.Program.Serve(service)) { IsBackground = true }.Start();
            // Pointing the default proxy at the listener sends the plug-in's requests for the
            // supplier's URLs to the local service instead.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)service.LocalEndpoint).Port);
            handler = supplier.GetSearchHandler();
            // Each report becomes one string; for example, handle 7 with a statistics object and a
            // uint gives "7 SearchStatistics 2/1,ms".
            handler.Listener = (report, handle, values) => reports.Add(handle + " " + report + " " + string.Join(",", values.Select(Describe)));
        }

        public void Dispose()
        {
            service.Stop();
            WebRequest.DefaultWebProxy = oldProxy;
        }

        /// <summary>
        /// Maps report values to stable text: a part to its supplier part number, statistics to
        /// RecordCount/SearchResultCount, and any uint to the fixed word ms so its value never
        /// matters. Anything else uses ToString.
        /// </summary>
        private static string Describe(object value)
        {
            var part = value as ISupplierSourceRelationship;
            var statistics = value as SupplierSearchStatistics;
            return part != null ? part.SupplierPartNumber
                : statistics != null ? statistics.RecordCount + "/" + statistics.SearchResultCount
                : value is uint ? "ms" : value.ToString();
        }

        private static TextEdit Box(IOptionsPage page, string name)
        {
            // Searches nested controls too; Single fails the test if the name matches no box or
            // several.
            return (TextEdit)((Form)page).Controls.Find(name, true).Single();
        }

        [Fact]
        public void KeywordSearchReportsStatisticsThenTheRequestedPartsThenTheEnd()
        {
            // The last argument, 7, is the handle echoed at the start of every report.
            var results = handler.SearchByKeyword("texas", 5, 1, null, null, null, 7);

            // Statistics come first, with 2 records counted but 1 result returned, then the one
            // part, then the end marker with no values.
            Assert.Equal(new[] { "7 SearchStatistics 2/1,ms", "7 SearchResult 70078555", "7 EndSearchByKeyWord " }, reports);
            Assert.Equal("70078555", results.Single().SupplierPartNumber);
            Assert.Equal(2, results.SearchStatistics.RecordCount);
        }

        [Fact]
        public void KeywordSearchMapsAProductToAPartRecord()
        {
            var part = handler.SearchByKeyword("LM358N", 10, 0, null, null, null, 1).Single();

            Assert.Equal(new[] { "Allied", "70012001", "Texas Instruments", "LM358N", "Op Amp, Dual, 1 MHz, 3-32 V, DIP-8", "RoHS Compliant", "USD" },
                new[] { part.SupplierName, part.SupplierPartNumber, part.ManufacturerName, part.ManufacturerPartNumber, part.Description, part.RoHS, part.Currency });
            Assert.Equal("http://www.alliedelec.com/images/products/Small/70012001.jpg", part.ProductPhotoURL);
            Assert.Equal(new[] { "http://datasheets.example.com/lm358n.pdf", "http://www.alliedelec.com/search/productdetail.aspx?SKU=70012001" },
                part.SupportingDocuments);
            // Price breaks keep their order, and the 1000 break's value carries a thousands
            // separator.
            Assert.Equal(new[] { "1=0.45", "100=0.31", "1000=1,234.50" }, part.Pricing.Select(p => p.Key + "=" + p.Value));
            // Stock by location, in the order the service listed it.
            Assert.Equal(new[] { "Fort Worth=120", "Dallas=155" }, part.Availability.Select(a => a.Key + "=" + a.Value));
        }

        [Theory]
        [InlineData("CRCW0603")]
        [InlineData("C0805C104")]
        public void RoHSIsNoWithoutACompliantMark(string term)
        {
            Assert.Equal("No", handler.SearchByKeyword(term, 10, 0, null, null, null, 1).Single().RoHS);
        }

        [Fact]
        public void SearchesWithoutAMatchReportNoResultOrPartNotFound()
        {
            // A keyword search with no match returns null and reports NoSearchResult with no
            // values. A part-number search instead reports SearchPartNotFound with the supplier
            // name and the number.
            Assert.Null(handler.SearchByKeyword("zzz", 10, 0, null, null, null, 1));
            Assert.Null(handler.SearchBySupplierPartNumber("zzz", null, 2));
            Assert.Null(handler.SearchByKeyword("NE555P#PBF", 10, 0, null, null, null, 3));

            Assert.Equal(new[] { "1 NoSearchResult ", "2 SearchPartNotFound Allied,zzz", "3 NoSearchResult " }, reports);
        }

        [Fact]
        public void SearchesReportAnErrorWhenTheServiceCannotBeReached()
        {
            // Stopping the listener makes the proxy unreachable, so every request fails.
            service.Stop();

            Assert.Null(handler.SearchByKeyword("LM358", 10, 0, null, null, null, 1));
            Assert.Null(handler.SearchBySupplierPartNumber("LM358", null, 2));

            // Only the first 13 characters, the handle plus SearchError, are compared, since the
            // values after them are not fixed.
            Assert.Equal(new[] { "1 SearchError", "2 SearchError" }, reports.Select(r => r.Substring(0, 13)));
        }

        [Fact]
        public void SupplierPartNumberSearchGivesTheFirstProduct()
        {
            Assert.Equal("70012001", handler.SearchBySupplierPartNumber("LM358", null, 3).SupplierPartNumber);

            // A part-number search ends with SearchCompleted True instead of the keyword end
            // marker.
            Assert.Equal(new[] { "3 SearchResult 70012001", "3 SearchCompleted True" }, reports);
        }

        [Fact]
        public void ManufacturerPartNumberSearchIsAKeywordSearch()
        {
            Assert.Equal(2, handler.SearchByManufacturerPartNumber("LM358", 4).Count);

            // The same reports as a keyword search, here with both records returned.
            Assert.Equal(new[] { "4 SearchStatistics 2/2,ms", "4 SearchResult 70012001", "4 SearchResult 70012002", "4 EndSearchByKeyWord " }, reports);
        }

        [Fact]
        public void SearchUrlIsTheProductPage()
        {
            Assert.Equal("http://www.alliedelec.com/search/productdetail.aspx?SKU=70012001", supplier.GetSearchUrl("70012001"));
            // The part number is escaped into the query string, where # becomes %23 and & becomes
            // %26, so neither can end the value.
            Assert.Equal("http://www.alliedelec.com/search/productdetail.aspx?SKU=NE555P%23PBF%26x", supplier.GetSearchUrl("NE555P#PBF&x"));
        }

        [Fact]
        public void OptionsStateLoadsThePreferencesAndAnEmptyOneKeepsThem()
        {
            supplier.SetState_Options("[Allied]\nUserName=ann\nPassword=pw\n");
            // An empty state string leaves the values loaded by the previous call in place.
            supplier.SetState_Options(string.Empty);

            var page = supplier.GetOptionsPage();
            Assert.Equal("ann", Box(page, "textBoxUserName").Text);
            Assert.Equal("pw", Box(page, "textBoxPassword").Text);
        }

        [Fact]
        public void OptionsPageHeaderDrawsItsCaption()
        {
            var form = (SupplierOptionsForm)supplier.GetOptionsPage();
            var label = form.Controls.Find("lblText", true).Single();
            Assert.Equal("Allied Options", form.Caption);
            using (var bitmap = new Bitmap(label.Width, label.Height))
            {
                label.DrawToBitmap(bitmap, new Rectangle(Point.Empty, label.Size));
                // Scans every pixel of the label for at least one darker than half brightness,
                // showing the caption was drawn.
                Assert.Contains(Enumerable.Range(0, label.Width * label.Height), i => bitmap.GetPixel(i % label.Width, i / label.Width).GetBrightness() < 0.5);
            }
        }

        [Fact]
        public void OptionsPageEditsThePreferences()
        {
            supplier.SetState_Options("[Allied]\nUserName=ann\nPassword=pw\n");
            var page = supplier.GetOptionsPage();
            // Freshly loaded values do not count as modified.
            Assert.False(page.GetModified());

            page.MakeReadOnly(true);
            Assert.True(Box(page, "textBoxUserName").ReadOnly && Box(page, "textBoxPassword").ReadOnly);
            page.MakeReadOnly(false);
            Assert.False(Box(page, "textBoxUserName").ReadOnly || Box(page, "textBoxPassword").ReadOnly);

            Box(page, "textBoxPassword").Text = "PW";
            Assert.True(page.GetModified());
            // SetDefaultState empties both boxes.
            page.SetDefaultState();
            Assert.Equal(string.Empty, Box(page, "textBoxUserName").Text + Box(page, "textBoxPassword").Text);
            Box(page, "textBoxUserName").Text = "bob";
            // GetStateControls takes the box values into the supplier's state. The page is then no
            // longer modified, and a page fetched afterwards shows the new user name.
            page.GetStateControls();
            Assert.False(page.GetModified());
            Assert.Equal("bob", Box(supplier.GetOptionsPage(), "textBoxUserName").Text);
        }
    }
}
