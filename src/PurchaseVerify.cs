/*
 * Checks a store purchase's signature: the purchase JSON, taken as UTF-8 bytes, is hashed with
 * SHA-1 and verified with RSA against the public key embedded in .NET XML form.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class PurchaseVerify
{
    private static string sBase64PublicKey = "<RSAKeyValue><Modulus>YOUR_STORE_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    
    public static bool Verify(string message, string base64Signature)
    {
        bool result = false;
        try
        {
            RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
            rsacryptoServiceProvider.FromXmlString(PurchaseVerify.sBase64PublicKey);
            byte[] rgbSignature = Convert.FromBase64String(base64Signature);
            SHA1Managed shaM = new SHA1Managed();
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            result = rsacryptoServiceProvider.VerifyData(bytes, shaM, rgbSignature);
        }
        catch (Exception)
        {
        }
        // Any exception, such as malformed Base64 or a key that cannot be read, leaves the result
        // false instead of throwing.
        return result;
    }
}
