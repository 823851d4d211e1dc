// Stand-in for the outside encryption library (RijndaelEncryptionClass in the CPHRE and ZENVITRA
// .RijndaelEncryption namespaces) that decodes the hidden file names in global (Util.cs). The library
// and its key are not shipped, and this stand-in decodes nothing: every call throws.
using System;

namespace CPHRE.RijndaelEncryption
{
    public class RijndaelEncryptionClass
    {
        public string DecryptASCIIString(string encrypted)
        {
            throw new NotSupportedException("The encryption library is not available; the name cannot be decoded.");
        }
    }
}

namespace ZENVITRA.RijndaelEncryption
{
    public class RijndaelEncryptionClass : CPHRE.RijndaelEncryption.RijndaelEncryptionClass
    {
    }
}
