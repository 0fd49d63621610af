// Shows the two library parts: a KPS data-contract enum written as XML, and a few X.509 values
// encoded to DER, printed as hex, decoded back and printed as text.
using System;
using System.IO;
using System.Runtime.Serialization;
using Com.Objsys.Asn1.Runtime;
using Kps.BilesikKutukServis;
using tr.gov.galrebex.renvevik.esya.asn.x509;

/// <summary>
/// Main first writes one enum member as XML into a MemoryStream and prints it as UTF-8. Each X.509
/// value then goes through RoundTrip, which encodes it, prints the DER as hex, decodes those bytes
/// into a fresh empty object of the same type and prints that object, so the printout shows what
/// was read back rather than the input.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        MemoryStream xml = new MemoryStream();
        new DataContractSerializer(typeof(CstBilesikKutukServisDoluBilesen)).WriteObject(xml, CstBilesikKutukServisDoluBilesen.TCKKBilgisi);
        Console.WriteLine(System.Text.Encoding.UTF8.GetString(xml.ToArray()));

        RoundTrip("keyUsage", new KeyUsage(new[] { true, true }), new KeyUsage());
        GeneralName dns = new GeneralName(GeneralName._DNSNAME, new Asn1IA5String("example.gov.tr"));
        RoundTrip("nameConstraints", new GeneralSubtrees(new[] { new GeneralSubtree(dns) }), new GeneralSubtrees());
        // The attribute value is passed as the finished DER bytes of a PrintableString, which the
        // open type copies into the encoding as they are.
        AttributeTypeAndValue commonName = new AttributeTypeAndValue(new[] { 2, 5, 4, 3 },
            new Asn1OpenType(Encode(new Asn1PrintableString("Test Signer"))));
        RoundTrip("subject", new RDNSequence(new[] { new RelativeDistinguishedName(new[] { commonName }) }), new RDNSequence());
        RoundTrip("postalCode", new PostalCode(PostalCode._NUMERIC_CODE, new Asn1NumericString("06100")), new PostalCode());
    }

    private static byte[] Encode(Asn1Type value)
    {
        Asn1DerEncodeBuffer buffer = new Asn1DerEncodeBuffer();
        value.Encode(buffer, true);
        // The buffer fills from its end, so MsgCopy returns only the bytes written.
        return buffer.MsgCopy;
    }

    private static void RoundTrip(string name, Asn1Type value, Asn1Type decoded)
    {
        byte[] der = Encode(value);
        Console.WriteLine(name + " DER: " + BitConverter.ToString(der).Replace("-", ""));
        decoded.Decode(new Asn1BerDecodeBuffer(der), true, 0);
        decoded.Print(Console.Out, name, 0);
    }
}
