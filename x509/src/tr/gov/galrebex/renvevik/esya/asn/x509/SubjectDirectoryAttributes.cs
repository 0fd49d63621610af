using System;
using Com.Objsys.Asn1.Runtime;
using System.Collections;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    /// <summary>
    /// A SEQUENCE OF Attribute that must hold at least one element; order is kept as given, with no
    /// DER sorting.
    /// </summary>
    public class SubjectDirectoryAttributes : Asn1Type
    {

        public Attribute[] elements;

        static SubjectDirectoryAttributes()
        {
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        public SubjectDirectoryAttributes()
        {
            elements = null;
        }

        /// <param name="_leng">The initial number of elements in the array.</param>
        public SubjectDirectoryAttributes(int _leng)
        {
            elements = new Attribute[_leng];
        }

        /// <param name="_values">The <c>elements</c> data.</param>
        public SubjectDirectoryAttributes(Attribute[] _values)
        {
            elements = _values;
        }


        /// <summary>
        /// Returns the number of <c>Attribute</c> 
        /// elements in this <c>SubjectDirectoryAttributes</c>.
        /// </summary>
        /// <returns>The number of <c>Attribute</c> elements in this <c>SubjectDirectoryAttributes</c>.</returns>
        public int getLength()
        {
            // Throws if elements is null, as it is after the default constructor.
            return elements.Length;
        }

        /// <summary> 
        /// Determines the equality of two <c>SubjectDirectoryAttributes</c> objects
        /// </summary>
        /// <param name="_obj">Any <c>Object</c>.</param>
        /// <returns>True if <c>_obj</c> is the same as this <c>SubjectDirectoryAttributes</c>
        ///	object and false otherwise.</returns>
        public override bool Equals(Object _obj)
        {
            if (this == _obj) return true;
            if (!(_obj is SubjectDirectoryAttributes)) return false;

            SubjectDirectoryAttributes _lv = (SubjectDirectoryAttributes)_obj;
            Attribute[] _rv = _lv.elements;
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
            int _vlen = (_expTag == true) ? MatchTag(_b, Asn1Tag.SEQUENCE) : _elmLen;


            ArrayList arrayList = new ArrayList();

            Asn1BerDecodeContext _c = new Asn1BerDecodeContext(_b, _vlen);
            Attribute _val;
            // Zero is ignored because each Attribute is decoded with its own explicit tag.

            while (!_c.Expired())
            {

                _val = new Attribute();
                _val.Decode(_b, true, 0);
                arrayList.Add(_val);

            }
            // set array length
            elements = new Attribute[arrayList.Count];
            Asn1Util.ToArray(arrayList, elements);

            // check size constraints
            if (elements.Length < 1)
                throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);

        }

        public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
        {
            int _totLen = 0;           // total length of components encoded so far

            // A null elements array fails here with a null reference rather than this constraint
            // error.
            if (elements.Length < 1)
                throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultLower")).ConstraintViolation(), elements.Length);

            int _encLen;

            // Written backwards into the end-filling buffer so the output keeps the array order.
            for (int _i = elements.Length - 1; _i >= 0; _i--)
            {
                _encLen = elements[_i].Encode(_b, true);
                _totLen += _encLen;
            }


            if (_expTag == true)
            {
                int _expLen = _b.EncodeTagAndLength(Asn1Tag.SEQUENCE, _totLen);
                _totLen += _expLen;
            }

            return _totLen;

        }

        /// <summary> 
        /// Prints this <c>SubjectDirectoryAttributes</c> object.
        /// </summary>
        /// <param name="_out">The output <c>TextWriter</c> stream.</param>		
        /// <param name="_varName">Name of the variable for this <c>SubjectDirectoryAttributes</c> object.</param>		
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
