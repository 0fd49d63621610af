/*
 * Represents a choice between a numeric string and a printable string, each limited to 1 to 16
 * characters and tracked by a one-byte choice id. Decode peeks at the universal tag to pick the
 * alternative, then rewinds so the chosen string type decodes the full element. Encode dispatches
 * on the stored id. The length limit is checked in both directions, so an out-of-range value fails
 * when reading and when writing. Print shows the element under the name that ElemName gives for
 * the current id.
 */
using System.IO;
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	public  class PostalCode : Asn1Choice
	{


        //IDS
        public const byte _NUMERIC_CODE = 1;
        /// <summary>
        /// SetElement stores one of these ids, Decode sets the same ids, and ElemName and Encode
        /// use them to pick the alternative.
        /// </summary>
        public const byte _PRINTABLE_CODE = 2;



		


		static PostalCode()
		{ 
			SetKey2 (_ExplicitValues._rtkey);
		}

		public PostalCode()
		{
		}

        /// <summary>
        /// Stores element_ under choiceId_ without checking that its type matches that id; Encode
        /// later casts by id.
        /// </summary>
        public PostalCode(byte choiceId_, Asn1Type element_)
        {
            SetElement(choiceId_, element_);
        }

		public override String ElemName
		{
			get
			{
				// Any other id, including that of an instance never set, falls to the default
				// name.
				switch(choiceID)
				{
					case _NUMERIC_CODE :
						return DropDown.getInstance().getValue(31);  //{"numeric-code";
                    case _PRINTABLE_CODE:
                        return DropDown.getInstance().getValue(102); // "printable-code";
                    default: return DropDown.getInstance().getValue(3); //"unbound";
				}
			}
		}

		

		public void Set_numeric_code(Asn1NumericString value)
		{
			SetElement (_NUMERIC_CODE, value);
		}

		public void Set_printable_code(Asn1PrintableString value)
		{
			SetElement (_PRINTABLE_CODE, value);
		}







   
		public override void Decode(
			Asn1BerDecodeBuffer buffer,
			bool explicitTagging,
			int implicitLength)
		{
            Asn1Tag tag = new Asn1Tag ();

			// Mark and Reset let the tag be inspected and then read again, because the string's
			// Decode with explicitTagging true matches the tag itself.
			buffer.Mark();
			int vlen = buffer.DecodeTagAndLength(tag);

			// Universal primitive tag 18 is NumericString and 19 is PrintableString; any other tag
			// is not a valid alternative.
			if( tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 18) )
			{
				buffer.Reset();
				Asn1NumericString numericCode = new Asn1NumericString();
				numericCode.Decode(buffer,true, vlen);

                // A 17-character numeric code fails here with Asn1ConsVioException carrying 17; an
                // empty one fails with 0.
                if (numericCode.Length < 1 || numericCode.Length > 16)
                {
                    throw new Asn1ConsVioException (
                            DropDown.getInstance().getValue(32), //        "postal-code.numeric_code.numeric-code",
                            numericCode.Length
                        );
                }

				
				SetElement(_NUMERIC_CODE, numericCode);
			}
			else if( tag.Equals(Asn1Tag.UNIV, Asn1Tag.PRIM, 19) )
			{
				buffer.Reset();
				Asn1PrintableString printableCode = new Asn1PrintableString();
				printableCode.Decode(buffer,true, vlen);

                // Same 1 to 16 limit as the numeric alternative, applied to the printable string.
                if (printableCode.Length < 1 || printableCode.Length > 16)
                {
                    throw new Asn1ConsVioException(
                            DropDown.getInstance().getValue(103), //        "postal-code.printable_code.printable-code",
                            printableCode.Length
                        );
                }

				
				SetElement(_PRINTABLE_CODE, printableCode);
			}
			else
			{
				throw new Asn1InvalidChoiceOptionException(buffer, tag);
			}
		}


		public override int Encode(                   
			Asn1BerEncodeBuffer buffer,
			bool explicitTagging)
		{
            int totalBytes = 0;

			// The casts below assume the element was stored under the matching id; an unset choice
			// reaches the default and throws.
			switch (choiceID)
			{
				case _NUMERIC_CODE :
                    Asn1NumericString numericCode = 
                        (Asn1NumericString )(GetElement ());

                    // The check runs before any bytes are written, so an out-of-range value leaves
                    // the buffer untouched.
                    if (numericCode.Length < 1 || numericCode.Length > 16)
                    {
                        throw new Asn1ConsVioException(
                            DropDown.getInstance().getValue(32), //        "postal-code.numeric_code.numeric-code",
                          numericCode.Length
                        );
                    }

				
					int encodedBytes = numericCode.Encode(buffer,true);
					totalBytes += encodedBytes;
					break;
				case _PRINTABLE_CODE :
                    Asn1PrintableString printableCode = 
                        (Asn1PrintableString )(GetElement ());

                    if (printableCode.Length < 1 || printableCode.Length > 16)
                    {
                        throw new Asn1ConsVioException(
                           DropDown.getInstance().getValue(103), //        "postal-code.printable_code.printable-code",
                          printableCode.Length
                        );
                    }

				
					encodedBytes = printableCode.Encode(buffer,true);
					totalBytes += encodedBytes;
					break;
				default :
					throw new Asn1InvalidChoiceOptionException ();
			}
			
			return totalBytes;
		}


		public override void Print(System.IO.TextWriter _out, String _varName, int _level)
		{
			Indent(_out, _level);
			_out.WriteLine(_varName + DropDown.getInstance().getValue(0)); //{ ");
		
			// When no element has been set, only the braces are printed.
			if( element != null )
			{
				element.Print(_out, ElemName, _level + 1);
			}
			

			Indent(_out, _level);
			_out.WriteLine(DropDown.getInstance().getValue(1)); //" } ");
		}
	}
}
