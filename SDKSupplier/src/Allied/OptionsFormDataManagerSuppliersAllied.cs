/*
 * Options data manager for the Allied supplier that keeps the preferences and client it is
 * constructed with.
 */
using Melnotro.DXP;


namespace SDKSupplier.Allied
{
    public class OptionsFormDataManagerSuppliersAllied : OptionsFormDataManager
    {
        private readonly IClient client;
        private readonly AlliedPreferences preferences;

        public OptionsFormDataManagerSuppliersAllied(AlliedPreferences preferences, IClient client)
        {
            this.preferences = preferences;
            this.client = client;
        }
    }
}
