/*
 * Reads and writes an issuing distribution point record in BER: an optional distribution point
 * name, optional reason flags and four flags that default to false. Decode reads the SEQUENCE
 * header when tagging is explicit and resets every field through Init. It then tries each context
 * tag [0] to [5] once in turn and checks that each field used exactly the length its tag declared.
 * Encode works the other way: it writes present fields backwards into a buffer that grows from its
 * end, skipping false flags and null references, and then adds the SEQUENCE header. Equals,
 * GetHashCode and Print all visit the same six fields, treating a null field as absent.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;



/// <summary>
/// Every field is optional; the four booleans default to false and are left out of the encoding
/// when false.
/// </summary>
public class IssuingDistributionPoint : Asn1Type {
	/// <summary>
	/// Null means absent; when present it is nested inside a constructed [0] tag rather than
	/// retagged.
	/// </summary>
	public DistributionPointName distributionPoint;
	public Asn1Boolean onlyContainsUserCerts;
	public Asn1Boolean onlyContainsCACerts;
	/// <summary>
	/// Unlike the booleans this field has no default value, so absence is shown only by null, both
	/// when decoding and when encoding.
	/// </summary>
	public ReasonFlags onlySomeReasons;
	public Asn1Boolean indirectCRL;
	public Asn1Boolean onlyContainsAttributeCerts;

	/// <summary>
	/// Runs once, before the type is first used, so this runtime call happens before any instance
	/// encodes or decodes.
	/// </summary>
	static IssuingDistributionPoint() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

	/// <summary>
	/// Starts from the defaults: false booleans, null distributionPoint and onlySomeReasons.
	/// </summary>
	public IssuingDistributionPoint() {
		Init();
	}

	/// <summary>
	/// Stores each reference as given, including null; a null boolean passed here makes Encode
	/// throw later, because Encode calls Equals on every boolean field.
	/// </summary>
	public IssuingDistributionPoint(
		DistributionPointName distributionPoint_,
		Asn1Boolean onlyContainsUserCerts_, 
		Asn1Boolean onlyContainsCACerts_, 
		ReasonFlags onlySomeReasons_, 
		Asn1Boolean indirectCRL_, 
		Asn1Boolean onlyContainsAttributeCerts_) {

		distributionPoint = distributionPoint_;
		onlyContainsUserCerts = onlyContainsUserCerts_;
		onlyContainsCACerts = onlyContainsCACerts_;
		onlySomeReasons = onlySomeReasons_;
		indirectCRL = indirectCRL_;
		onlyContainsAttributeCerts = onlyContainsAttributeCerts_;
	}

	/// <summary>
	/// Wraps each bool, so none of the booleans is null after this constructor.
	/// </summary>
	public IssuingDistributionPoint(
		DistributionPointName distributionPoint_,
		bool onlyContainsUserCerts_, 
		bool onlyContainsCACerts_, 
		ReasonFlags onlySomeReasons_, 
		bool indirectCRL_, 
		bool onlyContainsAttributeCerts_) {

		distributionPoint = distributionPoint_;
		onlyContainsUserCerts = new Asn1Boolean (onlyContainsUserCerts_);
		onlyContainsCACerts = new Asn1Boolean (onlyContainsCACerts_);
		onlySomeReasons = onlySomeReasons_;
		indirectCRL = new Asn1Boolean (indirectCRL_);
		onlyContainsAttributeCerts = new Asn1Boolean (onlyContainsAttributeCerts_);
	}

	/// <summary>
	/// Shared by the parameterless constructor and Decode; setting the booleans to false rather
	/// than null keeps the Equals(false) checks in Encode from failing on a fresh object.
	/// </summary>
	public void Init() {
		distributionPoint = null;
		onlyContainsUserCerts = new Asn1Boolean (false);
		onlyContainsCACerts = new Asn1Boolean (false);
		onlySomeReasons = null;
		indirectCRL = new Asn1Boolean (false);
		onlyContainsAttributeCerts = new Asn1Boolean (false);
	}

	/// <summary>
	/// Each field counts as equal only if both sides are null or the field's own Equals agrees; the
	/// first mismatch returns false without checking the rest.
	/// </summary>
	public override bool Equals(Object obj) 
	{
		if (this == obj)
		{
			return true;
		}
		if (!(obj is IssuingDistributionPoint)) {
			return false;
		}
		IssuingDistributionPoint rhs = (IssuingDistributionPoint)obj;

		if (this.distributionPoint == null) {
			if (rhs.distributionPoint != null) {
				return false;
			}
		}
		else if (!this.distributionPoint.Equals(rhs.distributionPoint)) {
			return false;
		}

		if (this.onlyContainsUserCerts == null) {
			if (rhs.onlyContainsUserCerts != null) {
				return false;
			}
		}
		else if (!this.onlyContainsUserCerts.Equals(rhs.onlyContainsUserCerts)) {
			return false;
		}

		if (this.onlyContainsCACerts == null) {
			if (rhs.onlyContainsCACerts != null) {
				return false;
			}
		}
		else if (!this.onlyContainsCACerts.Equals(rhs.onlyContainsCACerts)) {
			return false;
		}

		if (this.onlySomeReasons == null) {
			if (rhs.onlySomeReasons != null) {
				return false;
			}
		}
		else if (!this.onlySomeReasons.Equals(rhs.onlySomeReasons)) {
			return false;
		}

		if (this.indirectCRL == null) {
			if (rhs.indirectCRL != null) {
				return false;
			}
		}
		else if (!this.indirectCRL.Equals(rhs.indirectCRL)) {
			return false;
		}

		if (this.onlyContainsAttributeCerts == null) {
			if (rhs.onlyContainsAttributeCerts != null) {
				return false;
			}
		}
		else if (!this.onlyContainsAttributeCerts.Equals(rhs.onlyContainsAttributeCerts)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Folds each non-null field into the result with a factor of 31, in field order; with every
	/// field null the result stays 1. Objects equal under Equals have the same null pattern and so
	/// hash alike.
	/// </summary>
	public override int GetHashCode() {
		int result = 1;
		if (this.distributionPoint != null) {
			result = 31 * result + this.distributionPoint.GetHashCode();
		}

		if (this.onlyContainsUserCerts != null) {
			result = 31 * result + this.onlyContainsUserCerts.GetHashCode();
		}

		if (this.onlyContainsCACerts != null) {
			result = 31 * result + this.onlyContainsCACerts.GetHashCode();
		}

		if (this.onlySomeReasons != null) {
			result = 31 * result + this.onlySomeReasons.GetHashCode();
		}

		if (this.indirectCRL != null) {
			result = 31 * result + this.indirectCRL.GetHashCode();
		}

		if (this.onlyContainsAttributeCerts != null) {
			result = 31 * result + this.onlyContainsAttributeCerts.GetHashCode();
		}

		return result;
	}

	public override void Decode(Asn1BerDecodeBuffer buffer,
				   bool explicitTagging, int implicitLength)
	{
		// MatchTag consumes the SEQUENCE tag and length and returns the content length; with
		// implicit tagging the caller has already consumed them.
		int len = explicitTagging ?
			MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
		// Resets to defaults so fields missing from the input read as false or null, not as values
		// from before.
		Init();

		// The context limits tag matching to the len bytes of this sequence, so an element after
		// the sequence is never taken as one of its fields.
		Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, len);
		IntHolder lenHolder = new IntHolder();

			// distributionPoint is tagged [0] explicitly because it is itself a CHOICE; the other
			// fields carry implicit [1] to [5] tags.
			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.CONSTRUCTED, 0, lenHolder, true))
			{
		        // The bytes consumed are measured so that content shorter or longer than the tag's
		        // length is rejected.
		        int startByteCount = buffer.ByteCount;
				distributionPoint = new DistributionPointName();
				distributionPoint.Decode(buffer,false, lenHolder.mValue);
		        // Indefinite-length content has no fixed count to check against.
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    // For example, a [0] tag declaring 12 bytes whose content decodes in 10 bytes
                    // ends up here.
                    throw new Asn1InvalidLengthException();
                }
	        }

			// Only the primitive form of [1] matches.
			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 1, lenHolder, true))
			{
		        // The same start-count and length check as for [0]; a [1] whose boolean content
		        // does not fill exactly its declared length is rejected.
		        int startByteCount = buffer.ByteCount;
				onlyContainsUserCerts = new Asn1Boolean();
				onlyContainsUserCerts.Decode(buffer,false, lenHolder.mValue);
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    throw new Asn1InvalidLengthException();
                }
	        }

			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 2, lenHolder, true))
			{
		        int startByteCount = buffer.ByteCount;
				onlyContainsCACerts = new Asn1Boolean();
				onlyContainsCACerts.Decode(buffer,false, lenHolder.mValue);
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    throw new Asn1InvalidLengthException();
                }
	        }

			// ReasonFlags is a BIT STRING under implicit tag [3], so its own tag is not read.
			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 3, lenHolder, true))
			{
		        // Null stays in place if [3] is absent, so Encode will skip it too.
		        int startByteCount = buffer.ByteCount;
				onlySomeReasons = new ReasonFlags();
				onlySomeReasons.Decode(buffer,false, lenHolder.mValue);
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    throw new Asn1InvalidLengthException();
                }
	        }

			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 4, lenHolder, true))
			{
		        int startByteCount = buffer.ByteCount;
				indirectCRL = new Asn1Boolean();
				indirectCRL.Decode(buffer,false, lenHolder.mValue);
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    throw new Asn1InvalidLengthException();
                }
	        }

			if (context.MatchElemTag(
				Asn1Tag.CONTEXT_SPECIFIC, Asn1Tag.PRIMITIVE, 5, lenHolder, true))
			{
		        int startByteCount = buffer.ByteCount;
				onlyContainsAttributeCerts = new Asn1Boolean();
				onlyContainsAttributeCerts.Decode(buffer,false, lenHolder.mValue);
		        if (buffer.ByteCount - startByteCount != 
                    lenHolder.mValue && lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
		        {
                    throw new Asn1InvalidLengthException();
                }
	        }



	}

	/// <summary>
	/// Fields are written backwards, [5] first, so they come out in ascending tag order.
	/// </summary>
	public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
	{
		// Running total of bytes written by this call; the caller uses the return value as the
		// length when it wraps this value in a tag of its own.
		int Asn1SizeCur = 0;

		int _aLen;

		// DER leaves out a field equal to its default; a null boolean field throws here, so they
		// must stay set.
		if (!onlyContainsAttributeCerts.Equals(false)) {

			// Encode with false writes only the content bytes; the tag and length are prefixed
			// next. A true flag has 1 content byte, and the [5] tag and its length take 1 byte
			// each, so _aLen ends as 3.
			_aLen = onlyContainsAttributeCerts.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 5, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		if (!indirectCRL.Equals(false)) {

			_aLen = indirectCRL.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 4, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		// No default applies here, so any non-null value is written, even an empty one.
		if (onlySomeReasons != null) {

			_aLen = onlySomeReasons.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 3, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		if (!onlyContainsCACerts.Equals(false)) {

			_aLen = onlyContainsCACerts.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 2, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		if (!onlyContainsUserCerts.Equals(false)) {

			_aLen = onlyContainsUserCerts.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.PRIMITIVE, 1, _aLen);
			Asn1SizeCur += _aLen;
		}


	

		if (distributionPoint != null) {

			// The choice keeps its own tag, so it is wrapped in a constructed [0] rather than
			// retagged.
			_aLen = distributionPoint.Encode(buffer, false);
			_aLen += buffer.EncodeTagAndLength(Asn1Tag.CONTEXT_SPECIFIC, 
                Asn1Tag.CONSTRUCTED, 0, _aLen);
			Asn1SizeCur += _aLen;
		}


		// When false, only the content is written and the returned size lets the caller add its
		// own implicit tag in front.
		if (explicitTagging) {
			Asn1SizeCur += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, 
                Asn1SizeCur);
		}

		return Asn1SizeCur;

	}

	/// <summary>
	/// Writes a header line with the given name, then each non-null field one level deeper, then a
	/// closing line at the starting level.
	/// </summary>
	public override void Print(TextWriter _out, System.String _varName, int _level)
	{
		Indent(_out, _level);
		_out.WriteLine(_varName + ja.jc.A());

		if (distributionPoint != null) {
			distributionPoint.Print(_out, ja.jc.ak(), _level + 1);
		}
		if (onlyContainsUserCerts != null) {
			onlyContainsUserCerts.Print(_out, ja.jc.BB(), _level + 1);
		}
		if (onlyContainsCACerts != null) {
			onlyContainsCACerts.Print(_out, ja.jc.Bb(), _level + 1);
		}
		if (onlySomeReasons != null) {
			onlySomeReasons.Print(_out, ja.jc.BC(), _level + 1);
		}
		if (indirectCRL != null) {
			indirectCRL.Print(_out, ja.jc.Bc(), _level + 1);
		}
		if (onlyContainsAttributeCerts != null) {
			onlyContainsAttributeCerts.Print(_out, ja.jc.BD(), _level + 1);
		}

		Indent(_out, _level);
		_out.WriteLine(ja.jc.b());
	}

}

} // end namespace
