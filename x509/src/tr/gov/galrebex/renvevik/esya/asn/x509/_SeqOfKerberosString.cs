/*
 * Maps a SEQUENCE OF GeneralString with no size limit to and from BER. Decode reads strings until
 * the sequence length is used up. Encode writes them last to first into the back-to-front buffer
 * so that their order is kept.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.Collections;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SEQUENCE OF KerberosString (GeneralString), the name-string of a PrincipalName.
/// </summary>
public class _SeqOfKerberosString : Asn1Type {
	/// <summary>
	/// Null until set or decoded; Encode needs it non-null and with no null entries.
	/// </summary>
	public Asn1GeneralString[] elements;

	/// <summary>
	/// Hands Asn1Type the Kerberos runtime key once, before first use.
	/// </summary>
	static _SeqOfKerberosString() {
		Asn1Type.SetKey2(_KerberosValues._rtkey);
	}

	public _SeqOfKerberosString() {
		elements = null;
	}

	public _SeqOfKerberosString(Asn1GeneralString[] elements_) {
		elements = elements_;
	}

	public override bool Equals(Object obj) {
		if (this == obj) {
			return true;
		}
		_SeqOfKerberosString that = obj as _SeqOfKerberosString;
		// An object of another type is unequal; otherwise, if either array is null, only both null
		// counts as equal.
		if (that == null || elements == null || that.elements == null) {
			return that != null && elements == that.elements;
		}
		if (elements.Length != that.elements.Length) {
			return false;
		}
		for (int i = 0; i < elements.Length; i++) {
			if (!Object.Equals(elements[i], that.elements[i])) {
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode() {
		int result = 1;
		if (elements != null) {
			foreach (Asn1GeneralString s in elements) {
				// Null entries count as 0; for example, two strings hashing to 2 and 3 give
				// 31*(31*1+2)+3 = 1026.
				result = 31 * result + (s == null ? 0 : s.GetHashCode());
			}
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		ArrayList tmpList = new ArrayList();
		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		while (!context.Expired()) {
			Asn1GeneralString s = new Asn1GeneralString();
			s.Decode(buffer, true, 0);
			tmpList.Add(s);
		}
		// An empty sequence gives a zero-length array rather than null.
		elements = new Asn1GeneralString[tmpList.Count];
		Asn1Util.ToArray(tmpList, elements);
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int _aLen = 0;
		// Writing last to first keeps the original order in the output.
		for (int i = elements.Length - 1; i >= 0; i--) {
			_aLen += elements[i].Encode(buffer, true);
		}
		if (explicitTagging) {
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, _aLen);
		}
		return _aLen;
	}

	public override void Print(TextWriter _out, String _varName, int _level)
	{
		// Entries print at the caller's level under the name name[i], with no enclosing braces.
		if (elements != null) {
			for (int i = 0; i < elements.Length; i++) {
				elements[i].Print(_out, _varName + "[" + i + "]", _level);
			}
		}
	}

}

} // end namespace
