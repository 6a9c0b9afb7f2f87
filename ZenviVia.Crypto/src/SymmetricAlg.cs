/*
 * Lists the ciphers that CryptoSma validates and CreateSymmetricAlgorithm creates.
 */
namespace ZenviVia.Crypto
{
    public enum SymmetricAlg
    {
        Aes,
        DES,
        RC2,
        Rijndael,
        TripleDES
    };
}
