// Stand-in for the KamuSM signing library (outside code): only the members SignerController calls.
// It makes real CMS (PKCS#7) SignedData with a signing-time attribute. A PKCS#12 file, card.p12,
// stands in for the smart card (a device) and the PIN is its password, so a wrong PIN fails as a
// card would; card.cer is the card's certificate, readable without the PIN. No time-stamp or
// revocation server can be had here, so no signature carries a time-stamp or revocation data:
// the XLong, P4 and stamp forms are signed as the plain form is.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace KamuSM
{
    public static class SignerConstants
    {
        public static string currentCertInfo;
        public static string currentCertInfoFull;
    }

    internal static class Card
    {
        private static readonly string Folder = Path.GetDirectoryName(typeof(Card).Assembly.Location);

        public static X509Certificate2 Open(string pin)
        {
            try
            {
                return new X509Certificate2(Path.Combine(Folder, "card.p12"), pin, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException)
            {
                throw new CryptographicException("Wrong PIN: the card refused it");
            }
        }

        public static X509Certificate2 Certificate()
        {
            return new X509Certificate2(Path.Combine(Folder, "card.cer"));
        }

        /// <summary>The document's bytes, from its URL (or a local path).</summary>
        public static byte[] Read(string documentPath)
        {
            using (WebClient client = new WebClient())
                return client.DownloadData(documentPath);
        }

        /// <summary>Attached CMS SignedData over the content, with a SHA-256 digest and signing time.</summary>
        public static byte[] Sign(byte[] content, string pin, DateTime signingTime)
        {
            CmsSigner signer = new CmsSigner(Open(pin));
            signer.DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1");
            signer.SignedAttributes.Add(new Pkcs9SigningTime(signingTime));
            SignedCms cms = new SignedCms(new ContentInfo(content), false);
            cms.ComputeSignature(signer);
            return cms.Encode();
        }

        public static byte[] SignDocument(string documentPath, string pin)
        {
            return Sign(Read(documentPath), pin, DateTime.UtcNow);
        }
    }

    public static class ESXLongSign
    {
        public static string[] timeStampElements;

        public static byte[] SignDocument(string documentPath, string pin)
        {
            return Card.SignDocument(documentPath, pin);
        }

        public static byte[] SignDocumentP4(string documentPath, string pin)
        {
            return Card.SignDocument(documentPath, pin);
        }

        public static byte[] SignStamp(string timeStampElements, string documentPath, string pin)
        {
            return Card.SignDocument(documentPath, pin);
        }

        /// <summary>Keeps the time-stamp elements and reads the card's certificate.</summary>
        public static void InitializeCert(string[] elements)
        {
            timeStampElements = elements;
            X509Certificate2 cert = Card.Certificate();
            SignerConstants.currentCertInfo = cert.GetNameInfo(X509NameType.SimpleName, false);
            SignerConstants.currentCertInfoFull = "Subject: " + cert.Subject + "\nIssuer: " + cert.Issuer +
                "\nSerial: " + cert.SerialNumber + "\nValid: " + cert.NotBefore.ToString("u") + " - " + cert.NotAfter.ToString("u");
        }

        /// <summary>A report of the signed document: one line a fact, details indented by a tab.</summary>
        public static string ValidateSignature(byte[] signedDocument)
        {
            SignedCms cms = new SignedCms();
            StringBuilder report = new StringBuilder();
            try
            {
                cms.Decode(signedDocument);
                cms.CheckSignature(true);
            }
            catch (CryptographicException e)
            {
                return report.Append("Signature is NOT valid\n\t").Append(e.Message).Append("\n").ToString();
            }
            report.Append("Signature is valid\n");
            foreach (SignerInfo info in cms.SignerInfos)
            {
                report.Append("Signer:\n\t").Append(info.Certificate.Subject).Append("\n");
                foreach (CryptographicAttributeObject attribute in info.SignedAttributes)
                    foreach (AsnEncodedData value in attribute.Values)
                        if (value is Pkcs9SigningTime)
                            report.Append("Signing time:\n\t").Append(((Pkcs9SigningTime)value).SigningTime.ToString("u")).Append("\n");
            }
            return report.ToString();
        }
    }

    public static class BESSign
    {
        public static byte[] SignDocumentForKEP(string documentPath, string pin)
        {
            return Card.SignDocument(documentPath, pin);
        }

        public static byte[] SignDocument(string documentPath, string pin)
        {
            return Card.SignDocument(documentPath, pin);
        }

        /// <summary>
        /// Signs a document; sigSecond says whether the signing time keeps its seconds (false:
        /// the time is cut to the minute).
        /// </summary>
        public static byte[] testSigningTimeAttrSign(string documentPath, string pin, bool sigSecond)
        {
            DateTime now = DateTime.UtcNow;
            DateTime signingTime = sigSecond ? now : new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc);
            return Card.Sign(Card.Read(documentPath), pin, signingTime);
        }
    }
}
