/*
 * Adds no fields or behaviour to PDSParameter: each constructor hands its printable and teletex
 * string arguments unchanged to the base, so any encoding, comparison or printing is inherited
 * from there.
 */
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PhysicalDeliveryOfficeNumber : PDSParameter  {

    // Static initializer
    static PhysicalDeliveryOfficeNumber() {
        Asn1Type.SetKey2(_ExplicitValues._rtkey);
    }


    // Constructors

    public PhysicalDeliveryOfficeNumber () {
    }

    public PhysicalDeliveryOfficeNumber (Asn1PrintableString printable_string_, Asn1T61String teletex_string_) : base(printable_string_, teletex_string_) {
    }

    /// <summary>
    /// String overload; the base class decides how the two plain strings become ASN.1 values.
    /// </summary>
    public PhysicalDeliveryOfficeNumber (string printable_string_, string teletex_string_) : base(printable_string_, teletex_string_) {
    }

}
}
