using System;
using Com.Objsys.Asn1.Runtime;

namespace tr.gov.galrebex.renvevik.esya.asn.x509
{
	/// <summary>
	/// A SEQUENCE with an optional roleAuthority tagged [0] and a required roleName tagged [1].
	/// </summary>
	public class RoleSyntax : Asn1Type
	{
		
		public GeneralNames roleAuthority;
		public GeneralName roleName;
		
		static RoleSyntax()
		{
			Asn1Type.SetKey2(_ImplicitValues._rtkey);
		}

		public RoleSyntax()
		{
			Init();
		}
		
		public RoleSyntax(GeneralNames roleAuthority_, GeneralName roleName_)
		{
			roleAuthority = roleAuthority_;
			roleName = roleName_;
		}
		
		/// <summary>
		/// Leaves roleAuthority null, so it is left out when encoding.
		/// </summary>
		public RoleSyntax(GeneralName roleName_)
		{
			roleName = roleName_;
		}
		
		public void  Init()
		{
			roleAuthority = null;
			roleName = null;
		}
		
		/// <summary> 
		/// Determines the equality of two <c>RoleSyntax</c> objects
		/// </summary>
		/// <param name="_obj">Any <c>Object</c>.</param>
		/// <returns>True if <c>_obj</c> is the same as this <c>RoleSyntax</c>
		///	object and false otherwise.</returns>
		public  override bool Equals(System.Object _obj)
		{
			if (this == _obj)
				return true;
			if (!(_obj is RoleSyntax))
				return false;
			
			RoleSyntax _lv = (RoleSyntax) _obj;

			if (roleAuthority == null)
			{
				if (_lv.roleAuthority != null)
					return false;
			}
			else if (!roleAuthority.Equals(_lv.roleAuthority))
				return false;
			
			if (roleName == null)
			{
				if (_lv.roleName != null)
					return false;
			}
			else if (!roleName.Equals(_lv.roleName))
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Returns a hash code value for this object.
		/// </summary>
		/// <returns> A hash code value for this object.</returns>
		public override int GetHashCode()
		{
			
			int _result = 1;
			
			if (roleAuthority != null)
				_result = 31 * _result + roleAuthority.GetHashCode();
			if (roleName != null)
				_result = 31 * _result + roleName.GetHashCode();
			
			return _result;
		}
		
		public  override void Decode(Asn1BerDecodeBuffer _b, bool _expTag, int _implLen)
		{
			int _vlen = (_expTag == true)?MatchTag(_b, Asn1Tag.SEQUENCE):_implLen;
			// Clears both fields so nothing from an earlier decode survives when [0] is absent.
			Init();
			
			Asn1BerDecodeContext _c = new Asn1BerDecodeContext(_b, _vlen);
			IntHolder _lenHolder = new IntHolder();
			
			// The last argument true marks the tag constructed; the contents are read with
			// implicit tagging, so the inner decode gets false.
			if (_c.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 0, _lenHolder, true))
			{
				int _startByteCount = _b.ByteCount;
				roleAuthority = new GeneralNames();
				roleAuthority.Decode(_b, false, _lenHolder.mValue);
				
				// The bytes consumed must equal the tagged length, except for an indefinite
				// length, where no check can be made.
				if (((_b.ByteCount - _startByteCount) != _lenHolder.mValue) && (_lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH))
					throw new Asn1InvalidLengthException();
			}
			
			if (_c.MatchElemTag(Asn1Tag.CTXT, Asn1Tag.CONS, 1, _lenHolder, true))
			{
				int _startByteCount = _b.ByteCount;
				roleName = new GeneralName();
				roleName.Decode(_b, false, _lenHolder.mValue);
				
				if ((_b.ByteCount - _startByteCount) != _lenHolder.mValue && _lenHolder.mValue != Asn1DecodeBuffer.INDEFINITE_LENGTH)
					throw new Asn1InvalidLengthException();
			}
			else
				throw new Asn1MissingRequiredException(_b);
		}
		
		public override int Encode(Asn1BerEncodeBuffer _b, bool _expTag)
		{
			int _totLen = 0; // total length of components encoded so far
			
			int _encLen;
			
			// encode component: roleName
			_encLen = roleName.Encode(_b, false);
			// Context tag [1] wraps the value, and its length covers only that value.
			_encLen += _b.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 1, _encLen);
			_totLen += _encLen;
			
			if (roleAuthority != null)
			{
				// encode component: roleAuthority
				
				_encLen = roleAuthority.Encode(_b, false);
				// The optional [0] wrapper is written only when roleAuthority is set.
				_encLen += _b.EncodeTagAndLength(Asn1Tag.CTXT, Asn1Tag.CONS, 0, _encLen);
				_totLen += _encLen;
			}
		    
		    
			if (_expTag == true)
			{
				int _expLen = _b.EncodeTagAndLength(Asn1Tag.SEQUENCE, _totLen);
				_totLen += _expLen;
			}
			return _totLen;
		}
		
		/// <summary> 
		/// Prints this <c>RoleSyntax</c> object.
		/// </summary>
		/// <param name="_out">The output <c>TextWriter</c> stream.</param>		
		/// <param name="_varName">Name of the variable for this <c>RoleSyntax</c> object.</param>		
		/// <param name="_level">The indentation level to use.</param>
		public  override void  Print(System.IO.TextWriter _out, System.String _varName, int _level)
		{
			Indent(_out, _level);
			_out.WriteLine(_varName + " = {");
			
			if (roleAuthority != null)
				roleAuthority.Print(_out, "roleAuthority", _level + 1);
			if (roleName != null)
				roleName.Print(_out, "roleName", _level + 1);
			
			
			Indent(_out, _level);
			_out.WriteLine("}");
		}
		
	}
	
}
