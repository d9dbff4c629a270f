using System;
using System.Net;
using ProxyConfiguration;

namespace Examples
{
    /// <summary>
    /// Prints the proxy that SystemProxy.Get gives for a URL and the user name of the credential
    /// it carries. With a user name and password after the URL, they are first saved for the
    /// proxy's host:port.
    /// </summary>
    public static class ProxyExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe proxy URL [USER PASSWORD]");
                return 2;
            }
            var url = new Uri(args[1]);
            if (args.Length >= 4)
            {
                var target = WebRequest.GetSystemWebProxy().GetProxy(url).Authority;
                new CredentialManagement.Credential { Target = target, Username = args[2], Password = args[3] }.Save();
            }
            var proxy = SystemProxy.Get(url);
            var address = proxy.GetProxy(url);
            if (address == url)
            {
                Console.WriteLine("direct connection to " + url);
                return 0;
            }
            Console.WriteLine("proxy: " + address);
            var credential = proxy.Credentials as NetworkCredential;
            Console.WriteLine(credential != null && !string.IsNullOrEmpty(credential.UserName)
                ? "user: " + credential.UserName
                : "user: (default credentials)");
            return 0;
        }
    }
}
