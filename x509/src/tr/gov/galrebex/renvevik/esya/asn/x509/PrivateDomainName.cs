/*
 * Holds one of two string alternatives, a NumericString or a PrintableString, and converts it to
 * and from BER. Decode peeks at the next tag to choose the alternative, then rewinds so that the
 * chosen string decodes its own tag and length. Encode writes the stored element with its own
 * universal tag. Both directions require a length of 1 to 16 characters and throw
 * Asn1ConsVioException outside that range.
 */
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    public class PrivateDomainName : Asn1Choice
    {

        /// <summary>
        /// These values are kept in choiceID by SetElement, and ElemName and Encode switch on them;
        /// any other id makes Encode throw Asn1InvalidChoiceOptionException.
        /// </summary>
        public const byte _NUMERIC = 1;
        public const byte _PRINTABLE = 2;

        static PrivateDomainName()
        {
            Asn1Type.SetKey2(_ExplicitValues._rtkey);
        }

        public PrivateDomainName()
        {
        }

        /// <param name="choiceId_">A constant specifying the element choice identifier</param>
        /// <param name="element_">The element choice object</param>
        public PrivateDomainName(byte choiceId_, Asn1Type element_)
        {
            // The id is not checked against the element here; Encode casts the element by id, so a
            // pairing such as _NUMERIC with a PrintableString fails there with an
            // InvalidCastException.
            SetElement(choiceId_, element_);
        }


        public override String ElemName
        {

            get
            {
                String name;
                switch (choiceID)
                {

                    case _NUMERIC:
                        name = "numeric";
                        break;

                    case _PRINTABLE:
                        name = "printable";
                        break;

                    default:
                        name = "-- unknown --";
                        break;

                }
                return name;
            }

        }

        /// <summary>
        /// No length check happens here, so an empty or over-long string is rejected only when
        /// Encode runs.
        /// </summary>
        public void Set_numeric(Asn1NumericString _value)
        {
            SetElement(_NUMERIC, _value);
        }

        public void Set_printable(Asn1PrintableString _value)
        {
            SetElement(_PRINTABLE, _value);
        }

        public override void Decode(Asn1BerDecodeBuffer _b, bool _expTag, int _implLen)
        {
            Asn1Tag _tag = new Asn1Tag();
            int _vlen;

            // Mark lets the tag be read only to pick the alternative; Reset then rewinds, so the
            // chosen string's Decode, called with _expTag true, reads the same tag and length
            // again.
            _b.Mark();

            _vlen = _b.DecodeTagAndLength(_tag);
            // Universal primitive tag 18 is NumericString, and its decoded length must be 1 to 16,
            // so a 17-digit value throws with 17 as the reported length.
            if (_tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 18))
            {
                _b.Reset();
                Asn1NumericString _val = new Asn1NumericString();
                _val.Decode(_b, true, _vlen);
                // check size constraints
                if (_val.Length < 1 || _val.Length > 16)
                    throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultUpper")).ConstraintViolation() + ((ASN1R_NEW)ASN1R.GetInstance("x509MsgNumChar")).ConstraintViolation(), _val.Length);
                SetElement(_NUMERIC, _val);
            }
            else
            {
                // Universal primitive tag 19 is PrintableString; any tag other than 18 or 19 ends
                // decoding with Asn1InvalidChoiceOptionException.
                if (_tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 19))
                {
                    _b.Reset();
                    Asn1PrintableString _val = new Asn1PrintableString();
                    _val.Decode(_b, true, _vlen);
                    // check size constraints
                    if (_val.Length < 1 || _val.Length > 16)
                        throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509UpperBounds")).ConstraintViolation() + ((ASN1R_NEW)ASN1R.GetInstance("x509MsgNumChar")).ConstraintViolation(), _val.Length);
                    SetElement(_PRINTABLE, _val);
                }
                else throw new Asn1InvalidChoiceOptionException(_b, _tag);
            }
        }

        public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
        {
            int _totLen = 0;           // total length of components encoded so far

            int _encLen;				// encoded length of a component

            // The same 1 to 16 length rule as Decode is checked before writing, so an out-of-range
            // value never reaches the buffer; _expTag is not consulted because the choice adds no
            // tag of its own.
            switch (choiceID)
            {

                case _NUMERIC:

                    Asn1NumericString _val = (Asn1NumericString)GetElement();
                    // check size constraints
                    if (_val.Length < 1 || _val.Length > 16)
                        throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509DefaultUpper")).ConstraintViolation() + ((ASN1R_NEW)ASN1R.GetInstance("x509MsgNumChar")).ConstraintViolation(), _val.Length);
                    _encLen = _val.Encode(_b, true);
                    break;

                case _PRINTABLE:

                    Asn1PrintableString _val_ = (Asn1PrintableString)GetElement();
                    // check size constraints
                    if (_val_.Length < 1 || _val_.Length > 16)
                        throw new Asn1ConsVioException(((ASN1R_NEW)ASN1R.GetInstance("x509UpperBounds")).ConstraintViolation() + ((ASN1R_NEW)ASN1R.GetInstance("x509MsgNumChar")).ConstraintViolation(), _val_.Length);

                    _encLen = _val_.Encode(_b, true);
                    break;

                default:
                    throw new Asn1InvalidChoiceOptionException();

            }
            // Nothing wraps the element, so the total is just its encoded length, with its tag and
            // length bytes included.
            _totLen += _encLen;
            return _totLen;

        }

        public override void Print(System.IO.TextWriter _out, String _varName, int _level)
        {
            Indent(_out, _level);
            _out.WriteLine(_varName + " = {");

            // The element is printed under its alternative name one level deeper; with no element
            // set, only the braces are written.
            if (element != null) element.Print(_out, ElemName, _level + 1);

            Indent(_out, _level);
            _out.WriteLine("}");

        }


    }

}
