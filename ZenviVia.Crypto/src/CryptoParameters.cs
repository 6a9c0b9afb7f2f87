/*
 * Wraps one symmetric cipher object built from a CryptoSma (the default CryptoSma when none is
 * given) and fills in its IV and key from a phrase, a salt and an IV. Every constructor chains to
 * the four-argument one, which must create Sma before calling GenerateNewData, because that method
 * reads Sma.BlockSize and Sma.KeySize. GenerateNewData can be called again later to refill salt,
 * IV and key on the same cipher object, as the decryption path does with values read from a file
 * header. IV, Key, KeySize and BlockSize are read straight from the cipher object, so they always
 * match what it will use.
 */
using System;
using System.Security.Cryptography;

namespace ZenviVia.Crypto
{
    public class CryptoParameters
    {
        public SymmetricAlgorithm Sma { get; private set; }
        public byte[]             Salt { get; private set; }
        public byte[]             IV
        {
            get { return Sma.IV; }
        }
        public byte[] Key
        {
            get { return Sma.Key; }
        }
        public int KeySize
        {
            get { return Sma.KeySize; }
        }
        public int BlockSize
        {
            get { return Sma.BlockSize; }
        }
        public bool IsProtected { get; private set; }

        public CryptoParameters(string phrase, byte[] salt, byte[] iv, CryptoSma cryptoSma)
        {
            if (cryptoSma == null)
                cryptoSma = new CryptoSma();

            Sma = CryptoHelper.CreateSymmetricAlgorithm(cryptoSma);

            GenerateNewData(phrase, salt, iv);
        }

        public CryptoParameters(byte[] salt, byte[] iv, CryptoSma cryptoSma): this(null, salt, iv, cryptoSma)
        {
        }

        public CryptoParameters(string phrase, byte[] salt, byte[] iv): this(phrase, salt, iv, null)
        {
        }

        public CryptoParameters(byte[] salt, byte[] iv): this(null, salt, iv, null)
        {
        }

        public CryptoParameters(string phrase, CryptoSma cryptoSma): this(phrase, null, null, cryptoSma)
        {
        }

        public CryptoParameters(CryptoSma cryptoSma): this(null, null, null, cryptoSma)
        {
        }

        public CryptoParameters(string phrase): this(phrase, null, null, null)
        {
        }

        public CryptoParameters(): this(null, null, null, null)
        {
        }

        public void GenerateNewData(string phrase, byte[] salt, byte[] iv)
        {
            if (String.IsNullOrEmpty(phrase))
                IsProtected = false;
            else
                IsProtected = true;

            // A missing salt becomes GenerateSalt's default of 8 random non-zero bytes.
            if (salt == null)
                salt = CryptoHelper.GenerateSalt();

            // The IV length must be exactly one block: AES with a 128-bit block needs 16 bytes,
            // and a 15- or 32-byte IV throws.
            if (iv == null)
                iv = CryptoHelper.GenerateRandomBytes(Sma.BlockSize/8);

            else
                if (iv.Length != (Sma.BlockSize / 8))
                    throw new CryptoHelperException("Wrong IV size passed to the CryptoParameters.");

            // The string handed to DeriveKey is a value derived from salt and IV followed by the
            // phrase; with a null or empty phrase only that prefix is left, so the key still
            // depends on salt and IV.
            phrase = CryptoHelper.GeneratePhrase(salt, iv) + phrase;

            Salt = salt;

            Sma.IV = iv;

            // Derive key after the phrase, salt and iv are all assigned to the instance.
            Sma.Key = CryptoHelper.DeriveKey(phrase, salt, Sma.KeySize);
        }

        public void GenerateNewData(string phrase)
        {
            GenerateNewData(phrase, null, null);
        }

        public void GenerateNewData()
        {
            GenerateNewData(null, null, null);
        }
    }
}
