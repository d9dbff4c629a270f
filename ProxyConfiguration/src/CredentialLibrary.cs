/*
 * Looks up a stored native credential for whichever proxy the given settings choose for a URL. It
 * tries progressively looser target names: the authority first, then the DNS-safe host, then the
 * bare host.
 */
using System;
using System.Net;
using NativeCredential = CredentialManagement.Credential;

namespace ProxyConfiguration
{
    public class CredentialLibrary
    {
        public static NativeCredential FindCred(IWebProxy proxy, string targetUrl)
        {
            if (proxy != null)
            {
                Uri proxyUri = proxy.GetProxy(new Uri(targetUrl));
                if (proxyUri != null)
                {
                    // Authority keeps a non-default port, e.g. proxy.local:8080, so a credential
                    // saved with the port wins over one saved under just proxy.local.
                    var cred = new NativeCredential() { Target = proxyUri.Authority };
                    if (cred.Exists() && cred.Load())
                    {
                        return cred;
                    }
                    cred = new NativeCredential() { Target = proxyUri.DnsSafeHost };
                    if (cred.Exists() && cred.Load())
                    {
                        return cred;
                    }
                    cred = new NativeCredential() { Target = proxyUri.Host };
                    if (cred.Exists() && cred.Load())
                    {
                        return cred;
                    }
                }
            }
            return null;
        }
    }
}
