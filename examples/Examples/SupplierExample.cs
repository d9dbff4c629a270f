using System;
using System.Linq;
using System.Windows.Forms;
using Melnotro.DXP;
using Melnotro.SCH;
using SDKSupplier;
using SDKSupplier.Allied;

namespace Examples
{
    /// <summary>
    /// Does what the host does with the Allied plug-in: creates the supplier for a client, hands it
    /// an options state, asks for the product page URL of TERM and runs the keyword, manufacturer
    /// part number and supplier part number searches for it, printing every report.
    /// </summary>
    public static class SupplierExample
    {
        private const string OptionsState = "[Allied]\nUserName=demo\nPassword=secret\n";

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
    /// Opens the Allied options page in a window, with preferences loaded from an options state;
    /// when it closes, prints whether it was modified and the user name the preferences then hold.
    /// </summary>
    public static class SupplierOptionsExample
    {
        public static int Run(string[] args)
        {
            var client = new Client();
            var preferences = new AlliedPreferences(client);
            preferences.LoadFromString("[Allied]\nUserName=demo\nPassword=secret\n");
            var page = new AlliedSupplierOptionsForm(preferences, client);
            var modified = false;
            page.FormClosing += (sender, e) =>
            {
                modified = page.GetModified();
                page.GetStateControls();
            };
            Application.Run(page);
            Console.WriteLine("modified: " + modified);
            Console.WriteLine("user name: " + preferences.UserName);
            return 0;
        }
    }
}
