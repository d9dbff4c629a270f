/*
 * Registers Allied as a supplier. It owns one AlliedPreferences instance, loads it at construction
 * and hands it to the search handler and options page it creates.
 */
using DXP = Melnotro.DXP;
using SCH = Melnotro.SCH;
using SDKSupplier.Allied;

namespace SDKSupplier
{
    /// <summary>
    /// AutoDispatch exposes the class to COM clients through a late-bound dispatch interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class AlliedSupplier : SCH.Supplier
    {
        public const string SupplierName = "Allied";
        private readonly DXP.IClient client;
        private readonly AlliedPreferences preferences;


        public AlliedSupplier(string sourceName, DXP.IClient client)
            : base(sourceName)
        {
            this.client = client;
            preferences = new AlliedPreferences(client);
            preferences.Load();
        }


        protected override SCH.SupplierSearchHandler CreateSupplierSearchHandler()
        {
            // The handler gets the shared preferences and the base class's source name.
            return new AlliedSupplierSearchHandler(SourceName(), preferences);
        }

        /// <summary>
        /// The part number is inserted into the query string URL-encoded.
        /// </summary>
        protected override string DoGetSearchUrl(string argPartNumber)
        {
            return string.Format("http://www.alliedelec.com/search/productdetail.aspx?SKU={0}", System.Uri.EscapeDataString(argPartNumber));
        }

        //Use this method to offer an options tab in the preference dialog
        protected override DXP.IOptionsPage GetOptionsPageImpl()
        {
            return new AlliedSupplierOptionsForm(preferences, client);
        }

        protected override void SetState_OptionsImpl(string argValue)
        {
            base.SetState_OptionsImpl(argValue);
            // After the base implementation has run, a non-empty options string is parsed as INI
            // text, while null or empty falls back to Load.
            if (!string.IsNullOrEmpty(argValue))
            {
                preferences.LoadFromString(argValue);
            }
            else
            {
                preferences.Load();
            }
        }


    }
}
