/*
 * Holds the choice of symmetric algorithm plus its key and block sizes in bits, which
 * CryptoHelper.CreateSymmetricAlgorithm copies onto the cipher object it creates. Each algorithm
 * has its own pair of size enums whose member values are the bit counts themselves, so the
 * constructor can turn a member straight into an integer. The checking constructor only accepts
 * the size enums that belong to the chosen algorithm. The parameterless constructor is the default
 * that CryptoParameters falls back to when it gets no CryptoSma.
 */
using System;
using System.Security.Cryptography;
using System.Globalization;

namespace ZenviVia.Crypto
{
    public enum TripleDESKeySize
    {
        Bit128 = 128,
        Bit192 = 192
    }

    public enum TripleDESBlockSize
    {
        Bit64 = 64
    }

    public enum AesKeySize
    {
        Bit128 = 128,
        Bit192 = 192,
        Bit256 = 256
    }

    public enum AesBlockSize
    {
        Bit128 = 128
    }

    public enum RC2KeySize
    {
        Bit40 = 40,
        Bit64 = 64,
        Bit128 = 128
    }

    public enum RC2BlockSize
    {
        Bit64 = 64
    }

    public enum DESKeySize
    {
        Bit64 = 64
    }

    public enum DESBlockSize
    {
        Bit64 = 64
    }

    public enum RijndaelKeySize
    {
        Bit128 = 128,
        Bit192 = 192,
        Bit256 = 256
    }

    /// <summary>
    /// Bit256 is the only block size above 128 here; CryptoParameters then needs a 32-byte IV.
    /// </summary>
    public enum RijndaelBlockSize
    {
        Bit128 = 128,
        Bit256 = 256
    }

    public class CryptoSma
    {
        public SymmetricAlg SMAlg { get; private set; }
        public int KeySize { get; private set; }
        public int BlockSize { get; private set; }

        /// <summary>
        /// keySize and blockSize are typed as Enum, so the checks below compare enum types rather
        /// than values: passing AesKeySize.Bit128 for Rijndael throws, even though
        /// RijndaelKeySize.Bit128 is also 128. A null keySize or blockSize also fails its check and
        /// throws.
        /// </summary>
        public CryptoSma(SymmetricAlg smAlg, Enum keySize, Enum blockSize)
        {
            SMAlg = smAlg;

            switch(smAlg)
            {
                case(SymmetricAlg.Aes):
                    if (!(keySize is AesKeySize))
                        throw new CryptoHelperException("keySize must be an AesKeySizes.");
                    if (!(blockSize is AesBlockSize))
                        throw new CryptoHelperException("blockSize must be an AesBlockSizes.");
                    break;

                case (SymmetricAlg.DES):
                    if (!(keySize is DESKeySize))
                        throw new CryptoHelperException("keySize must be an DESKeySizes.");
                    if (!(blockSize is DESBlockSize))
                        throw new CryptoHelperException("blockSize must be an DESBlockSizes.");
                    break;

                case (SymmetricAlg.RC2):
                    if (!(keySize is RC2KeySize))
                        throw new CryptoHelperException("keySize must be an RC2KeySizes.");
                    if (!(blockSize is RC2BlockSize))
                        throw new CryptoHelperException("blockSize must be an RC2BlockSizes.");
                    break;

                case (SymmetricAlg.Rijndael):
                    if (!(keySize is RijndaelKeySize))
                        throw new CryptoHelperException("keySize must be an RijndaelKeySizes.");
                    if (!(blockSize is RijndaelBlockSize))
                        throw new CryptoHelperException("blockSize must be an RijndaelBlockSizes.");
                    break;

                case (SymmetricAlg.TripleDES):
                    if (!(keySize is TripleDESKeySize))
                        throw new CryptoHelperException("keySize must be an TripleDESKeySizes.");
                    if (!(blockSize is TripleDESBlockSize))
                        throw new CryptoHelperException("blockSize must be an TripleDESBlockSizes.");
                    break;

                // Any SymmetricAlg value outside the five named members, such as a cast integer,
                // ends here with a plain Exception rather than CryptoHelperException.
                default:
                    throw new Exception("Invalid value for SymmetricAlgs");
            }

            // Converting a boxed enum gives its underlying value, so RC2KeySize.Bit40 becomes 40.
            // Callers divide these values by 8 to get byte counts, for example a 64-bit block
            // gives an 8-byte IV.
            KeySize = Convert.ToInt32(keySize, CultureInfo.InvariantCulture);
            BlockSize = Convert.ToInt32(blockSize, CultureInfo.InvariantCulture);
        }

        public CryptoSma()
        {
            // Defaults to AES with a 256-bit key and a 128-bit block, which means a 16-byte IV.
            SMAlg = SymmetricAlg.Aes;
            KeySize = Convert.ToInt32(AesKeySize.Bit256, CultureInfo.InvariantCulture);
            BlockSize = Convert.ToInt32(AesBlockSize.Bit128, CultureInfo.InvariantCulture);
        }
    }
}
