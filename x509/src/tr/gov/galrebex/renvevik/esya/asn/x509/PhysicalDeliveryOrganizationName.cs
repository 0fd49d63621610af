/*
 * A PDSParameter subtype with nothing of its own: the three constructors forward to the matching
 * base constructors, so the printable and teletex values are held and handled by PDSParameter.
 */
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PhysicalDeliveryOrganizationName : PDSParameter  {

    // Static initializer
    static PhysicalDeliveryOrganizationName() {
        Asn1Type.SetKey2(_ExplicitValues._rtkey);
    }


    // Constructors

    public PhysicalDeliveryOrganizationName () {
    }

    public PhysicalDeliveryOrganizationName (Asn1PrintableString printable_string_, Asn1T61String teletex_string_) : base(printable_string_, teletex_string_) {
    }

    /// <summary>
    /// Plain-string overload; conversion to ASN.1 string types happens in the base.
    /// </summary>
    public PhysicalDeliveryOrganizationName (string printable_string_, string teletex_string_) : base(printable_string_, teletex_string_) {
    }

}
}
