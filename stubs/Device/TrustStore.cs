// The phone's trusted certificate authorities: the system's, and those of cacerts/ (the replacement's portal CA, as a phone
// holds the CA of the airport portal's certificate). A server certificate is accepted when its chain ends at one of them.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BrateFen.Device
{
    static class TrustStore
    {
        public static void Install()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(TrustStore).Assembly.Location), "cacerts");
            X509Certificate2[] roots = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.crt").Select(f => X509CertificateLoader.LoadCertificateFromFile(f)).ToArray()
                : new X509Certificate2[0];
#pragma warning disable SYSLIB0014 // the app's HttpWebRequest reads the callback from here
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            {
                if (errors == SslPolicyErrors.None)
                    return true;
                if (errors != SslPolicyErrors.RemoteCertificateChainErrors || certificate == null)
                    return false;
                using (var own = new X509Chain())
                {
                    own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    own.ChainPolicy.CustomTrustStore.AddRange(roots);
                    return own.Build(new X509Certificate2(certificate));
                }
            };
#pragma warning restore SYSLIB0014
        }
    }
}
