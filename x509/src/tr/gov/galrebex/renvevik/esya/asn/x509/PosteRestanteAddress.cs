/*
 * Another PDSParameter subtype without members of its own: both value constructors forward to the
 * base, and the static constructor calls SetKey2 with the _ExplicitValues key.
 */
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	public  class PosteRestanteAddress : PDSParameter
	{
 
		static PosteRestanteAddress()
		{ 
			SetKey2 (_ExplicitValues._rtkey);
		}

		public PosteRestanteAddress()
		{
		}

		public PosteRestanteAddress(Asn1PrintableString printable_string_,Asn1T61String teletex_string_) : base(printable_string_, teletex_string_)
		{
		}

		public PosteRestanteAddress(String printable_string_,String teletex_string_) : base(printable_string_, teletex_string_)
		{
		}
 






	}
}
