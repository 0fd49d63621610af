/*
 * Maps one type-and-value pair, an OBJECT IDENTIFIER followed by a value of any type, to and from
 * BER. Decode requires both elements and takes the value as a whole open type. Encode writes the
 * two in reverse because the encode buffer fills back to front.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SEQUENCE of an attribute type and its value; the value may be of any type, so it is kept as an
/// open type.
/// </summary>
public class AttributeTypeAndValue : Asn1Type {
	public Asn1ObjectIdentifier type;
	public Asn1OpenType value;

	static AttributeTypeAndValue() {
		Asn1Type.SetKey2(_ExplicitValues._rtkey);
	}

	public AttributeTypeAndValue() {
		Init();
	}

	public AttributeTypeAndValue(Asn1ObjectIdentifier type_, Asn1OpenType value_) {
		type = type_;
		value = value_;
	}

	/// <summary>
	/// Builds the OBJECT IDENTIFIER from its arc numbers.
	/// </summary>
	public AttributeTypeAndValue(int[] type_, Asn1OpenType value_) {
		type = new Asn1ObjectIdentifier(type_);
		value = value_;
	}

	public void Init() {
		type = null;
		value = null;
	}

	public override bool Equals(Object obj) {
		if (this == obj) {
			return true;
		}
		AttributeTypeAndValue that = obj as AttributeTypeAndValue;
		// Both fields are compared with Object.Equals, so two null fields match.
		return that != null && Object.Equals(type, that.type) && Object.Equals(value, that.value);
	}

	public override int GetHashCode() {
		int result = 1;
		// Null fields are skipped, so a pair with both fields null hashes to 1.
		if (type != null) {
			result = 31 * result + type.GetHashCode();
		}
		if (value != null) {
			result = 31 * result + value.GetHashCode();
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		Init();

		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		IntHolder lenHolder = new IntHolder();
		// The type must come first as a universal OBJECT IDENTIFIER (tag 6), or decoding stops
		// with Asn1MissingRequiredException.
		if (context.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, lenHolder, false)) {
			type = new Asn1ObjectIdentifier();
			type.Decode(buffer, true, lenHolder.mValue);
		}
		else {
			throw new Asn1MissingRequiredException(buffer);
		}
		// Whatever follows the type within the SEQUENCE is taken as the value, whatever its tag;
		// an empty remainder throws.
		if (!context.Expired()) {
			value = new Asn1OpenType();
			value.Decode(buffer, true, 0);
		}
		else {
			throw new Asn1MissingRequiredException(buffer);
		}
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		// Both fields must be set. The value is written first because the buffer fills back to
		// front, which puts the type ahead of it in the output.
		int _aLen = value.Encode(buffer, true);
		_aLen += type.Encode(buffer, true);
		if (explicitTagging) {
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, _aLen);
		}
		return _aLen;
	}

	public override void Print(TextWriter _out, String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + " = {");
		if (type != null) type.Print(_out, "type", _level + 1);
		if (value != null) value.Print(_out, "value", _level + 1);
		Indent(_out, _level);
		_out.WriteLine("}");
	}

}

} // end namespace
