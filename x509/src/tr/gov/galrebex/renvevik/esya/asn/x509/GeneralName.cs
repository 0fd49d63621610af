namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// The GeneralName CHOICE; each alternative has its own context tag [0] to [8]. The alternatives
/// with no type in this library (otherName, x400Address, ediPartyName) keep their whole encoding
/// as an open type, so they round-trip unchanged.
/// </summary>
public class GeneralName : Asn1Choice {

	public const byte _OTHERNAME = 1;
	public const byte _RFC822NAME = 2;
	public const byte _DNSNAME = 3;
	public const byte _X400ADDRESS = 4;
	public const byte _DIRECTORYNAME = 5;
	public const byte _EDIPARTYNAME = 6;
	public const byte _UNIFORMRESOURCEIDENTIFIER = 7;
	public const byte _IPADDRESS = 8;
	public const byte _REGISTEREDID = 9;

	static GeneralName() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public GeneralName() {
	}

	public GeneralName(byte choiceId_, Asn1Type element_) {
		SetElement(choiceId_, element_);
	}

	public override String ElemName {
		get {
			switch (choiceID) {
				case _OTHERNAME: return "otherName";
				case _RFC822NAME: return "rfc822Name";
				case _DNSNAME: return "dNSName";
				case _X400ADDRESS: return "x400Address";
				case _DIRECTORYNAME: return "directoryName";
				case _EDIPARTYNAME: return "ediPartyName";
				case _UNIFORMRESOURCEIDENTIFIER: return "uniformResourceIdentifier";
				case _IPADDRESS: return "iPAddress";
				case _REGISTEREDID: return "registeredID";
				default: return "-- unknown --";
			}
		}
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		Asn1Tag tag = new Asn1Tag();
		// The tag alone picks the alternative; the choice has no tag of its own.
		buffer.Mark();
		int len = buffer.DecodeTagAndLength(tag);
		if (tag.mClass != Asn1Tag.CONTEXT_SPECIFIC || tag.mIDCode > 8 ||
			(tag.mForm == Asn1Tag.CONSTRUCTED) != (tag.mIDCode == 0 || tag.mIDCode == 3 || tag.mIDCode == 4 || tag.mIDCode == 5)) {
			throw new Asn1InvalidChoiceOptionException(buffer, tag);
		}
		Asn1Type value;
		switch (tag.mIDCode) {
			case 1: case 2: case 6:
				value = new Asn1IA5String();
				value.Decode(buffer, false, len);
				break;
			case 4:
				// Name is itself a CHOICE, so [4] is explicit around the RDNSequence.
				value = new RDNSequence();
				value.Decode(buffer, true, len);
				break;
			case 7:
				value = new Asn1OctetString();
				value.Decode(buffer, false, len);
				break;
			case 8:
				value = new Asn1ObjectIdentifier();
				value.Decode(buffer, false, len);
				break;
			default:
				buffer.Reset();
				value = new Asn1OpenType();
				value.Decode(buffer, true, 0);
				break;
		}
		SetElement(tag.mIDCode + 1, value);
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int tagNumber = choiceID - 1;
		switch (choiceID) {
			case _RFC822NAME: case _DNSNAME: case _UNIFORMRESOURCEIDENTIFIER:
			case _IPADDRESS: case _REGISTEREDID:
				int _aLen = element.Encode(buffer, false);
				return _aLen + buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, tagNumber, _aLen);
			case _DIRECTORYNAME:
				_aLen = element.Encode(buffer, true);
				return _aLen + buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, tagNumber, _aLen);
			case _OTHERNAME: case _X400ADDRESS: case _EDIPARTYNAME:
				// The open type already holds its [n] tag.
				return element.Encode(buffer, true);
			default:
				throw new Asn1InvalidChoiceOptionException();
		}
	}

	public override void Print(TextWriter _out, String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + " = {");
		if (element != null) element.Print(_out, ElemName, _level + 1);
		Indent(_out, _level);
		_out.WriteLine("}");
	}

}

} // end namespace
