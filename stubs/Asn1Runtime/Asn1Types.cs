// Stand-in for the ASN.1 runtime (namespace Com.Objsys.Asn1.Runtime): the base type and the value
// types the x509 library uses. Outside code that no package registry serves; only called members,
// doing real BER/DER encoding.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;

namespace Com.Objsys.Asn1.Runtime
{
    /// <summary>
    /// Asn1Type fixes the Decode, Encode and Print contract. Asn1PrimitiveType implements all three
    /// over a universal tag and content octets, and its subclasses supply the tag and the
    /// conversion of mValue to and from those octets. Encoding writes the content first and then,
    /// with explicit tagging, the tag and length in front of it in the backward-filling buffer.
    /// Decoding either matches the tag or takes the length the caller passes. Asn1OpenType keeps
    /// one whole encoded value as raw bytes, and Asn1Choice holds the chosen alternative's number
    /// together with its element.
    /// </summary>
    public abstract class Asn1Type
    {
        internal static string licenceKey;

        /// <summary>Takes the runtime key that generated classes hand over; nothing else.</summary>
        public static void SetKey2(string key)
        {
            licenceKey = key;
        }

        public abstract void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength);

        public abstract int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging);

        public abstract void Print(TextWriter _out, string _varName, int _level);

        public static void Indent(TextWriter _out, int level)
        {
            _out.Write(new string(' ', 3 * level));
        }

        /// <summary>Reads a tag and length, and returns the length if the tag is the one expected.</summary>
        protected int MatchTag(Asn1BerDecodeBuffer buffer, Asn1Tag tag)
        {
            Asn1Tag parsed = new Asn1Tag();
            int len = buffer.DecodeTagAndLength(parsed);
            if (!parsed.Equals(tag))
                throw new Asn1TagMatchFailedException(buffer, tag, parsed);
            return len;
        }

        internal static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }

    /// <summary>A primitive value: a universal tag and content octets.</summary>
    public abstract class Asn1PrimitiveType : Asn1Type
    {
        protected abstract Asn1Tag Tag { get; }

        protected abstract byte[] GetContent();

        protected abstract void SetContent(byte[] content);

        protected abstract string ValueText { get; }

        public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
        {
            int len = explicitTagging ? MatchTag(buffer, Tag) : implicitLength;
            SetContent(buffer.ReadBytes(len));
        }

        public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
        {
            byte[] content = GetContent();
            buffer.Copy(content);
            int len = content.Length;
            if (explicitTagging)
                len += buffer.EncodeTagAndLength(Tag, len);
            return len;
        }

        public override void Print(TextWriter _out, string _varName, int _level)
        {
            Indent(_out, _level);
            _out.WriteLine(_varName + " = " + ValueText);
        }

        public override bool Equals(object obj)
        {
            Asn1PrimitiveType other = obj as Asn1PrimitiveType;
            return other != null && other.Tag.Equals(Tag) && other.GetContent().SequenceEqual(GetContent());
        }

        public override int GetHashCode()
        {
            return GetContent().Aggregate(Tag.mIDCode, (h, b) => 31 * h + b);
        }
    }

    public class Asn1Integer : Asn1PrimitiveType
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 2);
        public long mValue;

        public Asn1Integer() { }

        public Asn1Integer(long value_)
        {
            mValue = value_;
        }

        protected override Asn1Tag Tag { get { return TAG; } }

        protected override string ValueText { get { return mValue.ToString(); } }

        /// <summary>Two's complement in as few octets as hold the value.</summary>
        protected override byte[] GetContent()
        {
            int count = 8;
            while (count > 1)
            {
                long top = mValue >> (8 * (count - 1) - 1);
                if (top != 0 && top != -1)
                    break;
                count--;
            }
            byte[] content = new byte[count];
            for (int i = 0; i < count; i++)
                content[count - 1 - i] = (byte)(mValue >> (8 * i));
            return content;
        }

        protected override void SetContent(byte[] content)
        {
            if (content.Length < 1 || content.Length > 8)
                throw new Asn1InvalidLengthException();
            long value = (sbyte)content[0];
            for (int i = 1; i < content.Length; i++)
                value = (value << 8) | content[i];
            mValue = value;
        }

        public bool Equals(long value)
        {
            return mValue == value;
        }
    }

    public class Asn1Boolean : Asn1PrimitiveType
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 1);
        public bool mValue;

        public Asn1Boolean() { }

        public Asn1Boolean(bool value_)
        {
            mValue = value_;
        }

        protected override Asn1Tag Tag { get { return TAG; } }

        protected override string ValueText { get { return mValue ? "TRUE" : "FALSE"; } }

        protected override byte[] GetContent()
        {
            return new byte[] { (byte)(mValue ? 0xFF : 0) };
        }

        protected override void SetContent(byte[] content)
        {
            if (content.Length != 1)
                throw new Asn1InvalidLengthException();
            mValue = content[0] != 0;
        }

        public bool Equals(bool value)
        {
            return mValue == value;
        }
    }

    /// <summary>Octets, ordered as DER orders the encodings of a SET OF.</summary>
    public class Asn1OctetString : Asn1PrimitiveType, IComparable
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 4);
        public byte[] mValue = new byte[0];

        public Asn1OctetString() { }

        public Asn1OctetString(byte[] data)
        {
            mValue = data;
        }

        protected override Asn1Tag Tag { get { return TAG; } }

        protected override string ValueText { get { return "0x" + Hex(mValue); } }

        protected override byte[] GetContent()
        {
            return mValue;
        }

        protected override void SetContent(byte[] content)
        {
            mValue = content;
        }

        public int CompareTo(object obj)
        {
            byte[] other = ((Asn1OctetString)obj).mValue;
            for (int i = 0; i < mValue.Length && i < other.Length; i++)
                if (mValue[i] != other[i])
                    return mValue[i] - other[i];
            return mValue.Length - other.Length;
        }
    }

    public class Asn1BitString : Asn1PrimitiveType
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 3);
        public byte[] mValue = new byte[0];
        public int numbits;
        /// <summary>Named-bit lists: trailing zero bits are left out of the encoding (DER).</summary>
        public bool trimZeroBits;

        public Asn1BitString() { }

        public Asn1BitString(int numbits_, byte[] data)
        {
            numbits = numbits_;
            mValue = data;
        }

        public Asn1BitString(bool[] bitValues)
        {
            numbits = bitValues.Length;
            mValue = new byte[(numbits + 7) / 8];
            for (int i = 0; i < numbits; i++)
                if (bitValues[i])
                    mValue[i / 8] |= (byte)(0x80 >> (i % 8));
        }

        /// <summary>A string of '0' and '1' characters, the first being bit 0.</summary>
        public Asn1BitString(string value_) : this(value_.Select(c => c == '1').ToArray()) { }

        public Asn1BitString(BitArray bitArray) : this(bitArray.Cast<bool>().ToArray()) { }

        public bool IsSet(int bit)
        {
            return bit < mValue.Length * 8 && (mValue[bit / 8] & (0x80 >> (bit % 8))) != 0;
        }

        private int EncodedBits
        {
            get
            {
                if (!trimZeroBits)
                    return numbits;
                int bits = mValue.Length * 8;
                while (bits > 0 && !IsSet(bits - 1))
                    bits--;
                return bits;
            }
        }

        protected override Asn1Tag Tag { get { return TAG; } }

        protected override string ValueText
        {
            get { return "'" + new string(Enumerable.Range(0, EncodedBits).Select(i => IsSet(i) ? '1' : '0').ToArray()) + "'B"; }
        }

        protected override byte[] GetContent()
        {
            int bits = EncodedBits;
            int bytes = (bits + 7) / 8;
            byte[] content = new byte[bytes + 1];
            content[0] = (byte)(bytes * 8 - bits);
            for (int i = 0; i < bits; i++)
                if (IsSet(i))
                    content[1 + i / 8] |= (byte)(0x80 >> (i % 8));
            return content;
        }

        protected override void SetContent(byte[] content)
        {
            if (content.Length < 1 || content[0] > 7 || (content.Length == 1 && content[0] != 0))
                throw new Asn1InvalidLengthException();
            numbits = (content.Length - 1) * 8 - content[0];
            mValue = content.Skip(1).ToArray();
        }
    }

    public class Asn1ObjectIdentifier : Asn1PrimitiveType
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 6);
        public int[] mValue;

        public Asn1ObjectIdentifier() { }

        public Asn1ObjectIdentifier(int[] value_)
        {
            mValue = value_;
        }

        protected override Asn1Tag Tag { get { return TAG; } }

        protected override string ValueText { get { return "{ " + string.Join(" ", mValue) + " }"; } }

        /// <summary>The first two arcs share one subidentifier; each goes in base 128.</summary>
        protected override byte[] GetContent()
        {
            MemoryStream content = new MemoryStream();
            for (int i = 1; i < mValue.Length; i++)
            {
                long arc = i == 1 ? 40L * mValue[0] + mValue[1] : mValue[i];
                int shift = 0;
                while ((arc >> (shift + 7)) > 0)
                    shift += 7;
                for (; shift > 0; shift -= 7)
                    content.WriteByte((byte)(0x80 | ((arc >> shift) & 0x7F)));
                content.WriteByte((byte)(arc & 0x7F));
            }
            return content.ToArray();
        }

        protected override void SetContent(byte[] content)
        {
            if (content.Length < 1 || (content[content.Length - 1] & 0x80) != 0)
                throw new Asn1InvalidLengthException();
            var arcs = new System.Collections.Generic.List<int>();
            long arc = 0;
            foreach (byte b in content)
            {
                arc = (arc << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) != 0)
                    continue;
                if (arcs.Count == 0)
                {
                    int first = arc < 80 ? (int)(arc / 40) : 2;
                    arcs.Add(first);
                    arc -= 40 * first;
                }
                arcs.Add((int)arc);
                arc = 0;
            }
            mValue = arcs.ToArray();
        }
    }

    /// <summary>A character string; its octets are the characters' Latin-1 codes.</summary>
    public abstract class Asn1CharString : Asn1PrimitiveType
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        public string mValue = "";

        protected Asn1CharString() { }

        protected Asn1CharString(string value_)
        {
            mValue = value_;
        }

        public int Length
        {
            get { return mValue.Length; }
        }

        protected override string ValueText { get { return "\"" + mValue + "\""; } }

        protected override byte[] GetContent()
        {
            return Latin1.GetBytes(mValue);
        }

        protected override void SetContent(byte[] content)
        {
            mValue = Latin1.GetString(content);
        }

        public override string ToString()
        {
            return mValue;
        }
    }

    public class Asn1NumericString : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 18);
        public Asn1NumericString() { }
        public Asn1NumericString(string value_) : base(value_) { }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    public class Asn1PrintableString : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 19);
        public Asn1PrintableString() { }
        public Asn1PrintableString(string value_) : base(value_) { }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    public class Asn1T61String : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 20);
        public Asn1T61String() { }
        public Asn1T61String(string value_) : base(value_) { }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    public class Asn1IA5String : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 22);
        public Asn1IA5String() { }
        public Asn1IA5String(string value_) : base(value_) { }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    public class Asn1GeneralString : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 27);
        public Asn1GeneralString() { }
        public Asn1GeneralString(string value_) : base(value_) { }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    /// <summary>GeneralizedTime held as its text, e.g. 20261214013000Z.</summary>
    public class Asn1GeneralizedTime : Asn1CharString
    {
        private static readonly Asn1Tag TAG = new Asn1Tag(Asn1Tag.UNIV, Asn1Tag.PRIM, 24);
        public bool useDER;
        public Asn1GeneralizedTime(bool useDER_) { useDER = useDER_; }
        public Asn1GeneralizedTime(string value_) : base(value_) { }
        public Asn1GeneralizedTime(string value_, bool useDER_) : base(value_) { useDER = useDER_; }
        protected override Asn1Tag Tag { get { return TAG; } }
    }

    /// <summary>Any one complete encoded value (tag, length and content), kept as its octets.</summary>
    public class Asn1OpenType : Asn1Type
    {
        public byte[] mValue;

        public Asn1OpenType() { }

        public Asn1OpenType(byte[] data)
        {
            mValue = data;
        }

        public override void Decode(Asn1BerDecodeBuffer buffer, bool explicitTagging, int implicitLength)
        {
            int start = buffer.ByteCount;
            Skip(buffer);
            mValue = buffer.Slice(start);
        }

        private static void Skip(Asn1BerDecodeBuffer buffer)
        {
            int len = buffer.DecodeTagAndLength(new Asn1Tag());
            if (len != Asn1DecodeBuffer.INDEFINITE_LENGTH)
                buffer.ReadBytes(len);
            else
                while (!buffer.MatchEoc())
                    Skip(buffer);
        }

        public override int Encode(Asn1BerEncodeBuffer buffer, bool explicitTagging)
        {
            buffer.Copy(mValue);
            return mValue.Length;
        }

        public override void Print(TextWriter _out, string _varName, int _level)
        {
            Indent(_out, _level);
            _out.WriteLine(_varName + " = 0x" + Hex(mValue));
        }

        public override bool Equals(object obj)
        {
            Asn1OpenType other = obj as Asn1OpenType;
            return other != null && other.mValue.SequenceEqual(mValue);
        }

        public override int GetHashCode()
        {
            return mValue.Aggregate(1, (h, b) => 31 * h + b);
        }
    }

    /// <summary>A CHOICE: which alternative is chosen, and its value.</summary>
    public abstract class Asn1Choice : Asn1Type
    {
        protected int choiceID;
        protected Asn1Type element;

        public abstract string ElemName { get; }

        public int ChoiceID
        {
            get { return choiceID; }
        }

        public Asn1Type GetElement()
        {
            return element;
        }

        public void SetElement(int choiceId_, Asn1Type element_)
        {
            choiceID = choiceId_;
            element = element_;
        }

        public override bool Equals(object obj)
        {
            Asn1Choice other = obj as Asn1Choice;
            return other != null && other.GetType() == GetType() && other.choiceID == choiceID && Equals(other.element, element);
        }

        public override int GetHashCode()
        {
            return 31 * choiceID + (element == null ? 0 : element.GetHashCode());
        }
    }
}
