// Stand-in for the ASN.1 runtime (namespace Com.Objsys.Asn1.Runtime): the exceptions that the
// x509 library throws and catches. Outside code that no package registry serves.
using System;

namespace Com.Objsys.Asn1.Runtime
{
    public class Asn1Exception : Exception
    {
        public Asn1Exception(string message) : base(message) { }
    }

    /// <summary>A value breaks a constraint of its type (size, range).</summary>
    public class Asn1ConsVioException : Asn1Exception
    {
        public Asn1ConsVioException(string name, long value)
            : base("constraint violated: " + name + " = " + value) { }
    }

    public class Asn1MissingRequiredException : Asn1Exception
    {
        public Asn1MissingRequiredException(Asn1DecodeBuffer buffer)
            : base("required element missing at offset " + buffer.ByteCount) { }
    }

    /// <summary>Content runs past, or stops short of, the length its header gives.</summary>
    public class Asn1InvalidLengthException : Asn1Exception
    {
        public Asn1InvalidLengthException() : base("invalid length") { }
    }

    public class Asn1InvalidChoiceOptionException : Asn1Exception
    {
        public Asn1InvalidChoiceOptionException() : base("invalid choice option") { }

        public Asn1InvalidChoiceOptionException(Asn1DecodeBuffer buffer, Asn1Tag tag)
            : base("invalid choice option " + tag + " at offset " + buffer.ByteCount) { }
    }

    public class Asn1TagMatchFailedException : Asn1Exception
    {
        public Asn1TagMatchFailedException(Asn1DecodeBuffer buffer, Asn1Tag expected, Asn1Tag parsed)
            : base("expected tag " + expected + " but found " + parsed + " at offset " + buffer.ByteCount) { }
    }

    public class Asn1EndOfBufferException : Asn1Exception
    {
        public Asn1EndOfBufferException(Asn1DecodeBuffer buffer)
            : base("end of buffer at offset " + buffer.ByteCount) { }
    }
}
