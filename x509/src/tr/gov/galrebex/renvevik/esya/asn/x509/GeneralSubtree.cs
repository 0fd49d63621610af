/*
 * Holds one subtree: a required GeneralName plus optional non-negative integer bounds, minimum and
 * maximum. It converts that value to and from BER. Decode reads the name, then optional context
 * tags [0] and [1]; Encode writes the same fields in reverse order. Init sets the starting state
 * (no name, minimum 0, no maximum), and Decode relies on it for fields that are absent. Equals and
 * GetHashCode cover all three fields and treat null as a comparable value.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



public class GeneralSubtree : Asn1Type {
	/// <summary>
	/// Encode calls base_.Encode without a null check, so it must be set before encoding.
	/// </summary>
	public GeneralName base_;
	/// <summary>
	/// Defaults to 0. Encode omits it when it equals 0, and Decode leaves 0 in place when tag [0]
	/// is absent, so a zero minimum survives a round trip.
	/// </summary>
	public Asn1Integer minimum;
	/// <summary>
	/// Null means absent. Encode writes tag [1] only when this is non-null.
	/// </summary>
	public Asn1Integer maximum;

	static GeneralSubtree() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	public GeneralSubtree() {
		Init();
	}

	public GeneralSubtree(
		GeneralName base__,
		Asn1Integer minimum_, 
		Asn1Integer maximum_) {

		base_ = base__;
		minimum = minimum_;
		maximum = maximum_;
	}

	/// <summary>
	/// Leaves maximum at its default of null and sets minimum to 0, which matches the state Init
	/// produces apart from the name.
	/// </summary>
	public GeneralSubtree(GeneralName base__) {
 
		base_ = base__;
		minimum = new Asn1Integer (0L);
	}

	public GeneralSubtree(
		GeneralName base__,
		long minimum_, 
		long maximum_) {

		base_ = base__;
		minimum = new Asn1Integer (minimum_);
		maximum = new Asn1Integer (maximum_);
	}

	public void Init() {
		base_ = null;
		minimum = new Asn1Integer (0L);
		maximum = null;
	}

	public override bool Equals(Object obj) 
	{
		if (this == obj)
		{
			return true;
		}
		if (!(obj is GeneralSubtree)) {
			return false;
		}
		GeneralSubtree rhs = (GeneralSubtree)obj;

		// Two nulls count as equal, and one null against a value does not. The same pattern
		// repeats for minimum and maximum.
		if (this.base_ == null) {
			if (rhs.base_ != null) {
				return false;
			}
		}
		else if (!this.base_.Equals(rhs.base_)) {
			return false;
		}

		if (this.minimum == null) {
			if (rhs.minimum != null) {
				return false;
			}
		}
		else if (!this.minimum.Equals(rhs.minimum)) {
			return false;
		}

		if (this.maximum == null) {
			if (rhs.maximum != null) {
				return false;
			}
		}
		else if (!this.maximum.Equals(rhs.maximum)) {
			return false;
		}

		return true;
	}

	public override int GetHashCode() {
		// Null fields are skipped. With only base_ set and its hash h, the result is 31 * 1 + h.
		int result = 1;
		if (this.base_ != null) {
			result = 31 * result + this.base_.GetHashCode();
		}

		if (this.minimum != null) {
			result = 31 * result + this.minimum.GetHashCode();
		}

		if (this.maximum != null) {
			result = 31 * result + this.maximum.GetHashCode();
		}

		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer,
				   bool explicitTagging, int implicitLength)
	{
		// With explicit tagging the SEQUENCE tag is matched and its length used; otherwise the
		// caller supplies the content length.
		int len = explicitTagging ?
			MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		// Resets every field first, so values from an earlier decode or constructor do not survive
		// into the new result.
		Init();

		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		IntHolder lenHolder = new IntHolder();

			// The name is required. Empty content, or a first tag outside the accepted set, raises
			// Asn1MissingRequiredException.
			if (!context.Expired()) {
				Asn1Tag tag = buffer.PeekTag();
				// Accepts context tags [0] through [8], each only in the primitive or constructed
				// form listed here.
				if (
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 0) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 1) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 2) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 3) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 4) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 5) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 6) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 7) ||
				tag.Equals(Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 8) 

				) {
					base_ = new GeneralName();
					base_.Decode(buffer,true, lenHolder.mValue);
				}
				else {
					throw new Asn1MissingRequiredException(buffer);
				}
			}
			else {
				throw new Asn1MissingRequiredException(buffer);
			}

			// Optional tag [0]. On a match, lenHolder receives the element length, and the integer
			// is decoded implicitly with that length.
			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 0, lenHolder, true))
			{
				minimum = new Asn1Integer();
				minimum.Decode(buffer,false, lenHolder.mValue);
	            // Negative bounds are rejected with a constraint-violation exception that carries
	            // the decoded value.
	            if (minimum.mValue < 0) {
	                throw new Asn1ConsVioException(ja.jc.ay(), 
	                     minimum.mValue);
	            }
	        }

			// Optional tag [1], decoded and range-checked the same way as the minimum.
			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 1, lenHolder, true))
			{
				maximum = new Asn1Integer();
				maximum.Decode(buffer,false, lenHolder.mValue);
	            if (maximum.mValue < 0) {
	                throw new Asn1ConsVioException(ja.jc.aZ(), 
	                     maximum.mValue);
	            }
	        }



	}

	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		// Each field's contents are written before its tag, so the buffer fills back to front.
		// Fields therefore go in reverse order (maximum, minimum, name) and their lengths are
		// summed here.
		int Asn1SizeCur = 0;

		int _aLen;

		if (maximum != null) {

            if (maximum.mValue < 0) {
                throw new Asn1ConsVioException(ja.jc.aZ(), 
                     maximum.mValue);
            }
			_aLen = maximum.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 1, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		// A zero minimum is left out entirely. Any other value is range-checked and written under
		// primitive tag [0].
		if (!minimum.Equals(0L)) {

            if (minimum.mValue < 0) {
                throw new Asn1ConsVioException(ja.jc.ay(), 
                     minimum.mValue);
            }
			_aLen = minimum.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 0, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		// The name is encoded with explicit tagging, so it carries its own tag.
		_aLen = base_.Encode(buffer, true);
		Asn1SizeCur += _aLen;

		// The SEQUENCE header is added only when explicitTagging is true, wrapping the total
		// length gathered so far.
		if (explicitTagging) {
			Asn1SizeCur += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, 
                Asn1SizeCur);
		}

		return Asn1SizeCur;

	}

	/// <summary>
	/// Prints the fields that are not null, one level deeper, between an opening line and a closing
	/// line at the current indent.
	/// </summary>
	public override void Print(TextWriter _out, System.String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + ja.jc.A());

		if (base_ != null) {
			base_.Print(_out, ja.jc.az(), _level + 1);
		}
		if (minimum != null) {
			minimum.Print(_out, ja.jc.BA(), _level + 1);
		}
		if (maximum != null) {
			maximum.Print(_out, ja.jc.Ba(), _level + 1);
		}

		Indent(_out, _level);
		_out.WriteLine(ja.jc.b());
	}

}

} // end namespace
