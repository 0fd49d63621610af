using System;
using Com.Objsys.Asn1.Runtime;
using System.Collections;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{

    /// <summary>
    /// The ReasonFlags BIT STRING; each constant below is a bit position, from 0 up to 8.
    /// </summary>
    public class ReasonFlags : Asn1BitString
    {

        public static readonly int unused = 0;
        public static readonly int keyCompromise = 1;
        public static readonly int cACompromise = 2;
        public static readonly int affiliationChanged = 3;
        public static readonly int superseded = 4;
        public static readonly int cessationOfOperation = 5;
        public static readonly int certificateHold = 6;
        public static readonly int privilegeWithdrawn = 7;
        public static readonly int aACompromise = 8;

        static ReasonFlags()
        {
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        public ReasonFlags()
        {
            // Two bytes hold bit positions 0 to 8.
            mValue = new byte[2];
            // Trailing zero bits are dropped on encoding, so only set flags up to the highest one
            // are written.
            trimZeroBits = true;
            // Repeated in every constructor as well as the static one, so the key is set whenever
            // an instance is built.
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        /// <param name="data"> The new <c>BIT STRING</c> data.</param>
        public ReasonFlags(byte[] data)
            : this(data.Length * 8, data)
        {
        }

        /// <summary>
        /// Constructs a <c>BIT STRING</c> object initializing it with the specified
        /// number of bits and bytes.
        /// </summary>
        /// <param name="numbits_">The new total number of bits.</param>
        /// <param name="data">The new <c>BIT STRING</c> data.</param>
        public ReasonFlags(int numbits_, byte[] data)
            : base(numbits_, data)
        {
            trimZeroBits = true;
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        /// <summary>
        /// Constructs a <c>BIT STRING</c> object initializing it to the settings of a
        /// Boolean array.
        /// </summary>
        /// <param name="bitValues">The <c>BIT STRING</c> settings given as a Boolean array.</param>
        public ReasonFlags(bool[] bitValues)
            : base(bitValues)
        {
            trimZeroBits = true;
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        /// <summary>
        /// Constructs a <c>BIT STRING</c> object initializing it with the settings of a
        /// <c>String</c>.
        /// </summary>
        /// <param name="value_">The <c>BIT STRING</c> settings given as a <c>String</c>.</param>
        public ReasonFlags(String value_)
            : base(value_)
        {
            trimZeroBits = true;
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        /// <summary>
        /// Constructs a <c>BIT STRING</c> object initializing it to the settings of a
        /// Bitarray.
        /// </summary>
        /// <param name="bitArray">The <c>BIT STRING</c> settings given as a bitValues.</param>
        public ReasonFlags(BitArray bitArray)
            : base(bitArray)
        {
            trimZeroBits = true;
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }




    }

}
