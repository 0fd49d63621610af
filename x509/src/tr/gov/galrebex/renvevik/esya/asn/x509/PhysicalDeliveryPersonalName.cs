/*
 * Adds no state or logic to PDSParameter; every constructor passes its printable and teletex
 * arguments straight through, so whatever encoding and equality the type has come from the base.
 */
using Com.Objsys.Asn1.Runtime;
namespace tr.gov.galrebex.renvevik.esya.asn.x509{
public class PhysicalDeliveryPersonalName : PDSParameter  {

    // Static initializer
    static PhysicalDeliveryPersonalName() {
        Asn1Type.SetKey2(_ExplicitValues._rtkey);
    }


    // Constructors

    public PhysicalDeliveryPersonalName () {
    }

    public PhysicalDeliveryPersonalName (Asn1PrintableString printable_string_, Asn1T61String teletex_string_) : base(printable_string_, teletex_string_) {
    }

    /// <summary>
    /// Plain strings go to the base unchanged; that class builds the ASN.1 values.
    /// </summary>
    public PhysicalDeliveryPersonalName (string printable_string_, string teletex_string_) : base(printable_string_, teletex_string_) {
    }

}
}
