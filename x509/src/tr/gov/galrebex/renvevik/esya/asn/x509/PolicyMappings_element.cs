/*
 * Represents a SEQUENCE of exactly two object identifiers, issuerDomainPolicy then
 * subjectDomainPolicy, both required. Decode clears them and then demands universal tag 6 for each
 * in that order, throwing Asn1MissingRequiredException if either is missing; Encode writes subject
 * before issuer so the output keeps issuer first, and neither field may be null there. Equality
 * and hashing are field by field.
 */
using System;
using System.IO;
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PolicyMappings_element : Asn1Type  {

    // Static initializer
    static PolicyMappings_element() {
        Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }


    // Variables

    public Asn1ObjectIdentifier issuerDomainPolicy;
    public Asn1ObjectIdentifier subjectDomainPolicy;

    // Constructors

    public PolicyMappings_element () {
        Init();
    }

    public PolicyMappings_element (Asn1ObjectIdentifier issuerDomainPolicy_, Asn1ObjectIdentifier subjectDomainPolicy_) {
        issuerDomainPolicy = issuerDomainPolicy_;
        subjectDomainPolicy = subjectDomainPolicy_;
    }

    /// <summary>
    /// Each int array lists the arcs of one identifier.
    /// </summary>
    public PolicyMappings_element (int[] issuerDomainPolicy_, int[] subjectDomainPolicy_) {
        issuerDomainPolicy = new Asn1ObjectIdentifier(issuerDomainPolicy_);
        subjectDomainPolicy = new Asn1ObjectIdentifier(subjectDomainPolicy_);
    }


    // Methods

    public void Init() {
        issuerDomainPolicy = null;
        subjectDomainPolicy = null;
    }

    public override bool Equals(Object obj) {
        // A null field equals only a null; otherwise the identifier's own Equals decides, field by
        // field.
        if (this == obj)
            return true;
        if (!(obj is PolicyMappings_element))
            return false;
        PolicyMappings_element that = (PolicyMappings_element)obj;
        if (issuerDomainPolicy == null) {
            if (that.issuerDomainPolicy != null)
                return false;
        } else if (!issuerDomainPolicy.Equals(that.issuerDomainPolicy))
            return false;
        if (subjectDomainPolicy == null) {
            if (that.subjectDomainPolicy != null)
                return false;
        } else if (!subjectDomainPolicy.Equals(that.subjectDomainPolicy))
            return false;
        return true;
    }


    public override int GetHashCode() {
        // With hashes i and s the result is 961+31i+s, so swapping the two identifiers generally
        // changes the hash.
        int hc = 1;
        if (issuerDomainPolicy != null)
            hc = 31 * hc + issuerDomainPolicy.GetHashCode();
        if (subjectDomainPolicy != null)
            hc = 31 * hc + subjectDomainPolicy.GetHashCode();

        return hc;
    }


    public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength) {
        int cumulativeLength = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;
        // After a throw on a missing second identifier the first is set and the second is null; a
        // missing first leaves both null.
        Init();
        Asn1BerDecodeContext lcxt = new Asn1BerDecodeContext(buffer, cumulativeLength);

        IntHolder elemLen = new IntHolder();
        if (lcxt.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, elemLen, false))
        {
            issuerDomainPolicy = new Asn1ObjectIdentifier();
            issuerDomainPolicy.Decode(buffer, true, elemLen.mValue);
        }
        else
        {
            throw new Asn1MissingRequiredException(buffer);
        }
        // The same tag is matched again; only its position makes this the subject policy.
        if (lcxt.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, elemLen, false))
        {
            subjectDomainPolicy = new Asn1ObjectIdentifier();
            subjectDomainPolicy.Decode(buffer, true, elemLen.mValue);
        }
        else
        {
            throw new Asn1MissingRequiredException(buffer);
        }
    }


    public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging) {
        int totalLength = 0;
        int encodedLength;

        // Written in reverse field order; both fields must be set, since the parameterless
        // constructor leaves them null until Decode or assignment.
        encodedLength = subjectDomainPolicy.Encode(buffer, true);
        totalLength += encodedLength;

        encodedLength = issuerDomainPolicy.Encode(buffer, true);
        totalLength += encodedLength;

        if (explicitTagging)
            totalLength += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, totalLength);

        return totalLength;
    }


    public override void Print(TextWriter _out, string _varName, int _level) {
        // Prints "name {", each present identifier one level deeper, then "}".
        Indent(_out, _level);
        _out.WriteLine(_varName + " {");
        if (issuerDomainPolicy != null) {
            issuerDomainPolicy.Print(_out, "issuerDomainPolicy", _level + 1);
        }
        if (subjectDomainPolicy != null) {
            subjectDomainPolicy.Print(_out, "subjectDomainPolicy", _level + 1);
        }
        Indent(_out, _level); _out.WriteLine("}");

    }
}
}
