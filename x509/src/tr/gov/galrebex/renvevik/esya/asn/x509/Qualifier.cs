/*
 * Holds either a UserNotice or an IA5String value and converts it to and from BER. Decode peeks at
 * the next tag to pick the alternative and rewinds, so the chosen element decodes its own tag.
 * Encode writes the stored element unchanged, and no length limit is applied to either
 * alternative.
 */
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    public class Qualifier : Asn1Choice
    {

        public const byte _USERNOTICE = 1;
        public const byte _CPSURI = 2;

        static Qualifier()
        {
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        public Qualifier()
        {
        }

        /// <summary>
        /// The id is not checked against the element; Encode casts by id, so a mismatched pair
        /// fails there with an InvalidCastException.
        /// </summary>
        public Qualifier(byte choiceId_, Asn1Type element_)
        {
            SetElement(choiceId_, element_);
        }

        public override String ElemName
        {

            get
            {
                String name;
                switch (choiceID)
                {

                    case _USERNOTICE:
                        name = "userNotice";
                        break;

                    case _CPSURI:
                        name = "cPSuri";
                        break;

                    default:
                        name = "-- unknown --";
                        break;
                }
                return name;
            }

        }

        public void Set_userNotice(UserNotice _value)
        {
            SetElement(_USERNOTICE, _value);
        }

        public void Set_cPSuri(Asn1IA5String _value)
        {
            SetElement(_CPSURI, _value);
        }

        public override void Decode(Asn1BerDecodeBuffer _b, bool _expTag, int _implLen)
        {
            Asn1Tag _tag = new Asn1Tag();
            int _vlen;

            // Mark and Reset let the tag be read only to choose the alternative; the chosen
            // element's Decode then reads the same tag and length itself.
            _b.Mark();

            _vlen = _b.DecodeTagAndLength(_tag);
            // Universal constructed tag 16 is a SEQUENCE and is taken as UserNotice, and universal
            // primitive tag 22 is IA5String; any other tag throws
            // Asn1InvalidChoiceOptionException.
            if (_tag.Equals(Asn1Tag.UNIV, Asn1Tag.CONS, 16))
            {
                _b.Reset();
                UserNotice _val = new UserNotice();
                _val.Decode(_b, true, _vlen);
                SetElement(_USERNOTICE, _val);
            }
            else
            {
                if (_tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 22))
                {
                    _b.Reset();
                    Asn1IA5String _val = new Asn1IA5String();
                    _val.Decode(_b, true, _vlen);
                    SetElement(_CPSURI, _val);
                }
                else throw new Asn1InvalidChoiceOptionException(_b, _tag);
            }
        }

        public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
        {
            int _totLen = 0;           // total length of components encoded so far

            int _encLen;				// encoded length of a component

            // The element carries its own universal tag, so _expTag is not consulted; an unset or
            // unknown choiceID throws before anything is written.
            switch (choiceID)
            {

                case _USERNOTICE:
                    _encLen = ((UserNotice)GetElement()).Encode(_b, true);
                    break;

                case _CPSURI:
                    _encLen = ((Asn1IA5String)GetElement()).Encode(_b, true);
                    break;

                default:
                    throw new Asn1InvalidChoiceOptionException();

            }
            _totLen += _encLen;
            return _totLen;

        }

        public override void Print(System.IO.TextWriter _out, String _varName, int _level)
        {
            Indent(_out, _level);
            _out.WriteLine(_varName + " = {");

            // With no element set, only the braces are printed.
            if (element != null) element.Print(_out, ElemName, _level + 1);

            Indent(_out, _level);
            _out.WriteLine("}");

        }


    }

}
