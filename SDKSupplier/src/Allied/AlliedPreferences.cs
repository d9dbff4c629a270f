/*
 * Holds an Allied user name and password and fills them from INI-formatted text that the supplier
 * passes in as its options string. One lock, shared by every instance, serializes that parsing.
 */
using System;

using DXP = Melnotro.DXP;

using SupplierPreferences;

namespace SDKSupplier.Allied
{
    public class AlliedPreferences : SupplierPreferences.SupplierPreferences
    {
        /// <summary>
        /// Static, so LoadFromString calls on different instances also wait for each other.
        /// </summary>
        private static readonly object LockObj = new object();

        public const string UserNameKey = "UserName";
        public const string PasswordKey = "Password";

        private readonly DXP.IClient client;
        private String userName = String.Empty;
        private String password = String.Empty;
        
        public AlliedPreferences(DXP.IClient client)
            : base(client, null, null)
        {
            this.client = client;
        }

        public string UserName
        {
            // Reading never yields null: a null assigned through the setter comes back as an empty
            // string.
            get { return userName ?? string.Empty; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password ?? string.Empty; }
            set { password = value; }
        }

        public override string GetSupplierName()
        {
            return "Allied";
        }

        public override void Load(string path = null)
        {
            
        }

        public override void LoadFromString(string data)
        {
            lock (LockObj)
            {
                // Both keys are read under the supplier name with an empty default, so a key
                // missing from the text clears any earlier value.
                UserName = GetPropertyFromIni(data, GetSupplierName(), UserNameKey, string.Empty);
                Password = GetPropertyFromIni(data, GetSupplierName(), PasswordKey, string.Empty);
            }
        }

        public override void Save()
        {
            
        }
    }
}
