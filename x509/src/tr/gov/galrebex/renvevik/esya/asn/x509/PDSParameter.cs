/*
 * Reads and writes a SET holding at most one PrintableString and at most one TeletexString, either
 * of which may be absent. Decode accepts the two in any order and rejects any other tag and any
 * repeat. Encode places the PrintableString first in the output, then the TeletexString. Equals
 * requires the exact same runtime type, so instances of derived types equal only their own kind.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SET of an optional printable-string and an optional teletex-string; the base of the postal
/// address parts. DER writes them in tag order, PrintableString (19) first.
/// </summary>
public class PDSParameter : Asn1Type {
	/// <summary>
	/// Null when absent; Encode and Print skip it.
	/// </summary>
	public Asn1PrintableString printable_string;
	public Asn1T61String teletex_string;

	static PDSParameter() {
		Asn1Type.SetKey2(_ExplicitValues._rtkey);
	}

	public PDSParameter() {
		Init();
	}

	/// <summary>
	/// Takes the given objects as they are; either may be null for an absent member.
	/// </summary>
	public PDSParameter(Asn1PrintableString printable_string_, Asn1T61String teletex_string_) {
		printable_string = printable_string_;
		teletex_string = teletex_string_;
	}

	/// <summary>
	/// A null string leaves its field absent.
	/// </summary>
	public PDSParameter(string printable_string_, string teletex_string_) {
		// Fields not set here keep their null default, so no Init call is needed.
		if (printable_string_ != null) printable_string = new Asn1PrintableString(printable_string_);
		if (teletex_string_ != null) teletex_string = new Asn1T61String(teletex_string_);
	}

	public void Init() {
		printable_string = null;
		teletex_string = null;
	}

	public override bool Equals(Object obj) {
		if (this == obj) {
			return true;
		}
		PDSParameter that = obj as PDSParameter;
		// The GetType check stops a derived instance from equalling a plain PDSParameter even when
		// both fields match.
		return that != null && that.GetType() == GetType() &&
			Object.Equals(printable_string, that.printable_string) && Object.Equals(teletex_string, that.teletex_string);
	}

	public override int GetHashCode() {
		int result = 1;
		if (printable_string != null) {
			result = 31 * result + printable_string.GetHashCode();
		}
		if (teletex_string != null) {
			result = 31 * result + teletex_string.GetHashCode();
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ? MatchTag(buffer, Asn1Tag.SET) : implicitLength;
		Init();

		// A SET may hold its members in any order.
		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		// An empty SET ends the loop at once and leaves both fields null.
		while (!context.Expired()) {
			// Peeking leaves the tag in place so that the chosen string type can decode its own
			// tag and length.
			Asn1Tag tag = buffer.PeekTag();
			// Universal tag 19 is PrintableString; a second one fails the null check and falls
			// through to the exception.
			if (tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 19) && printable_string == null) {
				printable_string = new Asn1PrintableString();
				printable_string.Decode(buffer, true, 0);
			}
			else if (tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 20) && teletex_string == null) {
				// Universal tag 20 is TeletexString (T61String); a repeat is rejected the same
				// way.
				teletex_string = new Asn1T61String();
				teletex_string.Decode(buffer, true, 0);
			}
			else throw new Asn1InvalidChoiceOptionException(buffer, tag);
		}
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int _aLen = 0;
		// The buffer fills back to front, so the teletex string goes in first and ends up after
		// the printable string, keeping the tag order of 19 before 20.
		if (teletex_string != null) {
			_aLen += teletex_string.Encode(buffer, true);
		}
		if (printable_string != null) {
			_aLen += printable_string.Encode(buffer, true);
		}
		if (explicitTagging) {
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.SET, _aLen);
		}
		return _aLen;
	}

	public override void Print(TextWriter _out, String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + " = {");
		if (printable_string != null) printable_string.Print(_out, "printable-string", _level + 1);
		if (teletex_string != null) teletex_string.Print(_out, "teletex-string", _level + 1);
		Indent(_out, _level);
		_out.WriteLine("}");
	}

}

} // end namespace
