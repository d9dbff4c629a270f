using System;
using System.Linq;
using System.Windows.Forms;
using Melnotro.DXP;
using Melnotro.SCH;
using SDKSupplier;

namespace Examples
{
    /// <summary>
    /// Does what the host does with the Allied plug-in: creates the supplier for a client, hands it
    /// an options state, asks for the product page URL of TERM and runs the keyword, manufacturer
    /// part number and supplier part number searches for it, printing every report.
    /// </summary>
    public static class SupplierExample
    {
        internal const string OptionsState = "[Allied]\nUserName=demo\nPassword=secret\n";

        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe supplier TERM");
                return 2;
            }
            var term = args[1];
            var supplier = (Supplier)new SupplierEntry().CreateSupplier(new Client());
            supplier.SetState_Options(OptionsState);
            Console.WriteLine("product page: " + supplier.GetSearchUrl(term));
            var handler = supplier.GetSearchHandler();
            handler.Listener = Print;
            Console.WriteLine("keyword search, handle 1");
            handler.SearchByKeyword(term, 10, 0, null, null, null, 1);
            Console.WriteLine("manufacturer part number search, handle 2");
            handler.SearchByManufacturerPartNumber(term, 2);
            Console.WriteLine("supplier part number search, handle 3");
            handler.SearchBySupplierPartNumber(term, null, 3);
            return 0;
        }

        private static void Print(string report, uint handle, object[] values)
        {
            var part = values.FirstOrDefault() as ISupplierSourceRelationship;
            var statistics = values.FirstOrDefault() as SupplierSearchStatistics;
            if (part != null)
            {
                Console.WriteLine($"  [{handle}] {report}: {part.SupplierName} {part.SupplierPartNumber} | {part.ManufacturerName} {part.ManufacturerPartNumber} | {part.Description}");
                Console.WriteLine($"      RoHS: {part.RoHS}, photo: {part.ProductPhotoURL}");
                Console.WriteLine("      documents: " + string.Join(", ", part.SupportingDocuments));
                Console.WriteLine($"      prices ({part.Currency}): " + string.Join(", ", part.Pricing.Select(p => p.Key + " = " + p.Value)));
                Console.WriteLine("      availability: " + string.Join(", ", part.Availability.Select(a => a.Key + " = " + a.Value)));
            }
            else if (statistics != null)
            {
                Console.WriteLine($"  [{handle}] {report}: {statistics.SupplierName}, records {statistics.RecordCount}, results {statistics.SearchResultCount}");
            }
            else
            {
                Console.WriteLine($"  [{handle}] {report}" + (values.Length > 0 ? ": " + string.Join(", ", values) : string.Empty));
            }
        }
    }

    /// <summary>
    /// Does what the host does with the plug-in's options page: creates the supplier, hands it the
    /// options state and shows the page it gives; when it closes, prints whether it was modified,
    /// takes its state, and prints the user name that a page taken anew from the supplier shows.
    /// </summary>
    public static class SupplierOptionsExample
    {
        public static int Run(string[] args)
        {
            var supplier = (Supplier)new SupplierEntry().CreateSupplier(new Client());
            supplier.SetState_Options(SupplierExample.OptionsState);
            var page = supplier.GetOptionsPage();
            var form = (Form)page;
            var modified = false;
            form.FormClosing += (sender, e) =>
            {
                modified = page.GetModified();
                page.GetStateControls();
            };
            Application.Run(form);
            Console.WriteLine("modified: " + modified);
            using (var again = (Form)supplier.GetOptionsPage())
            {
                Console.WriteLine("user name: " + again.Controls.Find("textBoxUserName", true)[0].Text);
            }
            return 0;
        }
    }
}
