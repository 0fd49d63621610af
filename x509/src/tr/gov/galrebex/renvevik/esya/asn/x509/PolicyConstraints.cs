/*
 * Holds a SEQUENCE of two optional non-negative integers under implicit context tags [0]
 * (requireExplicitPolicy) and [1] (inhibitPolicyMapping), with BER decode and encode, value
 * equality and an indented dump. Decode clears both fields and then reads each tag only if it is
 * next; Encode writes the fields in reverse and adds the SEQUENCE header last, returning the byte
 * count. Both directions reject a negative value with Asn1ConsVioException. A null field means the
 * element is absent, and Encode, Print, Equals and GetHashCode all skip it.
 */
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PolicyConstraints : Asn1Type  {

    // Static initializer
    static PolicyConstraints() {
        Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }


    // Variables

    public Asn1Integer requireExplicitPolicy;
    /// <summary>
    /// Either field may be null, meaning that element is left out of the encoding.
    /// </summary>
    public Asn1Integer inhibitPolicyMapping;

    // Constructors

    public PolicyConstraints () {
        Init();
    }

    public PolicyConstraints (Asn1Integer requireExplicitPolicy_, Asn1Integer inhibitPolicyMapping_) {
        requireExplicitPolicy = requireExplicitPolicy_;
        inhibitPolicyMapping = inhibitPolicyMapping_;
    }

    /// <summary>
    /// Wraps plain longs, e.g. (0, 5) gives [0] = 0 and [1] = 5; a negative value is accepted here
    /// but makes Encode throw.
    /// </summary>
    public PolicyConstraints (long requireExplicitPolicy_, long inhibitPolicyMapping_) {
        requireExplicitPolicy = new Asn1Integer(requireExplicitPolicy_);
        inhibitPolicyMapping = new Asn1Integer(inhibitPolicyMapping_);
    }


    // Methods

    public void Init() {
        requireExplicitPolicy = null;
        inhibitPolicyMapping = null;
    }

    public override bool Equals(Object obj) {
        // Each field matches only if both sides are null or the non-null side's Equals accepts the
        // other.
        if (this == obj)
            return true;
        if (!(obj is PolicyConstraints))
            return false;
        PolicyConstraints that = (PolicyConstraints)obj;
        if (requireExplicitPolicy == null) {
            if (that.requireExplicitPolicy != null)
                return false;
        } else if (!requireExplicitPolicy.Equals(that.requireExplicitPolicy))
            return false;
        if (inhibitPolicyMapping == null) {
            if (that.inhibitPolicyMapping != null)
                return false;
        } else if (!inhibitPolicyMapping.Equals(that.inhibitPolicyMapping))
            return false;
        return true;
    }


    public override int GetHashCode() {
        // Starts at 1 and folds in each present field as 31*hc + h: with field hashes a and b the
        // result is 31*(31+a)+b = 961+31a+b, and with both null it stays 1. A lone field gives
        // 31+h whichever field it is, so such objects can share a hash while Equals still tells
        // them apart.
        int hc = 1;
        if (requireExplicitPolicy != null)
            hc = 31 * hc + requireExplicitPolicy.GetHashCode();
        if (inhibitPolicyMapping != null)
            hc = 31 * hc + inhibitPolicyMapping.GetHashCode();

        return hc;
    }


    public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength) {
        // With explicit tagging the outer SEQUENCE tag is matched here and its length bounds the
        // contents; otherwise the caller's implicitLength does.
        int cumulativeLength = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
        // Clearing first makes an absent optional element end up null instead of keeping a value
        // from an earlier decode.
        Init();
        Asn1BerDecodeContext lcxt = new Asn1BerDecodeContext(buffer, cumulativeLength);

        IntHolder elemLen = new IntHolder();
        // Optional [0]: if the next tag is not context 0 nothing is read and the field stays null.
        if (lcxt.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.PRIM, 0, elemLen, true))
        {
            requireExplicitPolicy = new Asn1Integer();
            // false because the context tag stands in for the INTEGER tag, so only elemLen.mValue
            // content bytes are read.
            requireExplicitPolicy.Decode(buffer, false, elemLen.mValue);
            // A negative value, e.g. -1, is rejected right after it is decoded.
            if (requireExplicitPolicy.mValue < 0)
            {
                throw new Asn1ConsVioException("PolicyConstraints.requireExplicitPolicy", requireExplicitPolicy.mValue);
            }
        }
        if (lcxt.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.PRIM, 1, elemLen, true))
        {
            inhibitPolicyMapping = new Asn1Integer();
            inhibitPolicyMapping.Decode(buffer, false, elemLen.mValue);
            if (inhibitPolicyMapping.mValue < 0)
            {
                throw new Asn1ConsVioException("PolicyConstraints.inhibitPolicyMapping", inhibitPolicyMapping.mValue);
            }
        }
    }


    public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging) {
        int totalLength = 0;
        int encodedLength;

        // Fields are written last-to-first, [1] before [0] and the SEQUENCE header after both, so
        // the finished output reads header, [0], [1].
        if (inhibitPolicyMapping != null)
        {
            if (inhibitPolicyMapping.mValue < 0)
            {
                throw new Asn1ConsVioException("PolicyConstraints.inhibitPolicyMapping", inhibitPolicyMapping.mValue);
            }
            encodedLength = inhibitPolicyMapping.Encode(buffer, false);
            // The tag and length follow the content because the length is only known once the
            // value has been encoded.
            encodedLength += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.PRIM, 1, encodedLength);
            totalLength += encodedLength;
        }

        if (requireExplicitPolicy != null)
        {
            if (requireExplicitPolicy.mValue < 0)
            {
                throw new Asn1ConsVioException("PolicyConstraints.requireExplicitPolicy", requireExplicitPolicy.mValue);
            }
            encodedLength = requireExplicitPolicy.Encode(buffer, false);
            encodedLength += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.PRIM, 0, encodedLength);
            totalLength += encodedLength;
        }

        // When false the caller adds its own tag, and only the content length is returned.
        if (explicitTagging)
            totalLength += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, totalLength);

        return totalLength;
    }


    /// <summary>
    /// Prints "name {", each present field one level deeper, then "}"; absent fields produce no
    /// line.
    /// </summary>
    public override void Print(TextWriter _out, string _varName, int _level) {
        Indent(_out, _level);
        _out.WriteLine(_varName + " {");
        if (requireExplicitPolicy != null) {
            requireExplicitPolicy.Print(_out, "requireExplicitPolicy", _level + 1);
        }
        if (inhibitPolicyMapping != null) {
            inhibitPolicyMapping.Print(_out, "inhibitPolicyMapping", _level + 1);
        }
        Indent(_out, _level); _out.WriteLine("}");

    }
}
}
