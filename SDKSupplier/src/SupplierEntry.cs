/*
 * Factory that creates an Allied supplier named "Allied" for the given client.
 */
using System.Runtime.InteropServices;

using DXP = Melnotro.DXP;

using SDKSupplier.Allied;


namespace SDKSupplier
{
    /// <summary>
    /// COM clients reach this class only through ISupplierEntry.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class SupplierEntry : ISupplierEntry
    {
        public object CreateSupplier(DXP.IClient client)
        {
            return new AlliedSupplier("Allied", client);
        }
    }
}
