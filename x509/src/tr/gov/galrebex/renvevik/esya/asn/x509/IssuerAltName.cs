/*
 * GeneralNames subtype that keeps the base array, the encoding and the constructor overloads,
 * under its own type name.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using Com.Objsys.Asn1.Runtime;



public class IssuerAltName : GeneralNames {

	static IssuerAltName() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}
    public IssuerAltName() {}

    public IssuerAltName(int numRecords) : base(numRecords) {
    }

    public IssuerAltName(
        GeneralName[] elements_) : base
    (elements_) {}
}

} // end namespace
