/*
 * Holds a SEQUENCE OF GeneralName that must have at least one entry. Decode lets each GeneralName
 * read its own tag until the sequence length is used up, and only then checks the count. Encode
 * checks the count first and writes the entries last to first into the back-to-front buffer, so
 * they keep their order.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.Collections;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// SEQUENCE SIZE(1..MAX) OF GeneralName, checked on both decode and encode.
/// </summary>
public class GeneralNames : Asn1Type {
	/// <summary>
	/// Null until set or decoded; getLength and Encode dereference it without a null check.
	/// </summary>
	public GeneralName[] elements;

	static GeneralNames() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public GeneralNames() {
		elements = null;
	}

	/// <summary>
	/// Fills the array with numRecords null slots, each of which must be set before encoding.
	/// </summary>
	public GeneralNames(int numRecords) {
		elements = new GeneralName[numRecords];
	}

	public GeneralNames(GeneralName[] elements_) {
		elements = elements_;
	}

	public int getLength() {
		return elements.Length;
	}

	public override bool Equals(Object obj)
	{
		if (this == obj) {
			return true;
		}
		if (!(obj is GeneralNames)) {
			return false;
		}
		GeneralName[] rhsArr = ((GeneralNames)obj).elements;
		// Both null counts as equal; only one null does not.
		if (elements == null || rhsArr == null) {
			return elements == rhsArr;
		}
		if (elements.Length != rhsArr.Length) {
			return false;
		}
		for (int i = 0; i < elements.Length; i++) {
			if (!Object.Equals(elements[i], rhsArr[i])) {
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode() {
		int result = 1;
		if (elements != null) {
			for (int i = 0; i < elements.Length; i++) {
				// Null entries are skipped rather than hashed as zero.
				if (elements[i] != null) {
					result = 31 * result + elements[i].GetHashCode();
				}
			}
		}
		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer,
				   bool explicitTagging, int implicitLength)
	{
		int len = explicitTagging ?
			MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;

		ArrayList tmpList = new ArrayList ();
		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		while (!context.Expired ()) {
			GeneralName o = new GeneralName ();
			// Passing true lets GeneralName match its own context tag; it does not read the
			// implicitLength of 0.
			o.Decode (buffer, true, 0);
			tmpList.Add (o);
		}

		elements = new GeneralName[tmpList.Count];
		Asn1Util.ToArray (tmpList, elements);

		// The size check runs after the whole sequence is consumed, so an empty SEQUENCE is read
		// fully and then rejected, with elements already set to the empty array.
		if (elements.Length < 1) {
			throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);
		}
	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int Asn1SizeCur = 0;

		// Checking first means nothing is written to the buffer for an empty array.
		if (elements.Length < 1) {
			throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);
		}
		for (int i = elements.Length - 1; i >= 0; i--) {
			Asn1SizeCur += elements[i].Encode(buffer, true);
		}

		if (explicitTagging) {
			Asn1SizeCur += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, Asn1SizeCur);
		}
		return Asn1SizeCur;
	}

	public override void Print(TextWriter _out, System.String _varName, int _level)
	{
		// Prints no braces of its own: each entry is printed at the caller's level under the name
		// name[i].
		if (elements != null) {
			for (int i = 0; i < elements.Length; i++) {
				elements[i].Print(_out, _varName + "[" + i + "]", _level);
			}
		}
	}
}

} // end namespace
