/*
 * Holds the non-empty SET OF octet strings used as PresentationAddress's [3] field, with decoding,
 * DER-ordered encoding, element-wise equality and printing. Decode reads the [3] wrapper and then
 * the SET, collecting octet strings until the SET's content is used up. Encode writes each element
 * into a scratch DER buffer, sorts the resulting encodings and copies them into the caller's
 * buffer in ascending order, then adds the SET and [3] headers. Both paths reject an empty set.
 */
using System;
using Com.Objsys.Asn1.Runtime;
using System.Collections;
using System.IO;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
    public class PresentationAddress_nAddresses : Asn1Type 
	{
		


        public Asn1OctetString[] elements;
		
		
	
		/// <summary>
		/// Context-specific constructed tag 3, matched by Decode and written by Encode when
		/// explicitTagging is true.
		/// </summary>
		public static readonly Asn1Tag _TAG = 
			new Asn1Tag(Asn1Tag.CTXT, Asn1Tag.CONS, 3);
		

		
		
		
		static PresentationAddress_nAddresses()
		{
			SetKey2(_ExplicitValues._rtkey);
		}
		
		public PresentationAddress_nAddresses()
		{
			elements = null;
		}
	
		/// <summary>
		/// Allocates numRecords empty slots; each must be filled before Encode, which calls every
		/// element.
		/// </summary>
		public PresentationAddress_nAddresses(int numRecords)
		{
			elements = new Asn1OctetString [numRecords];
		}

		


		public PresentationAddress_nAddresses(Asn1OctetString[] elements_)
		{
			elements = elements_;
		}

		
		
		
		public override bool Equals(System.Object obj)
		{
			if( this == obj )
			{
				return true;
			}

			if( !(obj is PresentationAddress_nAddresses ) )
			{
				return false;
			}

			PresentationAddress_nAddresses rhs =
				(PresentationAddress_nAddresses ) obj;
			Asn1OctetString[] lhsArr = elements;
			Asn1OctetString[] rhsArr = rhs.elements;

			// Two null arrays are equal; a null array and a non-null array are not.
			if (( lhsArr == null ) && ( rhsArr != null ))
				return false;
			if (( lhsArr != null ) && ( rhsArr == null ))
				return false;
			if (( lhsArr == null ) && ( rhsArr == null ))
				return true;
			if ( lhsArr.Length != rhsArr.Length )
				return false;
            
			
			for( int i = 0; i < lhsArr.Length; i++ )
			{
				if(( lhsArr[i] == null ) && ( rhsArr[i] != null ))
				{
					return false;
				}
				if(( rhsArr[i] == null ) && ( lhsArr[i] != null ))
				{
					return false;
				}
				// When both entries are null this condition is false and the pair counts as equal;
				// otherwise both are non-null here.
				if(( rhsArr[i] != null ) || ( lhsArr[i] != null ))
				{
					if( ! lhsArr[i].Equals(rhsArr[i]) )
					{
						return false;
					}
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			int result = 1;
			
			if( elements != null )
			{
				// Null entries are skipped, so an array holding a null and element x hashes the
				// same as an array holding only x.
				for( int i = 0; i < elements.Length; i++ )
				{
					if( elements[i] != null )
					{
						result = 31 * result + elements[i].GetHashCode();
					}
				}
			}
			
			
			return result;
		}

		
		public override void Decode(
			Asn1BerDecodeBuffer buffer,
			bool explicitTagging,
			int implicitLength)
		{
			int vlen = explicitTagging ?
				MatchTag(buffer, _TAG): implicitLength;
			// The SET tag is always matched inside the outer tag, and its length bounds the loop
			// below.
			vlen = MatchTag(buffer, Asn1Tag.SET);
			
			ArrayList ary = new ArrayList();
			Asn1BerDecodeContext context = 
				new Asn1BerDecodeContext(buffer, vlen);
			
			Asn1OctetString element = null;
			while( !context.Expired() )
			{
				element = new Asn1OctetString  ();
				// The length is 0 because each element decodes with its own explicit tag and
				// length.
				element.Decode(buffer, true, 0);
				ary.Add(element);
			}

			elements = new Asn1OctetString  [ary.Count];
			Asn1Util .ToArray(ary,
				elements);
			// The check comes after collecting, so an empty SET is read fully and then throws with
			// a count of 0.
			if( elements.Length < 1 )
			{
			  throw new Asn1ConsVioException( DropDown.getInstance().getValue(105) //"nAddresses"
				, elements.Length);
			}
	  	}


		
		public override int Encode(                   
			Asn1BerEncodeBuffer buffer,
			bool explicitTagging)
		{
            int totalBytes = 0;

			if( elements.Length < 1 )
			{
			    throw new Asn1ConsVioException( DropDown.getInstance().getValue(105) //"nAddresses"
					, elements.Length);
			}
	
			int encodedBytes;
			Asn1BerEncodeBuffer savedBuffer = buffer;
			// Each element is encoded alone into a fresh DER buffer so that MsgCopy can capture
			// its complete bytes for comparison; Reset clears the scratch buffer for the next
			// element.
			buffer = new Asn1DerEncodeBuffer();
			Asn1OctetString[] byteStrings = new Asn1OctetString[elements.Length];
			for( int i = elements.Length - 1; i >= 0; i-- )
			{
				encodedBytes = elements[i].Encode(buffer,true);
				totalBytes += encodedBytes;
				byteStrings[i] = new Asn1OctetString(buffer.MsgCopy);
				buffer.Reset();
			}
			buffer = savedBuffer;
			// DER requires SET OF components in ascending order of their encodings, so the
			// captured bytes are sorted before output.
			Array.Sort(byteStrings);
			
			// The buffer fills from its end, so writing from the last sorted entry to the first
			// leaves them in ascending order. explicitTagging false writes the captured bytes
			// without another octet-string header, and totalBytes was counted in the first loop,
			// so it is not added again.
			for( int i = elements.Length-1; i >= 0; i-- )
			{
				byteStrings[i].Encode(buffer, false);
			}
			totalBytes += 
				buffer.EncodeTagAndLength(Asn1Tag.SET, totalBytes);
	

			if( explicitTagging )
			{
				totalBytes += buffer.EncodeTagAndLength(_TAG, totalBytes);
			}
			return totalBytes;
      }

	
		public override void Print(TextWriter _out, String _varName, int _level)
		{
			if(elements != null)
			{				
				// Elements are printed at the caller's level, without enclosing braces, with their
				// index appended to the name.
				for(int i=0; i < elements.Length; i++)
				{
					String istr = _varName + DropDown .getInstance().getValue(90) + i + DropDown .getInstance().getValue(10);
                    //  "[i]"   "]"
					elements[i].Print(_out, istr, _level);
				}
			}
		}
	}
}
