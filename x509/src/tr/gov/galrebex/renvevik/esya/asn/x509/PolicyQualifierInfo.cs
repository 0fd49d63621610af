/*
 * Models a two-part ASN.1 SEQUENCE: an object identifier, then an open-type value that holds any
 * single encoded element. The type supports BER decoding, encoding, value equality and indented
 * printing. Decode reads the identifier and then whatever element follows, and both are required.
 * Encode writes them back in reverse so that the SEQUENCE header lands in front. Decode calls Init
 * first, so a reused instance keeps nothing from an earlier decode.
 */
using System.IO;
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	public  class PolicyQualifierInfo : Asn1Type
	{
 

		

		public Asn1ObjectIdentifier policyQualifierId;
		public Asn1OpenType qualifier;


		static PolicyQualifierInfo()
		{ 
			SetKey2 (_ImplicitValues._rtkey);
		}

		public PolicyQualifierInfo()
		{
			Init();
		}

		public PolicyQualifierInfo(
			  Asn1ObjectIdentifier policyQualifierId_,
			  Asn1OpenType qualifier_)
		{
			policyQualifierId = policyQualifierId_;
			qualifier = qualifier_;
		}

		/// <summary>
		/// Builds the identifier from its arc numbers, so {1, 3, 6} becomes an Asn1ObjectIdentifier
		/// with those three arcs; the qualifier is stored as given.
		/// </summary>
		public PolicyQualifierInfo(
            int[] policyQualifierId_,
		    Asn1OpenType qualifier_)
		{
			policyQualifierId = new Asn1ObjectIdentifier (policyQualifierId_);
			qualifier = qualifier_;
		}



		public void  Init()
		{
			policyQualifierId = null;
			qualifier = null;
		}

		public override bool Equals(System.Object obj)
		{
			if( this == obj )
			{
				return true;
			}

			if( !(obj is PolicyQualifierInfo ) )
			{
				return false;
			}

			PolicyQualifierInfo rhs = (PolicyQualifierInfo) obj;

			if( policyQualifierId == null )
			{
				if( rhs.policyQualifierId != null )
				{
					return false;
				}
			}
			else if( ! policyQualifierId.Equals(rhs.policyQualifierId) )
			{
				return false;
			}

			if( qualifier == null )
			{
				if( rhs.qualifier != null )
				{
					return false;
				}
			}
			else if( ! qualifier.Equals(rhs.qualifier) )
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Starts at 1 and folds in each non-null field as result*31 + hash; with only the
			// identifier set, the result is 31 + its hash.
			int result = 1;

			if( policyQualifierId != null )
			{
				result = 31 * result + policyQualifierId.GetHashCode();
			}

			if( qualifier != null )
			{
				result = 31 * result + qualifier.GetHashCode();
			}

			return result;
		}
        
   
    
		public override void Decode(
			Asn1BerDecodeBuffer buffer,
			bool explicitTagging,
			int implicitLength)
		{
			
			// With explicitTagging the SEQUENCE tag is matched here and its length bounds the
			// context; otherwise the caller has already read the tag and passes in the content
			// length.
			int vlen = explicitTagging
				? MatchTag(buffer, Asn1Tag .SEQUENCE )
				: implicitLength;
			
			Init();

			Asn1BerDecodeContext context = new Asn1BerDecodeContext(buffer, vlen);
			IntHolder lenHolder = new IntHolder();

			// Universal primitive tag 6 is OBJECT IDENTIFIER; any other first element means the
			// required identifier is absent.
			if( context.MatchElemTag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6, lenHolder, false) )
			{
				policyQualifierId = new Asn1ObjectIdentifier  ();
				policyQualifierId.Decode(buffer, true, lenHolder.mValue);
			}
			else
			{
				throw new Asn1MissingRequiredException(buffer);
			}
			
			// The qualifier is whatever element remains before the sequence ends, decoded with
			// length 0 because the open type reads its own tag and length. An exhausted sequence
			// means the required qualifier is missing.
			if( ! context.Expired() )
			{
				qualifier = new Asn1OpenType  ();
				qualifier.Decode(buffer, true, 0);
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

			// Neither field is checked for null, so both must be set. The qualifier is written
			// before the identifier because the buffer fills from its end, giving a final order of
			// identifier then qualifier, and totalBytes covers both for the SEQUENCE length.
			int encodedBytes = qualifier.Encode(buffer, true);
			totalBytes += encodedBytes;
			encodedBytes = policyQualifierId.Encode(buffer, true);
			totalBytes += encodedBytes;
			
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
			_out.WriteLine(_varName + DropDown.getInstance().getValue(0)); //{ ");
						
			// Each field is printed one level deeper than the braces, and only when set.
			if( policyQualifierId != null )
			{
				policyQualifierId.Print(
					_out,DropDown.getInstance().getValue(99), // "policyQualifierId", 
					_level + 1);
			}

			if( qualifier != null )
			{
				qualifier.Print(
					_out,DropDown.getInstance().getValue(98), // "qualifier",
					_level + 1);
			}
			

			Indent(_out, _level);
			_out.WriteLine(DropDown.getInstance().getValue(1)); //" } ");
		}
	}
}
