/*
 * Declares the two-way string transform that data store providers apply around saved data.
 */
namespace QUAREDEX.GoldRush
{
    public abstract class AbstractDataEncryptionProvider
    {
        public abstract string Encrypt(string dataString);
        public abstract string Decrypt(string dataString);
    }
}
