using System;
using System.IO;
using System.Net;
using CredentialManagement;
using ProxyConfiguration;
using Xunit;

namespace Tests
{
    public class ProxyTests : IDisposable
    {
        private static readonly Uri Url = new Uri("http://example.com/page");
        /// <summary>
        /// A new random folder under the temp path for each test instance; xUnit builds one
        /// instance per test.
        /// </summary>
        private readonly string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the values from
        /// before the test changed them.
        /// </summary>
        private readonly string oldHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string oldProxy = Environment.GetEnvironmentVariable("http_proxy");

        public ProxyTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:3999");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldHome);
            Environment.SetEnvironmentVariable("http_proxy", oldProxy);
            if (Directory.Exists(home))
            {
                Directory.Delete(home, true);
            }
        }

        private static void Save(string target, string user)
        {
            // Stores a credential under a target that is either a bare host or host:port, the two
            // forms FindCred looks up.
            new Credential { Target = target, Username = user, Password = "secret" }.Save();
        }

        [Fact]
        public void GetCarriesTheCredentialStoredForTheProxy()
        {
            Save("127.0.0.1:3999", "alice");

            var proxy = SystemProxy.Get(Url);

            // The proxy URI comes back with a trailing slash added to the variable's value.
            Assert.Equal(new Uri("http://127.0.0.1:3999/"), proxy.GetProxy(Url));
            var credential = (NetworkCredential)proxy.Credentials;
            Assert.Equal("alice", credential.UserName);
            Assert.Equal("secret", credential.Password);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void GetKeepsDefaultCredentialsWithoutAStoredUserName(string user)
        {
            // A null user stores nothing at all, while an empty string stores a credential whose
            // user name is empty; both leave the shared default credentials in place.
            if (user != null)
            {
                Save("127.0.0.1:3999", user);
            }

            var proxy = SystemProxy.Get(Url);

            Assert.Equal(new Uri("http://127.0.0.1:3999/"), proxy.GetProxy(Url));
            Assert.Same(CredentialCache.DefaultCredentials, proxy.Credentials);
        }

        [Fact]
        public void GetReturnsTheSystemProxyForADirectConnection()
        {
            // With no proxy variable, GetProxy hands back the target URL itself, and no
            // credentials are attached.
            Environment.SetEnvironmentVariable("http_proxy", null);

            var proxy = SystemProxy.Get(Url);

            Assert.Equal(Url, proxy.GetProxy(Url));
            Assert.Null(proxy.Credentials);
        }

        [Fact]
        public void FindCredPrefersHostAndPortThenFallsBackToHost()
        {
            var proxy = WebRequest.GetSystemWebProxy();
            Assert.Null(CredentialLibrary.FindCred(proxy, Url.AbsoluteUri));
            // A null proxy gives null rather than throwing.
            Assert.Null(CredentialLibrary.FindCred(null, Url.AbsoluteUri));

            Save("127.0.0.1", "byhost");
            Assert.Equal("byhost", CredentialLibrary.FindCred(proxy, Url.AbsoluteUri).Username);

            // Once both targets exist, the host:port one wins over the host-only one saved before
            // it.
            Save("127.0.0.1:3999", "byport");
            Assert.Equal("byport", CredentialLibrary.FindCred(proxy, Url.AbsoluteUri).Username);
        }
    }
}
