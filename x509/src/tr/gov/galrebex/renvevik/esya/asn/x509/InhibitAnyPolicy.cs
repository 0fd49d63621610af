/*
 * Integer type; the value goes straight to the Asn1Integer base constructor.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using Com.Objsys.Asn1.Runtime;



public class InhibitAnyPolicy : Asn1Integer {

	static InhibitAnyPolicy() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

    public InhibitAnyPolicy() {}

    public InhibitAnyPolicy(long value_) : base(value_)
    {
    }

}

} // end namespace
