/*
 * Gives PDSParameter a separate type name without adding fields. Each constructor passes its
 * printable and teletex string arguments straight to the base constructor, and the static
 * constructor hands a runtime key to Asn1Type.
 */
using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    public class StreetAddress : PDSParameter
    {

        static StreetAddress()
        {
            Asn1Type.SetKey2(_ExplicitValues._rtkey);
        }

        public StreetAddress()
        {
        }

        public StreetAddress(Asn1PrintableString printable_string_, Asn1T61String teletex_string_)
            : base(printable_string_, teletex_string_)
        {
        }

        public StreetAddress(String printable_string_, String teletex_string_)
            : base(printable_string_, teletex_string_)
        {
        }

    }

}
