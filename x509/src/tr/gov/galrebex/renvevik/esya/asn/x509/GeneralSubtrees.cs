/*
 * Holds a SEQUENCE OF GeneralSubtree and converts it to and from BER, requiring at least one
 * element in both directions. Decode builds each element by calling GeneralSubtree.Decode until
 * the enclosing length runs out. Encode calls each element's Encode in reverse order. Equals
 * compares the arrays element by element.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.Collections;
using System.IO;
using Com.Objsys.Asn1.Runtime;



public class GeneralSubtrees : Asn1Type {
	public GeneralSubtree[] elements;

	static GeneralSubtrees() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public GeneralSubtrees() {
		elements = null;
	}

	/// <summary>
	/// Creates an array of numRecords null slots, which the caller must fill before Encode or
	/// Print.
	/// </summary>
	public GeneralSubtrees(int numRecords) {
		elements = new GeneralSubtree[numRecords];
	}

	public GeneralSubtrees
	( GeneralSubtree[] elements_) {
		elements = elements_;
	}

    /// <summary>
    /// Throws if elements is null.
    /// </summary>
    public int getLength() {
		return elements.Length;
    }

	public override bool Equals(Object obj) 
	{
		if (this == obj)
		{
			return true;
		}
		if (!(obj is GeneralSubtrees)) {
			return false;
		}
		GeneralSubtree[] rhsArr = ((GeneralSubtrees)obj).elements;

		// Two null arrays are equal, and one null array against a non-null one is not.
		if (this.elements == null && rhsArr != null)  {
		    return false;
		}
		if (this.elements != null && rhsArr == null)  {
		    return false;
		}
		if (this.elements == null && rhsArr == null)  {
		    return true;
		}

		if (this.elements.Length != rhsArr.Length) {
			return false;
		}
		for (int i = 0; i < this.elements.Length; i++) {

			if (this.elements[i] == null && rhsArr[i] != null) {
				return false;
			}
			if (rhsArr[i] == null && this.elements[i] != null) {
				return false;
			}
			// Reached only when both slots are non-null, because the checks above return on a null
			// mismatch.
			if (rhsArr[i] != null || this.elements[i] != null) {
				if (!this.elements[i].Equals (rhsArr[i])) {
					return false;
				}
			}
		}

		return true;
	}

	public override int GetHashCode() {
		int result = 1;
		if (this.elements != null) {
			for (int i = 0; i < this.elements.Length; i++) {
				if (this.elements[i] != null) {
					result = 31 * result + this.elements[i].GetHashCode();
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
		GeneralSubtree o;
		// The context is bounded by len, so decoding stops exactly at the end of the sequence
		// content.
		while (!context.Expired ()) {
			o = new GeneralSubtree ();
			o.Decode (buffer, true, 0);
			tmpList.Add (o);
		}

		elements = new GeneralSubtree[tmpList.Count];
		Asn1Util.ToArray (tmpList, elements);

        // An empty sequence is rejected after decoding, with the element count (0) in the
        // exception.
        if (elements.Length < 1) {
            throw new Asn1ConsVioException(ja.jc.h(), 
                 elements.Length);
        }


	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		int Asn1SizeCur = 0;

        if (elements.Length < 1) {
            throw new Asn1ConsVioException(ja.jc.h(), 
                 elements.Length);
        }
		// Last to first, because the buffer fills back to front; the elements end up in their
		// original order.
		for (int i = elements.Length - 1; i >= 0; i--) {
			int _aLen;
			_aLen = elements[i].Encode(buffer, true);
			Asn1SizeCur += _aLen;
		}


		if (explicitTagging) {
			Asn1SizeCur += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, 
                Asn1SizeCur);
		}

		return Asn1SizeCur;

	}

	public override void Print(TextWriter _out, System.String _varName, int _level)
	{

		if (elements != null) {
			for (int i = 0; i < elements.Length; i++) {
				// Each element is printed at the same level under a label built from _varName, the
				// index i and two fixed strings.
				System.String aname = _varName + ja.jc.I() + 
                    i.ToString() + ja.jc.i();

				elements[i].Print(_out, aname, _level);
			}
		}


	}
}

} // end namespace
