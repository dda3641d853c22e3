/*
 * Symmetric character scrambler: each char is XORed with key, so applying it twice restores the
 * text.
 */
using System.Text;

namespace SecureData
{
    public static class SecureText
    {
        public static int key = 129;

        public static string EncryptDecrypt(string textToEncrypt)
        {
            StringBuilder inSb = new StringBuilder(textToEncrypt);
            StringBuilder outSb = new StringBuilder(textToEncrypt.Length);
            char c;
            for (int i = 0; i < textToEncrypt.Length; i++)
            {
                c = inSb[i];
                // Example: 'A' (65) XOR 129 gives 192, and 192 XOR 129 gives 65 back.
                c = (char)(c ^ key);
                outSb.Append(c);
            }
            return outSb.ToString();
        }
    }
}
