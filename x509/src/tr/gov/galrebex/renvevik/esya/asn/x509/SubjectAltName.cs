using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
    /// <summary>
    /// A GeneralNames under its own type; encoding and size rules come from the base class.
    /// </summary>
    public class SubjectAltName : GeneralNames
    {

        static SubjectAltName()
        {
            Asn1Type.SetKey2(_ImplicitValues._rtkey);
        }

        public SubjectAltName()
        {
        }

        /// <param name="_leng">The initial number of elements in the array.</param>
        public SubjectAltName(int _leng)
            : base(_leng)
        {
        }

        /// <param name="_values">The list of <c>GeneralName</c> data.</param>
        public SubjectAltName(GeneralName[] _values)
            : base(_values)
        {
        }


    }

}
