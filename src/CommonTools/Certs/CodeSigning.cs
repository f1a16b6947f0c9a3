/*
 * Adds certificates that are embedded as resources of this assembly to the current user's
 * intermediate CA store and trusted publisher store. Each block opens its store for writing only
 * when its list of resource names is non-empty, and it loads every certificate through
 * GetEmbeddedCert.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;


namespace Brimeto.CommonTools.Certs;

public static class CodeSigning {
    public static void EnsureCodeCertificates() {
        var intermediates = new string[0];
        if (intermediates.Length > 0) {
            var store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);

            // A failure on one intermediate is swallowed so that the remaining ones are still
            // added, unlike in the publisher loop below.
            foreach (var intermediate in intermediates) {
                try {
                    var cert = GetEmbeddedCert(intermediate);
                    store.Add(cert);
                } catch {
                }
            }
            store.Close();
        }

        var publishers = new string[0];
        if (publishers.Length > 0) {
            var store = new X509Store(StoreName.TrustedPublisher, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);

            foreach (var publisher in publishers) {
                var cert = GetEmbeddedCert(publisher);
                store.Add(cert);
            }
            store.Close();
        }
    }

    public static X509Certificate2 GetEmbeddedCert(string certResource) {
        Assembly asm = Assembly.GetExecutingAssembly();

        // The resource name is namespace-qualified, so "x.cer" becomes
        // "Brimeto.CommonTools.Certs.x.cer". An unknown name makes GetManifestResourceStream
        // return null, and CopyTo then throws.
        string certRes = $"Brimeto.CommonTools.Certs.{certResource}";
        byte[] certBytes;
        using (MemoryStream ms = new MemoryStream()) {
            asm.GetManifestResourceStream(certRes).CopyTo(ms);
            certBytes = ms.ToArray();
        }
        return new X509Certificate2(certBytes);
    }
}
