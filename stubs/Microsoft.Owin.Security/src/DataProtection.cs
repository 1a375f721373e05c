// Stand-in for the data protection part of Microsoft.Owin.Security, which NuGet does not serve here.
// Only what Microsoft.AspNet.SignalR.Core calls: it asks the app for a provider and otherwise makes a
// DpapiDataProtectionProvider, whose protectors encrypt SignalR's connection tokens.
using System.Security.Cryptography;
using System.Text;
using Owin;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);

        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public static class AppBuilderExtensions
    {
        private const string ProviderKey = "security.DataProtectionProvider";

        // The provider the app was given, or null when it has none.
        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
        {
            object provider;
            app.Properties.TryGetValue(ProviderKey, out provider);
            return provider as IDataProtectionProvider;
        }
    }

    public class DpapiDataProtectionProvider : IDataProtectionProvider
    {
        private readonly string appName;

        public DpapiDataProtectionProvider(string appName)
        {
            this.appName = appName ?? "";
        }

        public IDataProtector Create(params string[] purposes)
        {
            return new DpapiDataProtector(appName + "\0" + string.Join("\0", purposes));
        }

        private class DpapiDataProtector : IDataProtector
        {
            private readonly byte[] entropy;

            public DpapiDataProtector(string purpose)
            {
                entropy = Encoding.UTF8.GetBytes(purpose);
            }

            public byte[] Protect(byte[] userData)
            {
                return ProtectedData.Protect(userData, entropy, DataProtectionScope.CurrentUser);
            }

            public byte[] Unprotect(byte[] protectedData)
            {
                return ProtectedData.Unprotect(protectedData, entropy, DataProtectionScope.CurrentUser);
            }
        }
    }
}
