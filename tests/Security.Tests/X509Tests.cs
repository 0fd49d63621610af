/*
 * Checks the generated ASN.1 types of the x509 namespace through their DER encoder and BER
 * decoder. Der and Hex encode a value, Decode builds a type from a hex message, and
 * AssertRoundTrip decodes a value's encoding into a fresh instance and demands an equal value and
 * equal bytes. Two MemberData lists run that round trip over extension values and address parts,
 * covering choice alternatives and optional fields both present and absent. The facts check exact
 * DER bytes for defaults, trailing bits and SET OF order, the exceptions for size, range, missing
 * fields, unknown choices and bad lengths, and Print's indented text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Objsys.Asn1.Runtime;
using tr.gov.galrebex.renvevik.esya.asn.x509;
using Xunit;

public class X509Tests
{
    private static byte[] Der(Asn1Type value)
    {
        // The value is encoded into a DER buffer and MsgCopy returns the encoded message as a byte
        // array.
        Asn1DerEncodeBuffer buffer = new Asn1DerEncodeBuffer();
        value.Encode(buffer, true);
        return buffer.MsgCopy;
    }

    private static string Hex(Asn1Type value)
    {
        // Dashes are dropped, so the hex is uppercase pairs and compares with the literals below.
        return BitConverter.ToString(Der(value)).Replace("-", "");
    }

    private static T Decode<T>(string hex) where T : Asn1Type, new()
    {
        // Two hex digits give one byte; a lone trailing digit is ignored because the count is
        // hex.Length / 2.
        byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        T value = new T();
        value.Decode(new Asn1BerDecodeBuffer(bytes), true, 0);
        return value;
    }

    private static Asn1OpenType Open(Asn1Type value)
    {
        // Wraps a value's DER as an open type, the form attribute and qualifier values take here.
        return new Asn1OpenType(Der(value));
    }

    private static readonly GeneralName Dns = new GeneralName(GeneralName._DNSNAME, new Asn1IA5String("kamusm.gov.tr"));
    private static readonly AttributeTypeAndValue CommonName = new AttributeTypeAndValue(new[] { 2, 5, 4, 3 }, Open(new Asn1PrintableString("Test Signer")));
    private static readonly AttributeTypeAndValue Country = new AttributeTypeAndValue(new[] { 2, 5, 4, 6 }, Open(new Asn1PrintableString("TR")));

    public static IEnumerable<object[]> ExtensionValues()
    {
        GeneralName directory = new GeneralName(GeneralName._DIRECTORYNAME, new RDNSequence(new[] { new RelativeDistinguishedName(new[] { CommonName }) }));
        GeneralName uri = new GeneralName(GeneralName._UNIFORMRESOURCEIDENTIFIER, new Asn1IA5String("http://crl.example/a.crl"));
        GeneralName other = new GeneralName(GeneralName._OTHERNAME, new Asn1OpenType(new byte[] { 0xA0, 0x03, 0x02, 0x01, 0x05 }));
        PolicyQualifierInfo cps = new PolicyQualifierInfo(new[] { 1, 3, 6, 1, 5, 5, 7, 2, 1 }, Open(new Asn1IA5String("http://cps.example")));
        UserNotice notice = new UserNotice(new Asn1OpenType(new byte[] { 0x30, 0x03, 0x16, 0x01, 0x41 }), Open(new Asn1IA5String("text")));
        // Each value is wrapped in a one-element object array, as MemberData passes arguments.
        return new List<Asn1Type>
        {
            new KeyUsage(new[] { true, false, true }),
            new ReasonFlags(new[] { false, true, false, false, false, false, false, false, true }),
            new InhibitAnyPolicy(300),
            new InvalidityDate("20261214013000Z"),
            new HoldInstructionCode(new[] { 1, 2, 840, 10040, 2, 1 }),
            new PolicyConstraints(0, 3),
            new PolicyMappings(new[] { new PolicyMappings_element(new[] { 2, 16, 792, 1 }, new[] { 2, 16, 792, 2 }) }),
            new PolicyInformation(new[] { 2, 16, 792, 1, 2 }, new PolicyInformation_policyQualifiers(new[] { cps })),
            new Qualifier(Qualifier._USERNOTICE, notice),
            new Qualifier(Qualifier._CPSURI, new Asn1IA5String("http://cps.example")),
            new GeneralSubtrees(new[] { new GeneralSubtree(Dns, 1, 4), new GeneralSubtree(directory) }),
            new IssuingDistributionPoint(new DistributionPointName(DistributionPointName._FULLNAME, new GeneralNames(new[] { uri })),
                true, false, new ReasonFlags(new[] { false, true }), false, true),
            new IssuingDistributionPoint(new DistributionPointName(DistributionPointName._NAMERELATIVETOCRLISSUER,
                new RelativeDistinguishedName(new[] { CommonName })), false, true, null, true, false),
            new SubjectAltName(new[] { Dns, uri, directory, other, new GeneralName(GeneralName._IPADDRESS, new Asn1OctetString(new byte[] { 127, 0, 0, 1 })) }),
            new IssuerAltName(new[] { new GeneralName(GeneralName._REGISTEREDID, new Asn1ObjectIdentifier(new[] { 1, 2, 3 })) }),
            new SubjectDirectoryAttributes(new[] { new tr.gov.galrebex.renvevik.esya.asn.x509.Attribute(new Asn1ObjectIdentifier(new[] { 1, 3, 6, 1, 5, 5, 7, 9, 3 }),
                new[] { Open(new Asn1PrintableString("F")), Open(new Asn1PrintableString("M")) }) }),
            new RoleSyntax(new GeneralNames(new[] { Dns }), uri),
        }.Select(v => new object[] { v });
    }

    [Theory]
    [MemberData(nameof(ExtensionValues))]
    public void ExtensionValueDecodesToAnEqualValue(Asn1Type value)
    {
        AssertRoundTrip(value);
    }

    private static void AssertRoundTrip(Asn1Type value)
    {
        // The fresh instance has the same runtime type, so the generic helper works for every
        // generated type.
        Asn1Type decoded = (Asn1Type)Activator.CreateInstance(value.GetType());
        decoded.Decode(new Asn1BerDecodeBuffer(Der(value)), true, 0);
        Assert.Equal(value, decoded);
        // Comparing the re-encoded bytes as well catches a field that Equals does not compare.
        Assert.Equal(Hex(value), Hex(decoded));
    }

    [Fact]
    public void DerLeavesOutDefaultsAndTrailingZeroBits()
    {
        // Nine bits are given with only the third set, yet the expected encoding is shorter,
        // because trailing false bits are not written.
        Assert.Equal("03020520", Hex(new KeyUsage(new[] { false, false, true, false, false, false, false, false, false })));
        // With no field set, IssuingDistributionPoint writes only an empty SEQUENCE.
        Assert.Equal("3000", Hex(new IssuingDistributionPoint()));
        Assert.Equal("3011300F820D6B616D75736D2E676F762E7472", Hex(new GeneralSubtrees(new[] { new GeneralSubtree(Dns) })));
    }

    [Fact]
    public void EmptySizeOneListsAreRefused()
    {
        // Size-constrained lists are refused both when encoding an empty array and when decoding
        // an empty SEQUENCE.
        Assert.Throws<Asn1ConsVioException>(() => Der(new GeneralSubtrees(new GeneralSubtree[0])));
        Assert.Throws<Asn1ConsVioException>(() => Decode<GeneralSubtrees>("3000"));
        Assert.Throws<Asn1ConsVioException>(() => Der(new GeneralNames(new GeneralName[0])));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PolicyMappings>("3000"));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PolicyInformation_policyQualifiers>("3000"));
        Assert.Throws<Asn1ConsVioException>(() => Decode<SubjectDirectoryAttributes>("3000"));
        Assert.Throws<Asn1ConsVioException>(() => Der(new RelativeDistinguishedName(new AttributeTypeAndValue[0])));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PresentationAddress_nAddresses>("A3023100"));
        // RDNSequence has no lower size bound, so an empty SEQUENCE decodes to no elements.
        Assert.Empty(Decode<RDNSequence>("3000").elements);
    }

    [Fact]
    public void ValuesOutsideTheirRangeOrSizeAreRefused()
    {
        // Negative minimum and maximum distances are refused on encode and on decode.
        Assert.Throws<Asn1ConsVioException>(() => Der(new GeneralSubtree(Dns, -1, 2)));
        Assert.Throws<Asn1ConsVioException>(() => Der(new GeneralSubtree(Dns, 0, -2)));
        Assert.Throws<Asn1ConsVioException>(() => Decode<GeneralSubtree>("3006820161810181"));
        Assert.Throws<Asn1ConsVioException>(() => Der(new PolicyConstraints(-1, 0)));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PolicyConstraints>("3003810180"));
        // A 17-character postal code is past its size limit.
        Assert.Throws<Asn1ConsVioException>(() => Der(new PostalCode(PostalCode._PRINTABLE_CODE, new Asn1PrintableString(new string('1', 17)))));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PostalCode>("1200"));
        Assert.Throws<Asn1ConsVioException>(() => Decode<PrivateDomainName>("1300"));
        // 1L << 31 is one past the largest 32-bit signed value.
        Assert.Throws<Asn1ConsVioException>(() => Der(new PrincipalName(1L << 31, new _SeqOfKerberosString(new Asn1GeneralString[0]))));
    }

    [Fact]
    public void MissingRequiredFieldsAreRefused()
    {
        // Each message lacks a component the type requires, so decoding throws instead of leaving
        // it null.
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<GeneralSubtree>("3000"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<PolicyInformation>("3000"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<PolicyMappings_element>("300306012A"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<PolicyQualifierInfo>("300306012A"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<RoleSyntax>("3000"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<PresentationAddress>("3004A0020400"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<PrincipalName>("3005A003020101"));
        Assert.Throws<Asn1MissingRequiredException>(() => Decode<AttributeTypeAndValue>("300306012A"));
    }

    [Fact]
    public void UnknownChoiceTagsAreRefused()
    {
        // Each message starts with a tag that is not one of the type's alternatives.
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Decode<Qualifier>("020101"));
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Decode<GeneralName>("890101"));
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Decode<PostalCode>("160131"));
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Decode<PrivateDomainName>("160131"));
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Decode<DistributionPointName>("A200"));
        // A PostalCode with no alternative chosen cannot be encoded.
        Assert.Throws<Asn1InvalidChoiceOptionException>(() => Der(new PostalCode()));
    }

    [Fact]
    public void ContentThatDoesNotMatchItsLengthIsRefused()
    {
        // [0] says 8 octets but its distribution point uses 7.
        Assert.Throws<Asn1InvalidLengthException>(() => Decode<IssuingDistributionPoint>("300AA008A0058203612E6200"));
        // The integer runs one octet past the end of its SEQUENCE.
        Assert.Throws<Asn1InvalidLengthException>(() => Decode<PolicyConstraints>("300380020005"));
        // The SEQUENCE promises more than the message holds.
        Assert.Throws<Asn1EndOfBufferException>(() => Decode<PolicyMappings>("300830060603"));
        // An empty SET where the SEQUENCE tag is required fails the tag match.
        Assert.Throws<Asn1TagMatchFailedException>(() => Decode<PolicyMappings>("3100"));
    }

    [Fact]
    public void SetOfIsWrittenInDerOrderAndSequenceKeepsItsOrder()
    {
        RelativeDistinguishedName rdn = new RelativeDistinguishedName(new[] { CommonName, Country });
        // DER writes SET OF members in order of their encodings, so Country comes out before
        // CommonName though it was given second.
        Assert.Equal("311F" + "3009060355040613025452" + "30120603550403130B54657374205369676E6572", Hex(rdn));
        // Decoding keeps the written order, so the elements come back as Country then CommonName.
        Assert.Equal(new[] { Country, CommonName }, Decode<RelativeDistinguishedName>(Hex(rdn)).elements);

        RDNSequence name = new RDNSequence(new[] { new RelativeDistinguishedName(new[] { CommonName }), new RelativeDistinguishedName(new[] { Country }) });
        // SEQUENCE OF keeps the given order through the round trip.
        Assert.Equal(name.elements, Decode<RDNSequence>(Hex(name)).elements);
    }

    public static IEnumerable<object[]> AddressParts()
    {
        // Each part goes through the same round trip as the extension values.
        return new List<Asn1Type>
        {
            new PostalCode(PostalCode._PRINTABLE_CODE, new Asn1PrintableString("TR-06100")),
            new PresentationAddress(new byte[] { 1 }, new byte[] { 2 }, new byte[] { 3 },
                new PresentationAddress_nAddresses(new[] { new Asn1OctetString(new byte[] { 1 }), new Asn1OctetString(new byte[] { 9, 9 }) })),
            new PostOfficeBoxAddress("PK 12", null),
            new PosteRestanteAddress(null, "Ankara"),
            new StreetAddress("Ataturk Bulvari", "Ataturk Bulvari"),
            new PhysicalDeliveryOfficeNumber("7", null),
            new PhysicalDeliveryOrganizationName("Kurum", null),
            new PhysicalDeliveryPersonalName(null, "Ad Soyad"),
            new PrivateDomainName(PrivateDomainName._NUMERIC, new Asn1NumericString("4711")),
            new PrincipalName(1, new _SeqOfKerberosString(new[] { new Asn1GeneralString("host"), new Asn1GeneralString("kdc.example") })),
        }.Select(v => new object[] { v });
    }

    [Theory]
    [MemberData(nameof(AddressParts))]
    public void AddressPartDecodesToAnEqualValue(Asn1Type value)
    {
        AssertRoundTrip(value);
    }

    [Fact]
    public void PresentationAddressesAreSortedAndTeletexFollowsPrintable()
    {
        PresentationAddress address = new PresentationAddress(new PresentationAddress_nAddresses(
            new[] { new Asn1OctetString(new byte[] { 9, 9 }), new Asn1OctetString(new byte[] { 1 }) }));
        // The two addresses were given in the other order; the expected bytes hold them sorted.
        Assert.Equal("300BA309310704010104020909", Hex(address));
        // The encoding puts the printable form before the teletex form.
        Assert.Equal("310613015814015A", Hex(new StreetAddress("X", "Z")));
        // A message with the two forms in the other order still decodes to an equal value.
        Assert.Equal(new StreetAddress("X", "Z"), Decode<StreetAddress>("310614015A130158"));
    }

    [Fact]
    public void PrintWritesTheValueAsIndentedText()
    {
        StringWriter text = new StringWriter();
        new PolicyInformation(new[] { 1, 2, 3 }, new PolicyInformation_policyQualifiers(new[] {
            new PolicyQualifierInfo(new[] { 1, 3 }, new Asn1OpenType(new byte[] { 5, 0 })) })).Print(text, "policy", 0);
        // Line ends are normalised to \n so the expected text matches on every platform.
        Assert.Equal("policy {\n   policyIdentifier = { 1 2 3 }\n   policyQualifiers[0]#0\n      #99 = { 1 3 }\n      #98 = 0x0500\n   #1\n}\n",
            text.ToString().Replace(Environment.NewLine, "\n"));
    }
}
