/*
 * Encrypts strings with Windows DPAPI at machine scope and returns Base64 text, and reverses it;
 * Decode recovers a value only on the machine that encoded it, with the same entropy and text
 * encoding.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using DalreRo;

namespace CyriNiaReportLib
{
    public class Dpapi
    {
        public static String Encode(String str)
        {
            return Encode(str, Encoding.UTF8);
        }

        public static String Encode(String str, Encoding enc)
        {
            byte[] plain = enc.GetBytes(str);
            WrapCEntropy w = new WrapCEntropy();
            // LocalMachine scope means any account on this machine can unprotect the result.
            byte[] encoded = ProtectedData.Protect(plain, w.getEntropy(), DataProtectionScope.LocalMachine);

            return Convert.ToBase64String(encoded);
        }

        public static String Decode(String str)
        {
            return Decode(str, Encoding.UTF8);
        }
        public static String Decode(String str, Encoding enc)
        {
            byte[] encoded = Convert.FromBase64String(str);
            WrapCEntropy w = new WrapCEntropy();
            // Throws CryptographicException when the entropy or machine differs from encoding.
            byte[] plain = ProtectedData.Unprotect(encoded, w.getEntropy(), DataProtectionScope.LocalMachine);

            return enc.GetString(plain);
        }

    }
}
