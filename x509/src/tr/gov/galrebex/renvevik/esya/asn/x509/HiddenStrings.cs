namespace tr.gov.galrebex.renvevik.esya.asn.x509 {

/// <summary>
/// Holds the library's hidden print and message strings. None is decoded here: each call answers
/// with a token made from its key alone.
/// </summary>
public class DropDown {
	private static readonly DropDown instance = new DropDown();

	public static DropDown getInstance() {
		return instance;
	}

	public string getValue(int index) {
		return "#" + index;
	}
}

public class ASN1R {
	protected readonly string key;

	protected ASN1R(string key_) {
		key = key_;
	}

	public static ASN1R GetInstance(string key_) {
		return new ASN1R_NEW(key_);
	}
}

public class ASN1R_NEW : ASN1R {
	public ASN1R_NEW(string key_) : base(key_) {
	}

	public string ConstraintViolation() {
		return "#" + key;
	}
}

} // end namespace

namespace ja {

/// <summary>
/// Hidden strings of the generated types; each method answers with its own name as a token.
/// </summary>
public static class jc {
	public static string A() { return "#A"; }
	public static string b() { return "#b"; }
	public static string h() { return "#h"; }
	public static string i() { return "#i"; }
	public static string I() { return "#I"; }
	public static string ak() { return "#ak"; }
	public static string ay() { return "#ay"; }
	public static string aZ() { return "#aZ"; }
	public static string az() { return "#az"; }
	public static string BA() { return "#BA"; }
	public static string Ba() { return "#Ba"; }
	public static string BB() { return "#BB"; }
	public static string Bb() { return "#Bb"; }
	public static string BC() { return "#BC"; }
	public static string Bc() { return "#Bc"; }
	public static string BD() { return "#BD"; }
}

} // end namespace
