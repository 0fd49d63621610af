/*
 * Models a SEQUENCE of a required object identifier followed by an optional list of qualifiers,
 * with BER decode and encode, value equality and an indented dump. Decode resets both fields,
 * insists on the identifier (universal tag 6) and reads the qualifier SEQUENCE (universal tag 16)
 * only if it comes next, leaving per-item work to PolicyInformation_policyQualifiers. Encode walks
 * the same elements in reverse and needs policyIdentifier set.
 */
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PolicyInformation : Asn1Type  {

    // Static initializer
    static PolicyInformation() {
        Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }


    // Variables

    public Asn1ObjectIdentifier policyIdentifier;
    public PolicyInformation_policyQualifiers policyQualifiers;

    // Constructors

    public PolicyInformation () {
        Init();
    }

    public PolicyInformation (Asn1ObjectIdentifier policyIdentifier_, PolicyInformation_policyQualifiers policyQualifiers_) {
        policyIdentifier = policyIdentifier_;
        policyQualifiers = policyQualifiers_;
    }

    /// <summary>
    /// Leaves policyQualifiers null, so the qualifier list is omitted when encoding.
    /// </summary>
    public PolicyInformation (Asn1ObjectIdentifier policyIdentifier_) {
        policyIdentifier = policyIdentifier_;
    }

    /// <summary>
    /// Builds the identifier from its arcs, one int per arc.
    /// </summary>
    public PolicyInformation (int[] policyIdentifier_, PolicyInformation_policyQualifiers policyQualifiers_) {
        policyIdentifier = new Asn1ObjectIdentifier(policyIdentifier_);
        policyQualifiers = policyQualifiers_;
    }

    public PolicyInformation (int[] policyIdentifier_) {
        policyIdentifier = new Asn1ObjectIdentifier(policyIdentifier_);
    }


    // Methods

    public void Init() {
        policyIdentifier = null;
        policyQualifiers = null;
    }

    public override bool Equals(Object obj) {
        if (this == obj)
            return true;
        if (!(obj is PolicyInformation))
            return false;
        PolicyInformation that = (PolicyInformation)obj;
        if (policyIdentifier == null) {
            if (that.policyIdentifier != null)
                return false;
        } else if (!policyIdentifier.Equals(that.policyIdentifier))
            return false;
        if (policyQualifiers == null) {
            if (that.policyQualifiers != null)
                return false;
        } else if (!policyQualifiers.Equals(that.policyQualifiers))
            return false;
        return true;
    }


    /// <summary>
    /// Identifier hash p alone gives 31+p; with a qualifier list hashing to q the result is
    /// 961+31p+q.
    /// </summary>
    public override int GetHashCode() {
        int hc = 1;
        if (policyIdentifier != null)
            hc = 31 * hc + policyIdentifier.GetHashCode();
        if (policyQualifiers != null)
            hc = 31 * hc + policyQualifiers.GetHashCode();

        return hc;
    }


    public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength) {
        int cumulativeLength = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
        Init();
        Asn1BerDecodeContext lcxt = new Asn1BerDecodeContext(buffer, cumulativeLength);

        IntHolder elemLen = new IntHolder();
        // The identifier comes first and cannot be skipped: any other tag here raises
        // Asn1MissingRequiredException.
        if (lcxt.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, elemLen, false))
        {
            policyIdentifier = new Asn1ObjectIdentifier();
            policyIdentifier.Decode(buffer, true, elemLen.mValue);
        }
        else
        {
            throw new Asn1MissingRequiredException(buffer);
        }
        // Only a constructed universal SEQUENCE at this point is taken as the qualifier list;
        // otherwise policyQualifiers stays null from Init.
        if (lcxt.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.CONS, 16, elemLen, false))
        {
            policyQualifiers = new PolicyInformation_policyQualifiers();
            policyQualifiers.Decode(buffer, true, elemLen.mValue);
        }
    }


    public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging) {
        int totalLength = 0;
        int encodedLength;

        // The optional list is written before the identifier, and the header last, so the output
        // reads identifier then qualifiers.
        if (policyQualifiers != null)
        {
            encodedLength = policyQualifiers.Encode(buffer, true);
            totalLength += encodedLength;
        }

        // No null check here: policyIdentifier must be set, which Decode and the identifier
        // constructors ensure but the default constructor does not.
        encodedLength = policyIdentifier.Encode(buffer, true);
        totalLength += encodedLength;

        if (explicitTagging)
            totalLength += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, totalLength);

        return totalLength;
    }


    public override void Print(TextWriter _out, string _varName, int _level) {
        Indent(_out, _level);
        _out.WriteLine(_varName + " {");
        if (policyIdentifier != null) {
            policyIdentifier.Print(_out, "policyIdentifier", _level + 1);
        }
        // The list prints its items itself, one level deeper than the opening brace.
        if (policyQualifiers != null) {
            policyQualifiers.Print(_out, "policyQualifiers", _level + 1);
        }
        Indent(_out, _level); _out.WriteLine("}");

    }
}
}
