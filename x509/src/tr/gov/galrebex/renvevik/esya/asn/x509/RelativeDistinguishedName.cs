using System;
using Com.Objsys.Asn1.Runtime;
using System.Collections;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    /// <summary>
    /// A SET OF AttributeTypeAndValue that must hold at least one element, checked on both decode
    /// and encode.
    /// </summary>
    public class RelativeDistinguishedName : Asn1Type
    {

        public AttributeTypeAndValue[] elements;

        static RelativeDistinguishedName()
        {
            Asn1Type.SetKey2(_ExplicitValues._rtkey);
        }

        public RelativeDistinguishedName()
        {
            elements = null;
        }

        /// <param name="_leng">The initial number of elements in the array.</param>
        public RelativeDistinguishedName(int _leng)
        {
            elements = new AttributeTypeAndValue[_leng];
        }

        /// <param name="_values">The <c>elements</c> data.</param>
        public RelativeDistinguishedName(AttributeTypeAndValue[] _values)
        {
            elements = _values;
        }


        /// <summary> 
        /// Determines the equality of two <c>RelativeDistinguishedName</c> objects
        /// </summary>
        /// <param name="_obj">Any <c>Object</c>.</param>
        /// <returns>True if <c>_obj</c> is the same as this <c>RelativeDistinguishedName</c>
        ///	object and false otherwise.</returns>
        public override bool Equals(Object _obj)
        {
            if (this == _obj) return true;
            if (!(_obj is RelativeDistinguishedName)) return false;

            RelativeDistinguishedName _lv = (RelativeDistinguishedName)_obj;
            AttributeTypeAndValue[] _rv = _lv.elements;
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
            // With implicit tagging the caller has already read the SET tag and supplies the
            // length.
            int _vlen = (_expTag == true) ? MatchTag(_b, Asn1Tag.SET) : _elmLen;


            ArrayList arrayList = new ArrayList();

            Asn1BerDecodeContext _c = new Asn1BerDecodeContext(_b, _vlen);
            AttributeTypeAndValue _val;

            // Entries decode with their own tags until the SET content is used up.
            while (!_c.Expired())
            {

                _val = new AttributeTypeAndValue();
                _val.Decode(_b, true, 0);
                arrayList.Add(_val);

            }
            // set array length
            elements = new AttributeTypeAndValue[arrayList.Count];
            Asn1Util.ToArray(arrayList, elements);

            // check size constraints
            if (elements.Length < 1)
                throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);

        }

        public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
        {
            int _totLen = 0;           // total length of components encoded so far

            // A null elements array throws here rather than raising the constraint error.
            if (elements.Length < 1)
                throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);

            int _encLen;
            /*
             * DER-encoding SET OF consists in encoding each value option
             * separately, sorting the resulting encodings in ascending order, and
             * concatenating them.
             */
            Asn1BerEncodeBuffer _origBuf = _b; // reference to original encode buffer
            // Each entry is encoded into a scratch DER buffer so its bytes can be copied and
            // compared on their own.
            _b = new Asn1DerEncodeBuffer();
            Asn1OctetString[] _encodings = new Asn1OctetString[elements.Length];
            // sort order is DER-encoding, order values and encode separately
            for (int _i = elements.Length - 1; _i >= 0; _i--)
            {
                _encLen = elements[_i].Encode(_b, true);
                // The total counts each entry once here; the sorted copies written later have the
                // same total length.
                _totLen += _encLen;
                // MsgCopy takes this entry's bytes before Reset clears the scratch buffer for the
                // next one.
                _encodings[_i] = new Asn1OctetString(_b.MsgCopy);
                _b.Reset();

            }
            // reset to original encode buffer								
            _b = _origBuf;
            // sort
            Array.Sort(_encodings);

            // Since encoding order doesn't matter at this point,
            // we append them to the buffer
            for (int _i = elements.Length - 1; _i >= 0; _i--)
                _encodings[_i].Encode(_b, false);


            if (_expTag == true)
            {
                // The SET header comes last so its length covers all the sorted entries.
                int _expLen = _b.EncodeTagAndLength(Asn1Tag.SET, _totLen);
                _totLen += _expLen;
            }

            return _totLen;

        }

        /// <summary> 
        /// Prints this <c>RelativeDistinguishedName</c> object.
        /// </summary>
        /// <param name="_out">The output <c>TextWriter</c> stream.</param>		
        /// <param name="_varName">Name of the variable for this <c>RelativeDistinguishedName</c> object.</param>		
        /// <param name="_level">The indentation level to use.</param>
        public override void Print(System.IO.TextWriter _out, String _varName, int _level)
        {
            if (elements != null)
            {
                for (int _i = 0; _i < elements.Length; _i++)
                {
                    String _itemVarName = _varName + "." + _i + "";
                    elements[_i].Print(_out, _itemVarName, _level);

                }
            }

        }





    }

}
