/*
 * Wraps an array of PolicyQualifierInfo as a SEQUENCE OF that must hold at least one item. Decode
 * reads items until the enclosing length is used up, copies the ArrayList into the array and
 * rejects an empty result; Encode rejects an empty array and writes items from last to first
 * before the optional SEQUENCE header. Equals and GetHashCode compare the array slot by slot.
 */
using System;
using System.IO;
using System.Collections;
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PolicyInformation_policyQualifiers : Asn1Type  {

    // Static initializer
    static PolicyInformation_policyQualifiers() {
        Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }


    // Variables
    public PolicyQualifierInfo[] elements;


    // Constructors

    public PolicyInformation_policyQualifiers () {
        elements = null;
    }


    /// <summary>
    /// Gives numRecords null slots; each must be filled before Encode or Print, which call into
    /// every element.
    /// </summary>
    public PolicyInformation_policyQualifiers (int numRecords) {
        elements = new PolicyQualifierInfo[numRecords];
    }

    public PolicyInformation_policyQualifiers (PolicyQualifierInfo[] elements_) {
        elements = elements_;
    }

    /// <summary>
    /// Throws if elements is null, as it is after the parameterless constructor.
    /// </summary>
    public int getLength() {
        return elements.Length;
    }

    // Methods

    public override bool Equals(Object obj) {
        // Two null arrays are equal, but null and an empty array are not; otherwise lengths must
        // match and each slot must be null on both sides or equal.
        if (this == obj)
            return true;
        if (!(obj is PolicyInformation_policyQualifiers))
            return false;

        PolicyQualifierInfo[] that = ((PolicyInformation_policyQualifiers)obj).elements;
        int i;

        if (this.elements == null && that != null)
            return false;
        if (this.elements != null && that == null)
            return false;
        if (this.elements == null && that == null)
            return true;

        if (this.elements.Length != that.Length)
            return false;

        for (i = 0; i < this.elements.Length; i++)
        {
            if (this.elements[i] == null && that[i] != null)
                return false;
            if (that[i] == null && this.elements[i] != null)
                return false;
            // Reached with both slots non-null, since the two checks above already returned on a
            // one-sided null.
            if (that[i] != null || this.elements[i] != null)
            {
                if (!this.elements[i].Equals(that[i]))
                    return false;
            }
        }

        return true;
    }


    public override int GetHashCode() {
        // Null slots are skipped, so [a, null] and [null, a] both give 31+h(a), while [a, b] gives
        // 961+31h(a)+h(b).
        int hc = 1;
        int size;

        if (elements != null)
        {
            size = elements.Length;
            for (int i = 0; i < size; i++)
            {
                if (elements[i] != null)
                    hc = 31 * hc + elements[i].GetHashCode();
            }
        }

        return hc;
    }


    public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength) {
        int cumulativeLength = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;

        ArrayList itemlist = new ArrayList();
        Asn1BerDecodeContext lcxt = new Asn1BerDecodeContext(buffer, cumulativeLength);
        PolicyQualifierInfo _elem;

        // Items are read until the context reports the enclosing length used up, so no item count
        // is stored in the encoding.
        while (!lcxt.Expired())
        {
            _elem = new PolicyQualifierInfo();
            // Every item gets 0 as its length hint; with explicit tagging the item reads
            // its own length.
            _elem.Decode(buffer, true, 0);
            itemlist.Add(_elem);
        }
        elements = new PolicyQualifierInfo[itemlist.Count];
        Asn1Util.ToArray(itemlist, elements);

        // Checked after collecting, so a SEQUENCE with no contents fails here rather than yielding
        // a zero-length array.
        if (elements.Length < 1)
        {
            throw new Asn1ConsVioException("encode.PolicyInformation_policyQualifiers.elements",  elements.Length);
        }
    }


    public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging) {
        int totalLength = 0;
        int encodedLength;

        // Throws on an empty array; a null array fails on this line before anything is written.
        if (elements.Length < 1)
        {
            throw new Asn1ConsVioException("encode.PolicyInformation_policyQualifiers.elements",  elements.Length);
        }

        // The last item is written first so that, with the header written after, the items come
        // out in array order.
        for (int i = elements.Length - 1; i >= 0; i--)
        {
            encodedLength = elements[i].Encode(buffer, true);
            totalLength += encodedLength;
        }


        if (explicitTagging)
            totalLength += buffer.EncodeTagAndLength(Asn1Tag.SEQUENCE, totalLength);

        return totalLength;
    }

    public override void Print(TextWriter _out, string _varName, int _level) {

        if (elements != null)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                // Each item is labelled name[i], e.g. policyQualifiers[0], and printed at the
                // caller's level with no braces around the list.
                string _elem_varName = "" + _varName + "[" + i + "]";
                elements[i].Print(_out, _elem_varName, _level);
            }
        }
    }


}
}
