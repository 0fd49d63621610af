/*
 * Bit string whose named positions 0 through 8 mark allowed key uses. Every constructor sets
 * trimZeroBits and repeats the SetKey2 call.
 */
namespace tr.gov.galrebex.renvevik.esya.asn.x509 {
using System;
using Com.Objsys.Asn1.Runtime;



public class KeyUsage : Asn1BitString {

	/// <summary>
	/// These are bit indexes into the string, not masks. For example, setting bits 5 and 6 marks
	/// keyCertSign and cRLSign.
	/// </summary>
	public static readonly int digitalSignature = 0;
	public static readonly int nonRepudiation = 1;
	public static readonly int keyEncipherment = 2;
	public static readonly int dataEncipherment = 3;
	public static readonly int keyAgreement = 4;
	public static readonly int keyCertSign = 5;
	public static readonly int cRLSign = 6;
	public static readonly int encipherOnly = 7;
	public static readonly int decipherOnly = 8;
	static KeyUsage() {
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}
    public KeyUsage() {
		// Two bytes give 16 bits, enough to hold the highest named position, 8.
		mValue = new byte[2];
        trimZeroBits = true;
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
    }
    /// <summary>
    /// Treats every byte as 8 bits: a 2-byte array yields numbits 16.
    /// </summary>
    public KeyUsage(byte[] data) : this(
                data.Length * 8, data) {
    }

    public KeyUsage(int numbits_, byte[] data) : base(
                numbits_, data) {
        trimZeroBits = true;
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}
    public KeyUsage(bool[] bitValues) : base(bitValues) {
        trimZeroBits = true;
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

    public KeyUsage(System.String value_) : base (
                value_) {
        trimZeroBits = true;
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

    public KeyUsage(System.Collections.BitArray bitArray) : base (
                bitArray) {
        trimZeroBits = true;
		Asn1Type.SetKey2(_ImplicitValues._rtkey);
	}

}

} // end namespace
