/*
 * Maps a SEQUENCE of two optional parts, both kept as undecoded open types. Decode tells them
 * apart by position and tag: a leading universal SEQUENCE is the notice reference, and anything
 * left after it is the explicit text. Encode writes whichever parts are present, explicit text
 * first into the back-to-front buffer, so the notice reference comes first in the output.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SEQUENCE of an optional noticeRef (a SEQUENCE) and an optional explicitText (a DisplayText
/// string); both are kept as open types.
/// </summary>
public class UserNotice : Asn1Type {
	/// <summary>
	/// Null when absent; both fields may be null, which gives an empty SEQUENCE.
	/// </summary>
	public Asn1OpenType noticeRef;
	public Asn1OpenType explicitText;

	static UserNotice() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public UserNotice() {
		Init();
	}

	public UserNotice(Asn1OpenType noticeRef_, Asn1OpenType explicitText_) {
		noticeRef = noticeRef_;
		explicitText = explicitText_;
	}

	public void Init() {
		noticeRef = null;
		explicitText = null;
	}

	public override bool Equals(Object obj) {
		if (this == obj) {
			return true;
		}
		UserNotice that = obj as UserNotice;
		// Object.Equals treats two nulls as equal, so an absent part matches an absent part.
		return that != null && Object.Equals(noticeRef, that.noticeRef) && Object.Equals(explicitText, that.explicitText);
	}

	public override int GetHashCode() {
		int result = 1;
		if (noticeRef != null) {
			result = 31 * result + noticeRef.GetHashCode();
		}
		if (explicitText != null) {
			result = 31 * result + explicitText.GetHashCode();
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		Init();

		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		IntHolder lenHolder = new IntHolder();
		// Only a constructed universal SEQUENCE (tag 16) is taken as noticeRef; any other first
		// element is left for explicitText.
		if (context.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.CONS, 16, lenHolder, false)) {
			noticeRef = new Asn1OpenType();
			noticeRef.Decode(buffer, true, 0);
		}
		// Whatever remains becomes explicitText, whatever its tag; an empty SEQUENCE leaves both
		// fields null.
		if (!context.Expired()) {
			explicitText = new Asn1OpenType();
			explicitText.Decode(buffer, true, 0);
		}
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int _aLen = 0;
		// Written first because the buffer fills back to front, so it lands after noticeRef in the
		// output.
		if (explicitText != null) {
			_aLen += explicitText.Encode(buffer, true);
		}
		if (noticeRef != null) {
			_aLen += noticeRef.Encode(buffer, true);
		}
		if (explicitTagging) {
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, _aLen);
		}
		return _aLen;
	}

	public override void Print(TextWriter _out, String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + " = {");
		if (noticeRef != null) noticeRef.Print(_out, "noticeRef", _level + 1);
		if (explicitText != null) explicitText.Print(_out, "explicitText", _level + 1);
		Indent(_out, _level);
		_out.WriteLine("}");
	}

}

} // end namespace
