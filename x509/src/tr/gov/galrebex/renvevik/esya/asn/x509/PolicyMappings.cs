/*
 * Decodes, encodes, compares and prints a non-empty SEQUENCE OF PolicyMappings_element, each
 * element a pair of object identifiers. Decode gathers elements until the enclosing length runs
 * out and rejects a list of zero; Encode makes the same check before writing elements from last to
 * first and, if asked, the outer SEQUENCE header. Equality and hashing walk the array position by
 * position.
 */
using System;
using System.IO;
using System.Collections;
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PolicyMappings : Asn1Type  {

    // Static initializer
    static PolicyMappings() {
        Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }


    // Variables
    public PolicyMappings_element[] elements;


    // Constructors

    public PolicyMappings () {
        elements = null;
    }


    /// <summary>
    /// An array of numRecords nulls; every slot must hold an element before Encode or Print
    /// dereferences it.
    /// </summary>
    public PolicyMappings (int numRecords) {
        elements = new PolicyMappings_element[numRecords];
    }

    public PolicyMappings (PolicyMappings_element[] elements_) {
        elements = elements_;
    }

    /// <summary>
    /// Needs a non-null array; the parameterless constructor leaves it null.
    /// </summary>
    public int getLength() {
        return elements.Length;
    }

    // Methods

    public override bool Equals(Object obj) {
        // Null arrays equal only each other; otherwise equal length and pairwise equal slots, with
        // nulls matching only nulls.
        if (this == obj)
            return true;
        if (!(obj is PolicyMappings))
            return false;

        PolicyMappings_element[] that = ((PolicyMappings)obj).elements;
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
            if (that[i] != null || this.elements[i] != null)
            {
                if (!this.elements[i].Equals(that[i]))
                    return false;
            }
        }

        return true;
    }


    public override int GetHashCode() {
        // Present elements fold in as 31*hc + h, e.g. two elements with hashes a and b give
        // 961+31a+b; null slots add nothing.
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
        // A caller that has already consumed an outer tag passes false and the content length in
        // implicitLength.
        int cumulativeLength = explicitTagging ? MatchTag(buffer, Asn1Tag.SEQUENCE) : implicitLength;

        ArrayList itemlist = new ArrayList();
        Asn1BerDecodeContext lcxt = new Asn1BerDecodeContext(buffer, cumulativeLength);
        PolicyMappings_element _elem;

        while (!lcxt.Expired())
        {
            _elem = new PolicyMappings_element();
            // Each element matches its own SEQUENCE tag, so 0 is passed as the length hint.
            _elem.Decode(buffer, true, 0);
            itemlist.Add(_elem);
        }
        elements = new PolicyMappings_element[itemlist.Count];
        Asn1Util.ToArray(itemlist, elements);

        // Rejects a mapping list with no elements after decoding completes.
        if (elements.Length < 1)
        {
            throw new Asn1ConsVioException("encode.PolicyMappings.elements",  elements.Length);
        }
    }


    public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging) {
        int totalLength = 0;
        int encodedLength;

        if (elements.Length < 1)
        {
            throw new Asn1ConsVioException("encode.PolicyMappings.elements",  elements.Length);
        }

        // Writing from the end keeps the elements in array order once the header is placed in
        // front.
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
                // Items print as name[0], name[1] and so on at the same level, with no enclosing
                // braces.
                string _elem_varName = "" + _varName + "[" + i + "]";
                elements[i].Print(_out, _elem_varName, _level);
            }
        }
    }


}
}
