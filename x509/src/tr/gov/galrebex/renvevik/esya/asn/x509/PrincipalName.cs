/*
 * Models a two-field SEQUENCE: an integer name type under explicit tag [0] and a sequence of
 * Kerberos strings under explicit tag [1], both required. The type supports decoding, encoding,
 * equality and printing. Decode reads the fields in tag order and rejects a name type outside the
 * 32-bit signed range. Encode checks the same range and writes the fields in reverse, so they
 * appear in order after the SEQUENCE header. Decode calls Init first, so no value from an earlier
 * decode survives.
 */
using System;
using Com.Objsys.Asn1.Runtime;
using System.IO;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
    public class PrincipalName : Asn1Type
	{
 

        public Asn1Integer name_type;
		public _SeqOfKerberosString name_string;


		static PrincipalName()
		{ 
			SetKey2 (_KerberosValues._rtkey);
		}

		public PrincipalName()
		{
			Init();
		}

		public PrincipalName(
			  Asn1Integer name_type_,
			  _SeqOfKerberosString name_string_)
		{
			name_type = name_type_;
			name_string = name_string_;
		}

		/// <summary>
		/// Wraps a long in an Asn1Integer; a value outside the 32-bit range is accepted here and
		/// rejected only when encoding.
		/// </summary>
		public PrincipalName(
            long name_type_,
			  _SeqOfKerberosString name_string_)
		{
			name_type = new Asn1Integer (name_type_);
			name_string = name_string_;
		}



		public void  Init()
		{
			name_type = null;
			name_string = null;
		}

		public override bool Equals(System.Object obj)
		{
			if( this == obj )
			{
				return true;
			}

			if( !(obj is PrincipalName ) )
			{
				return false;
			}

			PrincipalName rhs = (PrincipalName) obj;

			if( name_type == null )
			{
				if( rhs.name_type != null )
				{
					return false;
				}
			}
			else if( ! name_type.Equals(rhs.name_type) )
			{
				return false;
			}

			if( name_string == null )
			{
				if( rhs.name_string != null )
				{
					return false;
				}
			}
			else if( ! name_string.Equals(rhs.name_string) )
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Folds each non-null field in as result*31 + hash, in declaration order; with both
			// fields null the hash is 1.
			int result = 1;

			if( name_type != null )
			{
				result = 31 * result + name_type.GetHashCode();
			}

			if( name_string != null )
			{
				result = 31 * result + name_string.GetHashCode();
			}

			return result;
		}


		public override void Decode(
			Asn1BerDecodeBuffer buffer,
			bool explicitTagging,
			int implicitLength)
		{
			
			int vlen = explicitTagging
				? MatchTag(buffer, Asn1Tag .SEQUENCE )
				: implicitLength;
			
			Init();

			Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, vlen);
			IntHolder lenHolder = new IntHolder();

			// An element under any tag other than [0] in first position is treated as a missing
			// name type.
			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 0, lenHolder, true) )
			{
				name_type = new Asn1Integer  ();
				name_type.Decode(buffer, true, lenHolder.mValue);
                // mValue is wider than int, as the long constructor shows, so 2147483648 decodes
                // but fails this check with Asn1ConsVioException, while -2147483648 passes.
                if (name_type.mValue < Int32.MinValue || name_type.mValue > Int32.MaxValue)
                {
                    throw new Asn1ConsVioException(
                            DropDown.getInstance().getValue(43), //        "name-type",
                            name_type.mValue
                        );
                }
			}
			else
			{
				throw new Asn1MissingRequiredException(buffer);
			}

			// Anything other than a [1] element after the name type, including the end of the
			// sequence, counts as a missing name_string.
			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 1, lenHolder, true) )
			{
				// The bytes consumed by name_string must equal the [1] tag's length unless the
				// length is indefinite. A mismatch throws.
				int startByteCount = buffer.ByteCount;
				name_string = new _SeqOfKerberosString  ();
				name_string.Decode(buffer, true, lenHolder.mValue); 
				if (buffer.ByteCount - startByteCount != lenHolder.mValue
						&& lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
				{
					throw new Asn1InvalidLengthException();
				}
			}
			else
			{
				throw new Asn1MissingRequiredException(buffer);
			}
		}


		public override int Encode(                   
			Asn1BerEncodeBuffer buffer,
			bool explicitTagging)
		{
            int totalBytes = 0;

			
			// name_string is written first because the buffer fills from its end. Its [1] header
			// wraps the complete encoded sequence, and name_type follows with its [0] header, so
			// the final order is [0] then [1].
			int encodedBytes = name_string.Encode(buffer, true);
			encodedBytes += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 1, encodedBytes);
			totalBytes += encodedBytes;

            // Same 32-bit range check as Decode, so a value set through the long constructor can
            // fail here; both fields must be non-null.
            if (name_type.mValue < Int32.MinValue || name_type.mValue > Int32.MaxValue)
            {
                throw new Asn1ConsVioException(
                        DropDown.getInstance().getValue(43), //        "name-type",
                        name_type.mValue
                    );
            }
			
			encodedBytes = name_type.Encode(buffer,true);
			encodedBytes += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 0, encodedBytes);
			totalBytes += encodedBytes;

			// totalBytes now spans both tagged fields and becomes the SEQUENCE length.
			if( explicitTagging )
			{
				totalBytes += buffer.EncodeTagAndLength(Asn1Tag .SEQUENCE, totalBytes);
			}
			return totalBytes;
		}


		public override void  Print(
			System.IO.TextWriter _out, string _varName, int _level)
		{
			Indent(_out, _level);
			_out.WriteLine(_varName + DropDown.getInstance().getValue(0)); //"{ ");
						
			// Each field is printed one level deeper than the braces, and only when set.
			if( name_type != null )
			{
				name_type.Print(
					_out, DropDown.getInstance().getValue(106),
                    //"name_type", 
					_level + 1);
			}

			if( name_string != null )
			{
				name_string.Print(
					_out,DropDown.getInstance().getValue(107), // "name_string",
					_level + 1);
			}
			

			Indent(_out, _level);
			_out.WriteLine(DropDown.getInstance().getValue(1)); //  " } ");
		}
	}
}
