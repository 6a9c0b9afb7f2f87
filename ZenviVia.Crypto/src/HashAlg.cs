/*
 * Lists the hash functions that CryptoHelper.CreateHashAlgorithm can create, one per member.
 */
namespace ZenviVia.Crypto
{
    public enum HashAlg
    {
        MD5,
        RIPEMD160,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    };
}
