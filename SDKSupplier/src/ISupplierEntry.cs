/*
 * Factory contract that creates a supplier object for a given client.
 */
using DXP = Melnotro.DXP;

namespace SDKSupplier
{
    public interface ISupplierEntry
    {
        object CreateSupplier(DXP.IClient client);
    }
}
