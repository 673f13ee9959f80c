/*
 * Encryption provider whose Encrypt and Decrypt both return the input string unchanged.
 */
namespace QUAREDEX.GoldRush
{
    public class HashHexEncryptionProvider : AbstractDataEncryptionProvider
    {
        public override string Decrypt(string dataString)
        {
            return dataString;
        }

        public override string Encrypt(string dataString)
        {
            return dataString;
        }
    }
}
