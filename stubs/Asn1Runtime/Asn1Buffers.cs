// Stand-in for the ASN.1 runtime (namespace Com.Objsys.Asn1.Runtime): BER decode and encode
// buffers. Outside code that no package registry serves; only the members the x509 library calls.
using System;

namespace Com.Objsys.Asn1.Runtime
{
    /// <summary>Reads bytes from a message front to back; ByteCount is how many are consumed.</summary>
    public abstract class Asn1DecodeBuffer
    {
        /// <summary>The length a header gives for indefinite-length content.</summary>
        public const int INDEFINITE_LENGTH = -9999;

        protected byte[] mData;
        protected int mPos;
        private int mMark;

        protected Asn1DecodeBuffer(byte[] data)
        {
            mData = data;
        }

        public int ByteCount
        {
            get { return mPos; }
        }

        internal int Position
        {
            set { mPos = value; }
        }

        public void Mark()
        {
            mMark = mPos;
        }

        public void Reset()
        {
            mPos = mMark;
        }

        public int Read()
        {
            if (mPos >= mData.Length)
                throw new Asn1EndOfBufferException(this);
            return mData[mPos++];
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0 || count > mData.Length - mPos)
                throw new Asn1EndOfBufferException(this);
            byte[] bytes = new byte[count];
            Array.Copy(mData, mPos, bytes, 0, count);
            mPos += count;
            return bytes;
        }

        internal byte[] Slice(int start)
        {
            byte[] bytes = new byte[mPos - start];
            Array.Copy(mData, start, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>Consumes an end-of-contents marker (two zero bytes) if one comes next.</summary>
        internal bool MatchEoc()
        {
            if (mPos + 1 < mData.Length && mData[mPos] == 0 && mData[mPos + 1] == 0)
            {
                mPos += 2;
                return true;
            }
            return false;
        }
    }

    public class Asn1BerDecodeBuffer : Asn1DecodeBuffer
    {
        public Asn1BerDecodeBuffer(byte[] data) : base(data) { }

        public void DecodeTag(Asn1Tag tag)
        {
            int first = Read();
            tag.mClass = (short)(first & 0xC0);
            tag.mForm = (short)(first & 0x20);
            tag.mIDCode = first & 0x1F;
            if (tag.mIDCode == 0x1F)
            {
                int id = 0, b;
                do
                {
                    b = Read();
                    id = (id << 7) | (b & 0x7F);
                } while ((b & 0x80) != 0);
                tag.mIDCode = id;
            }
        }

        /// <summary>Returns the content length, or INDEFINITE_LENGTH for the 0x80 form.</summary>
        public int DecodeLength()
        {
            int first = Read();
            if (first < 0x80)
                return first;
            if (first == 0x80)
                return INDEFINITE_LENGTH;
            int count = first & 0x7F;
            if (count > 4)
                throw new Asn1InvalidLengthException();
            long len = 0;
            for (int i = 0; i < count; i++)
                len = (len << 8) | (uint)Read();
            if (len > int.MaxValue)
                throw new Asn1InvalidLengthException();
            return (int)len;
        }

        public int DecodeTagAndLength(Asn1Tag tag)
        {
            DecodeTag(tag);
            return DecodeLength();
        }

        public Asn1Tag PeekTag()
        {
            int start = mPos;
            Asn1Tag tag = new Asn1Tag();
            DecodeTag(tag);
            mPos = start;
            return tag;
        }
    }

    /// <summary>Tracks the content of one constructed value while its elements are decoded.</summary>
    public class Asn1BerDecodeContext
    {
        private readonly Asn1BerDecodeBuffer mBuffer;
        private readonly int mEnd;
        private readonly bool mIndefinite;

        public Asn1BerDecodeContext(Asn1BerDecodeBuffer buffer, int length)
        {
            mBuffer = buffer;
            mIndefinite = length == Asn1DecodeBuffer.INDEFINITE_LENGTH;
            mEnd = buffer.ByteCount + length;
        }

        /// <summary>
        /// True once the content is used up; an element that ran past the end is an invalid length.
        /// </summary>
        public bool Expired()
        {
            if (mIndefinite)
                return mBuffer.MatchEoc();
            if (mBuffer.ByteCount > mEnd)
                throw new Asn1InvalidLengthException();
            return mBuffer.ByteCount == mEnd;
        }

        /// <summary>
        /// Reads the next element's tag and length if the tag is the one given. With implicit
        /// tagging they stay consumed; otherwise the buffer is rewound so the element reads its own
        /// tag. A tag that does not match leaves the buffer where it was.
        /// </summary>
        public bool MatchElemTag(short tagClass, short tagForm, int idCode, IntHolder elemLength, bool implicitTagging)
        {
            if (Expired())
                return false;
            int start = mBuffer.ByteCount;
            Asn1Tag tag = new Asn1Tag();
            int len = mBuffer.DecodeTagAndLength(tag);
            if (!tag.Equals(tagClass, tagForm, idCode))
            {
                mBuffer.Position = start;
                return false;
            }
            elemLength.mValue = len;
            if (!implicitTagging)
                mBuffer.Position = start;
            return true;
        }
    }

    /// <summary>
    /// Encodes backwards: each value is written in front of what is already there, so a header
    /// can follow its content once the content's length is known.
    /// </summary>
    public class Asn1BerEncodeBuffer
    {
        private byte[] mData = new byte[256];
        private int mOffset = 256;

        public void Reset()
        {
            mOffset = mData.Length;
        }

        public int MsgLength
        {
            get { return mData.Length - mOffset; }
        }

        public byte[] MsgCopy
        {
            get
            {
                byte[] bytes = new byte[MsgLength];
                Array.Copy(mData, mOffset, bytes, 0, bytes.Length);
                return bytes;
            }
        }

        private void Reserve(int count)
        {
            if (mOffset >= count)
                return;
            int used = MsgLength;
            byte[] bigger = new byte[Math.Max(mData.Length * 2, used + count)];
            Array.Copy(mData, mOffset, bigger, bigger.Length - used, used);
            mData = bigger;
            mOffset = bigger.Length - used;
        }

        public void Copy(byte value)
        {
            Reserve(1);
            mData[--mOffset] = value;
        }

        public void Copy(byte[] bytes)
        {
            Reserve(bytes.Length);
            mOffset -= bytes.Length;
            Array.Copy(bytes, 0, mData, mOffset, bytes.Length);
        }

        public int EncodeLength(int length)
        {
            if (length < 0x80)
            {
                Copy((byte)length);
                return 1;
            }
            int count = 0;
            for (int rest = length; rest > 0; rest >>= 8, count++)
                Copy((byte)rest);
            Copy((byte)(0x80 | count));
            return count + 1;
        }

        public int EncodeTagAndLength(short tagClass, short tagForm, int idCode, int length)
        {
            int count = EncodeLength(length);
            if (idCode < 0x1F)
            {
                Copy((byte)(tagClass | tagForm | idCode));
                return count + 1;
            }
            Copy((byte)(idCode & 0x7F));
            count++;
            for (int rest = idCode >> 7; rest > 0; rest >>= 7, count++)
                Copy((byte)(0x80 | (rest & 0x7F)));
            Copy((byte)(tagClass | tagForm | 0x1F));
            return count + 1;
        }

        public int EncodeTagAndLength(Asn1Tag tag, int length)
        {
            return EncodeTagAndLength(tag.mClass, tag.mForm, tag.mIDCode, length);
        }
    }

    /// <summary>
    /// DER buffer. The value types here always write definite, minimal lengths, so DER differs from
    /// BER only in what the generated code does with it (SET OF sorting, defaults left out).
    /// </summary>
    public class Asn1DerEncodeBuffer : Asn1BerEncodeBuffer
    {
    }
}
