/*
 * Decodes and encodes a two-way CHOICE whose alternative is picked by a context-specific
 * constructed tag: [0] for a GeneralNames and [1] for a RelativeDistinguishedName. The choice has
 * no tag of its own, so explicitTagging plays no part. The alternative's tag takes the place of
 * the inner type's own SEQUENCE or SET tag.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// CHOICE of fullName [0] GeneralNames or nameRelativeToCRLIssuer [1] RelativeDistinguishedName,
/// both tagged implicitly.
/// </summary>
public class DistributionPointName : Asn1Choice {

	/// <summary>
	/// Choice ids sit one above the tag numbers: id 1 uses [0] and id 2 uses [1].
	/// </summary>
	public const byte _FULLNAME = 1;
	public const byte _NAMERELATIVETOCRLISSUER = 2;

	static DistributionPointName() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public DistributionPointName() {
	}

	public DistributionPointName(byte choiceId_, Asn1Type element_) {
		SetElement(choiceId_, element_);
	}

	public override String ElemName {
		get {
			switch (choiceID) {
				case _FULLNAME: return "fullName";
				case _NAMERELATIVETOCRLISSUER: return "nameRelativeToCRLIssuer";
				default: return "-- unknown --";
			}
		}
	}

	public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
	{
		Asn1Tag tag = new Asn1Tag();
		int len = buffer.DecodeTagAndLength(tag);
		if (tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 0)) {
			GeneralNames fullName = new GeneralNames();
			// The [0] tag stands in for the SEQUENCE tag of GeneralNames, so the inner decode
			// reads contents only, over the length taken from the [0] header.
			fullName.Decode(buffer, false, len);
			SetElement(_FULLNAME, fullName);
		}
		else if (tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 1)) {
			RelativeDistinguishedName name = new RelativeDistinguishedName();
			name.Decode(buffer, false, len);
			SetElement(_NAMERELATIVETOCRLISSUER, name);
		}
		else throw new Asn1InvalidChoiceOptionException(buffer, tag);
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		// Rejects an unset or unknown choiceID before anything is written.
		if (choiceID != _FULLNAME && choiceID != _NAMERELATIVETOCRLISSUER) {
			throw new Asn1InvalidChoiceOptionException();
		}
		int _aLen = element.Encode(buffer, false);
		// Example: choiceID 2 gives tag [1]. The inner element was written without its own tag,
		// and this header, added after it, lands in front of it in the output.
		return _aLen + buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, choiceID - 1, _aLen);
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
