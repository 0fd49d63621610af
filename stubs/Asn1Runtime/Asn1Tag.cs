// Stand-in for the ASN.1 runtime (namespace Com.Objsys.Asn1.Runtime), outside code that no
// package registry serves. Only the members that the x509 library calls, doing real BER/DER work.
using System;

namespace Com.Objsys.Asn1.Runtime
{
    /// <summary>An ASN.1 tag: class, primitive/constructed form and number.</summary>
    public class Asn1Tag
    {
        /// <summary>
        /// Tags keep class and form as their bits in a BER identifier octet (class in the top two,
        /// 0x20 for constructed), so encoders OR them in directly; IntHolder carries a decoded
        /// length back out of a match call.
        /// </summary>
        public const short UNIV = 0, APPL = 0x40, CTXT = 0x80, PRIV = 0xC0;
        public const short CONTEXT_SPECIFIC = CTXT;
        public const short PRIM = 0, CONS = 0x20;
        public const short PRIMITIVE = PRIM, CONSTRUCTED = CONS;

        public static readonly Asn1Tag SEQUENCE = new Asn1Tag(UNIV, CONS, 16);
        public static readonly Asn1Tag SET = new Asn1Tag(UNIV, CONS, 17);

        public short mClass;
        public short mForm;
        public int mIDCode;

        public Asn1Tag() { }

        public Asn1Tag(short tagClass, short tagForm, int idCode)
        {
            mClass = tagClass;
            mForm = tagForm;
            mIDCode = idCode;
        }

        public bool Equals(short tagClass, short tagForm, int idCode)
        {
            return mClass == tagClass && mForm == tagForm && mIDCode == idCode;
        }

        public override bool Equals(object obj)
        {
            Asn1Tag tag = obj as Asn1Tag;
            return tag != null && Equals(tag.mClass, tag.mForm, tag.mIDCode);
        }

        public override int GetHashCode()
        {
            return (mClass | mForm) << 24 ^ mIDCode;
        }

        public override string ToString()
        {
            string cls = mClass == UNIV ? "UNIVERSAL" : mClass == APPL ? "APPLICATION" : mClass == CTXT ? "CONTEXT" : "PRIVATE";
            return "[" + cls + " " + mIDCode + (mForm == CONS ? " constructed]" : "]");
        }
    }

    public class IntHolder
    {
        public int mValue;
    }

    public static class Asn1Util
    {
        public static void ToArray(System.Collections.ArrayList list, Array array)
        {
            list.CopyTo(array);
        }
    }
}
