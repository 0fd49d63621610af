/*
 * Generalized-time type with optional DER mode. The parameterless and string-only constructors
 * rely on base defaults, and the parameterless one passes true for useDER.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using Com.Objsys.Asn1.Runtime;


public class InvalidityDate : Asn1GeneralizedTime {

	static InvalidityDate() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

    public InvalidityDate() : base(true) {}
    public InvalidityDate(
        bool useDER) : base(useDER) {}

    public InvalidityDate
    (System.String value) : base(value) {}

	public InvalidityDate(
		System.String value, bool useDER) : base(value, useDER) {}
}

} // end namespace
