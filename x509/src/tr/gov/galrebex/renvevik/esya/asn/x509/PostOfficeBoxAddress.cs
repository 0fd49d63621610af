/*
 * Declares a PDSParameter subtype with no members of its own: each constructor passes its
 * printable and teletex strings to the base, and the static constructor hands SetKey2 the
 * _ExplicitValues key.
 */
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	public  class PostOfficeBoxAddress : PDSParameter
	{

		static PostOfficeBoxAddress()
		{ 
			SetKey2 (_ExplicitValues._rtkey);
		}

		public PostOfficeBoxAddress()
		{
		}

		public PostOfficeBoxAddress(Asn1PrintableString printable_string_,Asn1T61String teletex_string_) : base(printable_string_, teletex_string_)
		{
		}

		public PostOfficeBoxAddress(String printable_string_,String teletex_string_) : base(printable_string_, teletex_string_)
		{
		}
 






	}
}
