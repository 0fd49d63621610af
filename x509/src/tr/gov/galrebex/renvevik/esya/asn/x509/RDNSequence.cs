using System;
using Com.Objsys.Asn1.Runtime;
using System.Collections;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    /// <summary>
    /// An ordered SEQUENCE OF RelativeDistinguishedName; unlike RelativeDistinguishedName it
    /// accepts zero elements.
    /// </summary>
    public class RDNSequence : Asn1Type
    {

        public RelativeDistinguishedName[] elements;

        static RDNSequence()
        {
            Asn1Type.SetKey2(_ExplicitValues._rtkey);
        }

        public RDNSequence()
        {
            elements = null;
        }

        /// <param name="_leng">The initial number of elements in the array.</param>
        public RDNSequence(int _leng)
        {
            elements = new RelativeDistinguishedName[_leng];
        }

        /// <param name="_values">The <c>elements</c> data.</param>
        public RDNSequence(RelativeDistinguishedName[] _values)
        {
            elements = _values;
        }

        /// <summary>
        /// Returns the number of <c>RelativeDistinguishedName</c> 
        /// elements in this <c>RDNSequence</c>.
        /// </summary>
        /// <returns>The number of <c>RelativeDistinguishedName</c> elements in this <c>RDNSequence</c>.</returns>
        public int getLength()
        {
            // Throws if elements is null, as it is after the default constructor.
            return elements.Length;
        }

        /// <summary> 
        /// Determines the equality of two <c>RDNSequence</c> objects
        /// </summary>
        /// <param name="_obj">Any <c>Object</c>.</param>
        /// <returns>True if <c>_obj</c> is the same as this <c>RDNSequence</c>
        ///	object and false otherwise.</returns>
        public override bool Equals(Object _obj)
        {
            if (this == _obj) return true;
            if (!(_obj is RDNSequence)) return false;

            RDNSequence _lv = (RDNSequence)_obj;
            RelativeDistinguishedName[] _rv = _lv.elements;
            if ((elements == null) && (_rv != null)) return false;
            if ((elements != null) && (_rv == null)) return false;
            if ((elements == null) && (_rv == null)) return true;
            if (elements.Length != _rv.Length) return false;
            for (int _i = 0; _i < elements.Length; _i++)
            {
                if ((elements[_i] == null) && (_rv[_i] != null))
                    return false;

                if ((_rv[_i] == null) && (elements[_i] != null))
                    return false;

                // Both entries are non-null by this point, since the two checks above returned on
                // a one-sided null.
                if ((_rv[_i] != null) || (elements[_i] != null))
                    if (!elements[_i].Equals(_rv[_i]))
                        return false;

            }

            return true;

        }// Equals

        /// <summary>
        /// Returns a hash code value for this object.
        /// </summary>
        /// <returns> A hash code value for this object.</returns>
        public override int GetHashCode()
        {

            // Null entries are skipped, so they add nothing to the hash; e.g. two entries with
            // hashes 5 and 7 give 31*(31*1+5)+7 = 1123.
            int _result = 1;

            if (elements != null)
            {
                for (int _i = 0; _i < elements.Length; _i++)
                {
                    if (elements[_i] != null)
                        _result = 31 * _result + elements[_i].GetHashCode();

                }
            }
            return _result;
        }

        public override void Decode(Asn1BerDecodeBuffer _b, bool _expTag, int _elmLen)
        {
            // With an implicit tag the caller has already read the tag and passes the content
            // length in.
            int _vlen = (_expTag == true) ? MatchTag(_b, Asn1Tag.SEQUENCE) : _elmLen;


            ArrayList arrayList = new ArrayList();

            Asn1BerDecodeContext _c = new Asn1BerDecodeContext(_b, _vlen);
            RelativeDistinguishedName _val;

            // Reads entries until the content length is used up; the zero length passed below is
            // ignored because each entry reads its own explicit tag.
            while (!_c.Expired())
            {

                _val = new RelativeDistinguishedName();
                _val.Decode(_b, true, 0);
                arrayList.Add(_val);

            }
            // set array length
            elements = new RelativeDistinguishedName[arrayList.Count];
            Asn1Util.ToArray(arrayList, elements);

        }

        public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
        {
            int _totLen = 0;           // total length of components encoded so far

            int _encLen;

            // The encode buffer fills from the end, so walking backwards leaves the entries in
            // their original order.
            for (int _i = elements.Length - 1; _i >= 0; _i--)
            {
                _encLen = elements[_i].Encode(_b, true);
                _totLen += _encLen;
            }


            if (_expTag == true)
            {
                // The SEQUENCE header goes on last because its length must cover all entries
                // already written.
                int _expLen = _b.EncodeTagAndLength(Asn1Tag.SEQUENCE, _totLen);
                _totLen += _expLen;
            }

            return _totLen;

        }

        /// <summary> 
        /// Prints this <c>RDNSequence</c> object.
        /// </summary>
        /// <param name="_out">The output <c>TextWriter</c> stream.</param>		
        /// <param name="_varName">Name of the variable for this <c>RDNSequence</c> object.</param>		
        /// <param name="_level">The indentation level to use.</param>
        public override void Print(System.IO.TextWriter _out, String _varName, int _level)
        {
            if (elements != null)
            {
                for (int _i = 0; _i < elements.Length; _i++)
                {
                    // Each entry prints as name.index at the same indent level, e.g. "subject.0".
                    String _itemVarName = _varName + "." + _i + "";
                    elements[_i].Print(_out, _itemVarName, _level);

                }
            }

        }


    }

}
