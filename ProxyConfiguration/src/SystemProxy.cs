/*
 * Builds the proxy to use for a URL from the system settings, attaching credentials from the
 * native store when a proxy is actually used.
 */
using System;
using System.Net;
using CredentialManagement;
using NativeCredential = CredentialManagement.Credential;

namespace ProxyConfiguration
{
    public static class SystemProxy
    {
        // returns IWebProxy
        public static IWebProxy Get(Uri url)
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            Uri uri;
            if (Uri.TryCreate(proxy.GetProxy(url).AbsoluteUri, UriKind.RelativeOrAbsolute, out uri))
            {
                // GetProxy returns the request URL itself when the system bypasses the proxy for
                // it, so equality means no proxy applies and the system proxy is returned
                // unchanged.
                if (url == uri)
                {
                    return proxy;
                }
                else
                {
                    WebProxy p = new WebProxy(uri);
                    // Default credentials stay unless a stored credential with a non-empty
                    // username is found.
                    p.Credentials = CredentialCache.DefaultCredentials;

                    NativeCredential cred = CredentialLibrary.FindCred(proxy, url.AbsoluteUri);
                    if (cred != null)
                    {
                        if (!string.IsNullOrEmpty(cred.Username))
                        {
                            p.Credentials = new NetworkCredential(cred.Username, cred.Password);
                        }
                    }
                    return p;
                }
            }
            else
            {
                return proxy;
            }
        }
    }
}
