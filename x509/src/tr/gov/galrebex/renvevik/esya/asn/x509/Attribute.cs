/*
 * Maps an ASN.1 attribute, an OBJECT IDENTIFIER type followed by a SET OF values, to and from BER.
 * Decode reads the type, then takes each SET member whole as an open type until the SET's length
 * runs out. Encode works back to front through the encode buffer, writing the sorted values, the
 * SET header, the type and then the optional SEQUENCE header. Equals and GetHashCode compare the
 * type and then the values by position.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.Collections;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SEQUENCE of an attribute type and a SET OF values of any type, each kept as an open type. The
/// values are written in DER's sorted order.
/// </summary>
public class Attribute : Asn1Type {
	/// <summary>
	/// Required; Decode throws Asn1MissingRequiredException if the first element is not a universal
	/// OBJECT IDENTIFIER (tag 6).
	/// </summary>
	public Asn1ObjectIdentifier type;
	/// <summary>
	/// Each entry holds one member's complete encoding, which Encode reads through mValue, so no
	/// entry may be null when encoding.
	/// </summary>
	public Asn1OpenType[] values;

	/// <summary>
	/// Runs once, before the type is first used, to hand the runtime key to Asn1Type.
	/// </summary>
	static Attribute() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public Attribute() {
		Init();
	}

	public Attribute(Asn1ObjectIdentifier type_, Asn1OpenType[] values_) {
		type = type_;
		values = values_;
	}

	public void Init() {
		type = null;
		values = null;
	}

	public override bool Equals(Object obj) {
		if (this == obj) {
			return true;
		}
		Attribute that = obj as Attribute;
		if (that == null || !Object.Equals(type, that.type)) {
			return false;
		}
		// Both null counts as equal; only one null does not.
		if (values == null || that.values == null) {
			return values == that.values;
		}
		if (values.Length != that.values.Length) {
			return false;
		}
		// Comparison is positional: the same values in another order compare unequal.
		for (int i = 0; i < values.Length; i++) {
			if (!Object.Equals(values[i], that.values[i])) {
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode() {
		// Example: a type hashing to 5 and one value hashing to 7 give 31*1+5 = 36, then 31*36+7 =
		// 1123.
		int result = 1;
		if (type != null) {
			result = 31 * result + type.GetHashCode();
		}
		if (values != null) {
			foreach (Asn1OpenType v in values) {
				result = 31 * result + (v == null ? 0 : v.GetHashCode());
			}
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		// Init runs first so that fields from an earlier decode of this object do not survive into
		// this one.
		Init();

		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		IntHolder lenHolder = new IntHolder();
		if (context.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, lenHolder, false)) {
			type = new Asn1ObjectIdentifier();
			type.Decode(buffer, true, lenHolder.mValue);
		}
		else {
			throw new Asn1MissingRequiredException(buffer);
		}
		if (context.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.CONS, 17, lenHolder, true)) {
			ArrayList tmpList = new ArrayList();
			// Bounds the loop to the SET's own length; an empty SET yields a zero-length array,
			// not null.
			Asn1BerDecodeContext setContext = new Asn1BerDecodeContext(buffer, lenHolder.mValue);
			while (!setContext.Expired()) {
				Asn1OpenType v = new Asn1OpenType();
				v.Decode(buffer, true, 0);
				tmpList.Add(v);
			}
			values = new Asn1OpenType[tmpList.Count];
			Asn1Util.ToArray(tmpList, values);
		}
		else {
			throw new Asn1MissingRequiredException(buffer);
		}
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		// DER orders a SET OF by the encodings of its members.
		Asn1OctetString[] encodings = new Asn1OctetString[values.Length];
		int _aLen = 0;
		for (int i = 0; i < values.Length; i++) {
			encodings[i] = new Asn1OctetString(values[i].mValue);
			_aLen += values[i].mValue.Length;
		}
		// Array.Sort orders the raw member encodings using the octet strings' own comparison.
		Array.Sort(encodings);
		// The buffer fills back to front, so writing the last sorted entry first leaves the
		// members in ascending order in the output.
		for (int i = encodings.Length - 1; i >= 0; i--) {
			encodings[i].Encode(buffer, false);
		}
		// Up to here _aLen counts only the members' bytes; the SET tag and length are added on top
		// of that.
		_aLen += buffer.EncodeTagAndLength(Asn1Tag.SET, _aLen);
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
		if (values != null) {
			for (int i = 0; i < values.Length; i++) {
				values[i].Print(_out, "values[" + i + "]", _level + 1);
			}
		}
		Indent(_out, _level);
		_out.WriteLine("}");
	}

}

} // end namespace
