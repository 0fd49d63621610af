/*
 * Models a SEQUENCE of three optional octet-string selectors and a required set of addresses, each
 * under an explicit context tag from [0] to [3]. Decode takes the selectors in tag order, skipping
 * any whose tag is absent, and fails if the [3] address set is missing. Encode writes the fields
 * in reverse, so they come out in tag order after the SEQUENCE header. The address set is a
 * PresentationAddress_nAddresses, which writes and reads its own [3] tag and an inner SET. Init
 * nulls every field; a null selector is skipped on output and compared as absent in Equals.
 */
using System.IO;
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	public  class PresentationAddress : Asn1Type
	{


	    public Asn1OctetString pSelector;
		public Asn1OctetString sSelector;
		public Asn1OctetString tSelector;
		/// <summary>
		/// Required: Encode uses this field without a null check, and Decode throws when its [3]
		/// tag is missing.
		/// </summary>
		public  PresentationAddress_nAddresses  nAddresses;




		static PresentationAddress()
		{ 
			SetKey2 (_ExplicitValues._rtkey);
		}

		public PresentationAddress()
		{
			Init();
		}

		public PresentationAddress(
			  Asn1OctetString pSelector_,
			  Asn1OctetString sSelector_,
			  Asn1OctetString tSelector_,
			   PresentationAddress_nAddresses  nAddresses_)
		{
			pSelector = pSelector_;
			sSelector = sSelector_;
			tSelector = tSelector_;
			nAddresses = nAddresses_;
		}

		/// <summary>
		/// Leaves all three selectors null, so Encode emits only the address set.
		/// </summary>
		public PresentationAddress(
			  PresentationAddress_nAddresses  nAddresses_)
		{
			nAddresses = nAddresses_;
		}

		/// <summary>
		/// Wraps each byte array in a new Asn1OctetString, so this constructor leaves no selector
		/// field null and Encode writes all three.
		/// </summary>
		public PresentationAddress(
		    byte[] pSelector_,
			byte[] sSelector_,
			byte[] tSelector_,
			 PresentationAddress_nAddresses  nAddresses_)
		{
			pSelector = new Asn1OctetString (pSelector_);
			sSelector = new Asn1OctetString (sSelector_);
			tSelector = new Asn1OctetString (tSelector_);
			nAddresses = nAddresses_;
		}



		public void  Init()
		{
			pSelector = null;
			sSelector = null;
			tSelector = null;
			nAddresses = null;
		}

		public override bool Equals(System.Object obj)
		{
			if( this == obj )
			{
				return true;
			}

			if( !(obj is PresentationAddress ) )
			{
				return false;
			}

			PresentationAddress rhs = (PresentationAddress) obj;

			if( pSelector == null )
			{
				if( rhs.pSelector != null )
				{
					return false;
				}
			}
			else if( ! pSelector.Equals(rhs.pSelector) )
			{
				return false;
			}

			if( sSelector == null )
			{
				if( rhs.sSelector != null )
				{
					return false;
				}
			}
			else if( ! sSelector.Equals(rhs.sSelector) )
			{
				return false;
			}

			if( tSelector == null )
			{
				if( rhs.tSelector != null )
				{
					return false;
				}
			}
			else if( ! tSelector.Equals(rhs.tSelector) )
			{
				return false;
			}

			if( nAddresses == null )
			{
				if( rhs.nAddresses != null )
				{
					return false;
				}
			}
			else if( ! nAddresses.Equals(rhs.nAddresses) )
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Each non-null field is folded in as result*31 + hash, so the order pSelector,
			// sSelector, tSelector, nAddresses affects the value; with every field null the hash
			// is 1.
			int result = 1;

			if( pSelector != null )
			{
				result = 31 * result + pSelector.GetHashCode();
			}

			if( sSelector != null )
			{
				result = 31 * result + sSelector.GetHashCode();
			}

			if( tSelector != null )
			{
				result = 31 * result + tSelector.GetHashCode();
			}

			if( nAddresses != null )
			{
				result = 31 * result + nAddresses.GetHashCode();
			}

			return result;
		}


		public override void Decode(
			Asn1BerDecodeBuffer buffer,
			bool explicitTagging,
			int implicitLength)
		{
			
			// With explicit tagging the outer SEQUENCE tag is matched here; otherwise
			// implicitLength is the content length the caller has already read.
			int vlen = explicitTagging
				? MatchTag(buffer, Asn1Tag .SEQUENCE )
				: implicitLength;
			
			// Clears earlier values, so any selector absent from this encoding ends up null.
			Init();

			Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, vlen);
			IntHolder lenHolder = new IntHolder();

			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 0, lenHolder, true) )
			{
				// Records the byte count so the bytes consumed can be compared with the explicit
				// tag's length. An indefinite length skips this comparison.
				int startByteCount = buffer.ByteCount;
				pSelector = new Asn1OctetString  ();
				pSelector.Decode(buffer, true, lenHolder.mValue); 
				if (buffer.ByteCount - startByteCount != lenHolder.mValue
						&& lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
				{
					throw new Asn1InvalidLengthException();
				}
			}

			// Each selector check runs whether or not the previous one matched, so any subset of
			// [0], [1] and [2] may appear, provided they come in ascending tag order.
			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 1, lenHolder, true) )
			{
				int startByteCount = buffer.ByteCount;
				sSelector = new Asn1OctetString  ();
				sSelector.Decode(buffer, true, lenHolder.mValue); 
				if (buffer.ByteCount - startByteCount != lenHolder.mValue
						&& lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
				{
					throw new Asn1InvalidLengthException();
				}
			}

			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 2, lenHolder, true) )
			{
				int startByteCount = buffer.ByteCount;
				tSelector = new Asn1OctetString  ();
				tSelector.Decode(buffer, true, lenHolder.mValue); 
				if (buffer.ByteCount - startByteCount != lenHolder.mValue
						&& lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
				{
					throw new Asn1InvalidLengthException();
				}
			}

			// The address set is decoded with explicitTagging true, so
			// PresentationAddress_nAddresses.Decode matches the [3] tag held in its _TAG before
			// reading the inner SET.
			if( context.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 3, lenHolder, false) )
			{
				nAddresses = new PresentationAddress_nAddresses  ();
				nAddresses.Decode(buffer, true, lenHolder.mValue);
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

			
			// The buffer fills from its end, so fields are written last to first, giving a final
			// order of [0], [1], [2], [3]. nAddresses adds its own [3] tag, while each selector's
			// [n] wrapper is added here.
			int encodedBytes = nAddresses.Encode(buffer,true);
			totalBytes += encodedBytes;

			if( tSelector != null )
			{
				encodedBytes = tSelector.Encode(buffer, true);
				// The context tag wraps the complete octet-string element: a 3-byte selector
				// encodes as 5 bytes (tag, length, content), the [2] header adds 2 more, and 7
				// bytes are counted.
				encodedBytes += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 2, encodedBytes);
				totalBytes += encodedBytes;
			}

			if( sSelector != null )
			{
				encodedBytes = sSelector.Encode(buffer, true);
				encodedBytes += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 1, encodedBytes);
				totalBytes += encodedBytes;
			}

			if( pSelector != null )
			{
				encodedBytes = pSelector.Encode(buffer, true);
				encodedBytes += buffer.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 0, encodedBytes);
				totalBytes += encodedBytes;
			}

			if( explicitTagging )
			{
				// totalBytes now covers every field written, so it serves as the SEQUENCE length.
				totalBytes += buffer.EncodeTagAndLength(Asn1Tag .SEQUENCE, totalBytes);
			}
			return totalBytes;
		}


		public override void  Print(
			System.IO.TextWriter _out, string _varName, int _level)
		{
			Indent(_out, _level);
			_out.WriteLine(_varName + DropDown.getInstance().getValue(0));  //"{ ");
						
			// Each field is printed one level deeper, and only when set.
			if( pSelector != null )
			{
				pSelector.Print(
					_out,DropDown.getInstance().getValue(100), // "pSelector", 
					_level + 1);
			}

			if( sSelector != null )
			{
				sSelector.Print(
					_out,DropDown.getInstance().getValue(101), // "sSelector",
					_level + 1);
			}

			if( tSelector != null )
			{
				tSelector.Print(
					_out,DropDown.getInstance().getValue(99),
                    // "tSelector", 
					_level + 1);
			}

			if( nAddresses != null )
			{
				nAddresses.Print(
					_out, DropDown.getInstance().getValue(104),
                    //"nAddresses",
					_level + 1);
			}
			

			Indent(_out, _level);
			_out.WriteLine(DropDown.getInstance().getValue(1)); //" } ");
		}




	}
}
