namespace tr.gov.galrebex.renvevik.esya.asn.x509 {

/// <summary>
/// The runtime keys that the generated types hand to Asn1Type.SetKey2. No key is held here.
/// </summary>
public class _ExplicitValues {
	public static readonly string _rtkey = null;
}

public class _ImplicitValues {
	public static readonly string _rtkey = null;
}

public class _KerberosValues {
	public static readonly string _rtkey = null;
}

} // end namespace
