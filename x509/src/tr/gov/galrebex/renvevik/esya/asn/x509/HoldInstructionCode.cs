/*
 * Object-identifier type whose value comes from the base class, built from an int array of arcs.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using Com.Objsys.Asn1.Runtime;



public class HoldInstructionCode : Asn1ObjectIdentifier {

	static HoldInstructionCode() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}
    public HoldInstructionCode() {}

    public HoldInstructionCode(int[] value_) : base(value_) {}

}

} // end namespace
