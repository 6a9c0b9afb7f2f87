using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ZenviVia.Crypto
{
    public delegate void CryptoProgressCallBack(int min, long max, long value);

    public static class CryptoHelper
    {
        const ulong   FcTag = 18158797384510146255;
        const ulong   ProtectedTag = 6525274435317523469;

        // Methods
        public static byte[] ComputeHash(byte[] input, HashAlg hashAlg)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            HashAlgorithm hashAlgorithm = CreateHashAlgorithm(hashAlg);
            byte[] hash = hashAlgorithm.ComputeHash(input);

            return hash;
        }

        public static byte[] ComputeHash(string input, HashAlg hashAlg)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            byte[] buffer = Encoding.UTF8.GetBytes(input);
            byte[] hash   = ComputeHash(buffer, hashAlg);

            return hash;
        }

        public static string ComputeHashToHexStr(byte[] input, HashAlg hashAlg, bool toUpper)
        {
            byte[] hash    = ComputeHash(input, hashAlg);
            string hashStr = BytesToHexStr(hash, toUpper);

            return hashStr;
        }

        public static string ComputeHashToHexStr(byte[] input, HashAlg hashAlg)
        {
            return ComputeHashToHexStr(input, hashAlg, false);
        }

        public static string ComputeHashToHexStr(string input, HashAlg hashAlg, bool toUpper)
        {
            byte[] hash    = ComputeHash(input, hashAlg);
            string hashStr = BytesToHexStr(hash, toUpper);

            return hashStr;
        }

        public static string ComputeHashToHexStr(string input, HashAlg hashAlg)
        {
            return ComputeHashToHexStr(input, hashAlg, false);
        }

        public static byte[] ComputeHashFromFile(string filePath, HashAlg hashAlg)
        {
            byte[] hash;

            if (filePath == null)
                throw new ArgumentNullException("filePath");

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                HashAlgorithm hashAlgorithm = CreateHashAlgorithm(hashAlg);

                hash = hashAlgorithm.ComputeHash(fs);
            }

            return hash;
        }

        public static string ComputeHashFromFileToHexStr(string filePath, HashAlg hashAlg, bool toUpper)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            byte[] hash    = ComputeHashFromFile(filePath, hashAlg);
            string hashStr = BytesToHexStr(hash, toUpper);

            return hashStr;
        }

        public static string ComputeHashFromFileToHexStr(string filePath, HashAlg hashAlg)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            byte[] hash    = ComputeHashFromFile(filePath, hashAlg);
            string hashStr = BytesToHexStr(hash, false);

            return hashStr;
        }

        private const int BufferSize = 131072; // 128KB

        private const int SaltSize = 8; // 8-byte (64-bit) blocks

        public static void EncryptFile(string inFile, string outFile, string phrase, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            using (FileStream fsInput = File.OpenRead(inFile))
            {
                using (FileStream fsOutput = File.Create(outFile))
                {
                    long   fileSize = fsInput.Length;

                    byte[] buffer   = new byte[BufferSize];
                    int    bytesRead  = -1;
                    long   bytesTotal = 0;

                    byte[] protectionTag = new byte[8];

                    if (String.IsNullOrEmpty(phrase))
                        protectionTag = GenerateRandomBytes(8);
                    else
                        protectionTag = BitConverter.GetBytes(ProtectedTag);

                    CryptoParameters encryptParams = new CryptoParameters(phrase, cryptoSma);

                    // Write the inverse hash base salt as the first block of the file.
                    // It is not necessary for integrity, just for remembering the salt when the file is being decrypted.
                    fsOutput.Write(encryptParams.Salt, 0, encryptParams.Salt.Length);

                    // Write phrase (non)protection tag to the output file.
                    // It is not necessary for integrity, just for remembering whether a phrase was supplied and stopping the user from being fooled by a false decryption attempt.
                    fsOutput.Write(protectionTag, 0, protectionTag.Length);

                    // Write the inverse hash base encryption IV as the second block of the file.
                    // It is not necessary for integrity, just for remembering the IV when the file is being decrypted.
                    fsOutput.Write(encryptParams.IV, 0, encryptParams.IV.Length);

                    // setting up the SHA256 hash
                    SHA256Managed hashing = new SHA256Managed();

                    // setting up the cryptography
                    using (CryptoStream cryptoWriter = new CryptoStream(fsOutput, encryptParams.Sma.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // setting up the hash tracker, which goes to just the Stream.Null
                        // this is used to evaluate the bytes written through the crypto phase (encryption phase in this case)
                        // thus the integrity of the file will remain intact
                        using (CryptoStream cryptoTracker = new CryptoStream(Stream.Null, hashing, CryptoStreamMode.Write))
                        {
                            BinaryWriter binWriter = new BinaryWriter(cryptoWriter);

                            binWriter.Write(fileSize);

                            // Write a clear tag into the output file, which is 18158797384510146255 in this case, and is very unlikely to happen in 8 bytes of a random data. Can be used to remind of the protected mode when decoding.
                            binWriter.Write(FcTag);

                            while ((bytesRead = fsInput.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                cryptoWriter.Write(buffer, 0, bytesRead);
                                cryptoTracker.Write(buffer, 0, bytesRead);

                                bytesTotal += bytesRead;

                                callback(0, fileSize, bytesTotal);
                            }

                            cryptoTracker.Flush();
                            cryptoTracker.Close();

                            byte[] hash = hashing.Hash;

                            // writes the hash at the end of the file, which already is encrypted
                            // it will help determine the integrity of the file at the end of decryption
                            cryptoWriter.Write(hash, 0, hash.Length);
                            cryptoWriter.Flush();
                        }
                    }
                }
            }
        }

        public static void EncryptFile(string inFile, string outFile, string phrase, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, phrase, null, callback);
        }

        public static void EncryptFile(string inFile, string outFile, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, null, cryptoSma, callback);
        }

        public static void EncryptFile(string inFile, string outFile, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, null, null, callback);
        }

        public static void EncryptFile(Stream inFile, string outFile, string phrase, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            using (FileStream fsOutput = File.Create(outFile))
            {
                long   fileSize    = inFile.Length;

                byte[] buffer      = new byte[BufferSize];
                int    bytesRead   = -1;
                long   bytesTotal  = 0;

                byte[] protectionTag = new byte[8];

                if (String.IsNullOrEmpty(phrase))
                    protectionTag = GenerateRandomBytes(8);
                else
                    protectionTag = BitConverter.GetBytes(ProtectedTag);

                CryptoParameters encryptParams = new CryptoParameters(phrase, cryptoSma);

                // Write the inverse hash base salt as the first block of the file.
                // It is not necessary for integrity, just for remembering the salt when the file is being decrypted.
                fsOutput.Write(encryptParams.Salt, 0, encryptParams.Salt.Length);

                // Write phrase (non)protection tag to the output file.
                // It is not necessary for integrity, just for remembering whether a phrase was supplied and stopping the user from being fooled by a false decryption attempt.
                fsOutput.Write(protectionTag, 0, protectionTag.Length);

                // Write the inverse hash base encryption IV as the second block of the file.
                // It is not necessary for integrity, just for remembering the IV when the file is being decrypted.
                fsOutput.Write(encryptParams.IV, 0, encryptParams.IV.Length);

                // setting up the SHA256 hash
                SHA256Managed hashing = new SHA256Managed();

                // setting up the cryptography
                using (CryptoStream cryptoWriter = new CryptoStream(fsOutput, encryptParams.Sma.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // setting up the hash tracker, which goes to just the Stream.Null
                    // this is used to evaluate the bytes written through the crypto phase (encryption phase in this case)
                    // thus the integrity of the file will remain intact
                    using (CryptoStream cryptoTracker = new CryptoStream(Stream.Null, hashing, CryptoStreamMode.Write))
                    {
                        BinaryWriter binWriter = new BinaryWriter(cryptoWriter);

                        binWriter.Write(fileSize);

                        // Write a clear tag into the output file, which is 18158797384510146255 in this case, and is very unlikely to happen in 8 bytes of a random data. Can be used to remind of the protected mode when decoding.
                        binWriter.Write(FcTag);

                        while ((bytesRead = inFile.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            cryptoWriter.Write(buffer, 0, bytesRead);
                            cryptoTracker.Write(buffer, 0, bytesRead);

                            bytesTotal += bytesRead;

                            callback(0, fileSize, bytesTotal);
                        }

                        cryptoTracker.Flush();
                        cryptoTracker.Close();

                        byte[] hash = hashing.Hash;

                        // writes the hash at the end of the file, which already is encrypted
                        // it will help determine the integrity of the file at the end of decryption
                        cryptoWriter.Write(hash, 0, hash.Length);
                        cryptoWriter.Flush();
                    }
                }

                inFile.Seek(0, SeekOrigin.Begin);
            }
        }

        public static void EncryptFile(Stream inFile, string outFile, string phrase, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, phrase, null, callback);
        }

        public static void EncryptFile(Stream inFile, string outFile, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, null, cryptoSma, callback);
        }

        public static void EncryptFile(Stream inFile, string outFile, CryptoProgressCallBack callback)
        {
            EncryptFile(inFile, outFile, null, null, callback);
        }

        public static void DecryptFile(string inFile, string outFile, string phrase, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            using (FileStream fsInput = File.OpenRead(inFile))
            {
                using (FileStream fsOutput = File.Create(outFile))
                {
                    long   fileSize    = -1;
                    byte[] buffer      = new byte[BufferSize];
                    int    bytesRead   = -1;
                    long   bytesTotal  = 0;
                    long   bytesOutput = 0;

                    byte[] protectionTag = new byte[8];

                    CryptoParameters decryptParams = new CryptoParameters(cryptoSma);

                    byte[] salt = new byte[SaltSize];

                    fsInput.Read(salt, 0, SaltSize);

                    fsInput.Read(protectionTag, 0, 8);

                    byte[] iv = new byte[decryptParams.BlockSize / 8];
                    fsInput.Read(iv, 0, (decryptParams.BlockSize / 8));

                    // A check to not allow decryption if a phrase was not supplied, but the file was protected
                    if ((BitConverter.ToUInt64(protectionTag, 0) == ProtectedTag) && (String.IsNullOrEmpty(phrase)))
                        throw new CryptoHelperException("A phrase missed.");

                    decryptParams.GenerateNewData(phrase, salt, iv);

                    // setting up the SHA256 hash generator
                    SHA256Managed hashing = new SHA256Managed();

                    // setting up the crypto read stream
                    using (CryptoStream cryptoReader = new CryptoStream(fsInput, decryptParams.Sma.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        // setting up the hash tracker, which goes to just the Stream.Null
                        // this will evaluate the data to be written to the output stream
                        // will help determine the integrity of the output file
                        using (CryptoStream cryptoTracker = new CryptoStream(Stream.Null, hashing, CryptoStreamMode.Write))
                        {
                            BinaryReader binReader = new BinaryReader(cryptoReader);

                            // first, the actual original file size is read from the input
                            fileSize = binReader.ReadInt64();

                            // After the file size, a clear tag is read from the input file.
                            // This tag value is 18158797384510146255 in this case and is very unlikely to be reached in 8 bytes of a random data. The value will be used to remind of the protected mode (if % phrase-supplied %) when decoding.
                            UInt64 fileCheckerTag = binReader.ReadUInt64();
                            if (FcTag != fileCheckerTag)
                                throw new CryptoHelperException("Tags do not match.");

                            long bytesChunks = (fileSize / BufferSize);
                            long bytesRemaining = (fileSize % BufferSize);

                            // then the data chunks are read from the stream, of length BufferSize, except for the last chunk
                            // the amount of data read is tracked with bytesTotal
                            // the amount of data written is tracked with bytesOutput
                            int cnk;

                            for (cnk = 0; cnk < bytesChunks; cnk++)
                            {
                                bytesRead = ReadFull(cryptoReader, buffer, buffer.Length); // reading chunk

                                // in this block, the decryption gets written to the output file, and also to the tracker stream for checking the integrity of the output file at the end of the writing phase
                                fsOutput.Write(buffer, 0, bytesRead);
                                cryptoTracker.Write(buffer, 0, bytesRead);

                                bytesTotal += bytesRead;
                                bytesOutput += bytesRead;

                                callback(0, fileSize, bytesTotal);
                            }
                            
                            if (bytesRemaining > 0)
                            {
                                bytesRead = ReadFull(cryptoReader, buffer, (int)bytesRemaining);

                                fsOutput.Write(buffer, 0, bytesRead);
                                cryptoTracker.Write(buffer, 0, bytesRead);

                                bytesTotal += bytesRead;
                                bytesOutput += bytesRead;

                                callback(0, fileSize, bytesTotal);
                            }

                            cryptoTracker.Flush();
                            cryptoTracker.Close();

                            byte[] hashNow = hashing.Hash;
                            byte[] hashFile = new byte[(hashing.HashSize / 8)];
                            bytesRead = ReadFull(cryptoReader, hashFile, hashFile.Length);

                            if ((hashFile.Length != bytesRead) || (!CheckByteArrays(hashFile, hashNow)))
                                throw new CryptoHelperException("Hash values do not match.");
                        }
                    }

                    if (bytesOutput != fileSize)
                        throw new CryptoHelperException("File sizes do not match.");
                }
            }
        }

        public static void DecryptFile(string inFile, string outFile, string phrase, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, outFile, phrase, null, callback);
        }

        public static void DecryptFile(string inFile, string outFile, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, outFile, null, cryptoSma, callback);
        }

        public static void DecryptFile(string inFile, string outFile, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, outFile, null, null, callback);
        }

        public static void DecryptFile(string inFile, ref MemoryStream outFile, string phrase, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            using (FileStream fsInput = File.OpenRead(inFile))
            {
                long   fileSize    = -1;
                byte[] buffer      = new byte[BufferSize];
                int    bytesRead   = -1;
                long   bytesTotal  = 0;
                long   bytesOutput = 0;

                byte[] protectionTag = new byte[8];

                CryptoParameters decryptParams = new CryptoParameters(cryptoSma);

                byte[] salt = new byte[SaltSize];

                fsInput.Read(salt, 0, SaltSize);

                fsInput.Read(protectionTag, 0, 8);

                byte[] iv = new byte[decryptParams.BlockSize / 8];
                fsInput.Read(iv, 0, (decryptParams.BlockSize / 8));
                if ((BitConverter.ToUInt64(protectionTag, 0) == ProtectedTag) && (String.IsNullOrEmpty(phrase)))
                    throw new CryptoHelperException("A phrase missed.");

                decryptParams.GenerateNewData(phrase, salt, iv);

                // setting up the SHA256 hash generator
                SHA256Managed hashing = new SHA256Managed();

                // setting up the crypto read stream
                using (CryptoStream cryptoReader = new CryptoStream(fsInput, decryptParams.Sma.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    using (CryptoStream cryptoTracker = new CryptoStream(Stream.Null, hashing, CryptoStreamMode.Write))
                    {
                        BinaryReader binReader = new BinaryReader(cryptoReader);

                        fileSize = binReader.ReadInt64();

                        UInt64 fileCheckerTag = binReader.ReadUInt64();
                        if (FcTag != fileCheckerTag)
                            throw new CryptoHelperException("Tags do not match.");

                        long bytesChunks = (fileSize / BufferSize);
                        long bytesRemaining = (fileSize % BufferSize);

                        int cnk;

                        for (cnk = 0; cnk < bytesChunks; cnk++)
                        {
                            bytesRead = ReadFull(cryptoReader, buffer, buffer.Length); // reading chunk

                            outFile.Write(buffer, 0, bytesRead);
                            cryptoTracker.Write(buffer, 0, bytesRead);

                            bytesTotal += bytesRead;
                            bytesOutput += bytesRead;

                            callback(0, fileSize, bytesTotal);
                        }

                        if (bytesRemaining > 0)
                        {
                            bytesRead = ReadFull(cryptoReader, buffer, (int)bytesRemaining);

                            outFile.Write(buffer, 0, bytesRead);
                            cryptoTracker.Write(buffer, 0, bytesRead);

                            bytesTotal += bytesRead;
                            bytesOutput += bytesRead;

                            callback(0, fileSize, bytesTotal);
                        }

                        cryptoTracker.Flush();
                        cryptoTracker.Close();

                        outFile.Seek(0, SeekOrigin.Begin);

                        byte[] hashNow = hashing.Hash;
                        byte[] hashFile = new byte[(hashing.HashSize / 8)];
                        bytesRead = ReadFull(cryptoReader, hashFile, hashFile.Length);
                        if ((hashFile.Length != bytesRead) || (!CheckByteArrays(hashFile, hashNow)))
                            throw new CryptoHelperException("Hash values do not match.");
                    }
                }

                if (bytesOutput != fileSize)
                    throw new CryptoHelperException("File sizes do not match.");
            }
        }

        public static void DecryptFile(string inFile, ref MemoryStream outFile, string phrase, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, ref outFile, phrase, null, callback);
        }

        public static void DecryptFile(string inFile, ref MemoryStream outFile, CryptoSma cryptoSma, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, ref outFile, null, cryptoSma, callback);
        }

        public static void DecryptFile(string inFile, ref MemoryStream outFile, CryptoProgressCallBack callback)
        {
            DecryptFile(inFile, ref outFile, null, null, callback);
        }

        public static string EncryptString(string plainText, CryptoParameters encryptParams)
        {
            try
            {
                byte[] plainData  = Encoding.UTF8.GetBytes(plainText);

                string cipherText = String.Empty;

                SymmetricAlgorithm cryptoProvider = encryptParams.Sma;

                ICryptoTransform encryptor = cryptoProvider.CreateEncryptor();

                using (MemoryStream memory = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(memory, encryptor, CryptoStreamMode.Write))
                    {
                        crypto.Write(plainData, 0, plainData.Length);
                        crypto.FlushFinalBlock();
                    }

                    byte[] cipherData = memory.ToArray();

                    cipherText = Convert.ToBase64String(cipherData);
                }

                return cipherText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string DecryptString(string cipherText, CryptoParameters decryptParams)
        {
            try
            {
                int bytesRead = 0;

                byte[] cipherData    = Convert.FromBase64String(cipherText);
                byte[] plainData     = new byte[cipherData.Length];

                SymmetricAlgorithm cryptoProvider = decryptParams.Sma;

                ICryptoTransform decryptor = cryptoProvider.CreateDecryptor();
                using (MemoryStream memory = new MemoryStream(cipherData))
                {
                    using (CryptoStream crypto = new CryptoStream(memory, decryptor, CryptoStreamMode.Read))
                    {
                        bytesRead = ReadFull(crypto, plainData, plainData.Length);
                    }
                }

                string plainText = Encoding.UTF8.GetString(plainData, 0, bytesRead);
                
                return plainText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool IsPhraseProtected(string filePath)
        {
            using (FileStream fsInput = File.OpenRead(filePath))
            {
                byte[] protectionTag = new byte[8];
                fsInput.Seek(SaltSize, SeekOrigin.Begin);
                fsInput.Read(protectionTag, 0, 8);

                if (BitConverter.ToUInt64(protectionTag, 0) == ProtectedTag)
                    return true;
                else
                    return false;
            }
        }

        // Internal methods
        internal static byte[] GenerateRandomBytes(int count)
        {
            byte[] randomBytes = new byte[count];
            using (RandomNumberGenerator rng = new RNGCryptoServiceProvider())
            {
                rng.GetNonZeroBytes(randomBytes);
            }
            return randomBytes;
        }

        // A single Read may return fewer bytes than asked; this reads until count bytes are in or the stream ends
        internal static int ReadFull(Stream stream, byte[] buffer, int count)
        {
            int total = 0;
            int bytesRead;
            while ((total < count) && ((bytesRead = stream.Read(buffer, total, count - total)) != 0))
                total += bytesRead;
            return total;
        }

        // Generates the salt used for deriving a key from a phrase
        public static byte[] GenerateSalt(int saltSize)
        {
            return GenerateRandomBytes(saltSize);
        }
        public static byte[] GenerateSalt()
        {
            return GenerateSalt(SaltSize);
        }

        internal static string GeneratePhrase(byte[] input1, byte[] input2)
        {
            return Convert.ToBase64String(ComputeHash(CombineBytes(TransformBytes(input1), TransformBytes(input2)), HashAlg.SHA384));
        }

        public static byte[] DeriveKey(string phrase, byte[] salt, int keySize, int iterations)
        {
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(phrase, salt, iterations);
            return deriveBytes.GetBytes(keySize / 8);
        }

        public static byte[] DeriveKey(string phrase, byte[] salt, int keySize)
        {
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(phrase, salt, 1000);
            return deriveBytes.GetBytes(keySize / 8);
        }

        public static byte[] HexStrToBytes(string data, bool fromUpper)
        {
            if (String.IsNullOrEmpty(data))
                return null;

            int a = 'a';
            int beta = 'a' - '0' - 10;
            if (fromUpper)
            {
                a = 'A';
                beta = 'A' - '0' - 10;
            }

            var bin = new byte[data.Length / 2];
            for (var i = 0; i < bin.Length; ++i)
            {
                var x = data[i*2    ] - a;
                var y = data[i*2 + 1] - a;
                x += 10 + ((x >> 31) & beta);
                y += 10 + ((y >> 31) & beta);
                y &= 0xF;
                bin[i] = (byte) (y | (x << 4));
            }
            return bin;
        }
        public static byte[] HexStrToBytes(string data)
        {
            return HexStrToBytes(data, false);
        }

        public static string BytesToHexStr(byte[] input, bool toUpper)
        {
            int a = 87; //'a' - 10;
            int beta = -39; //-('a' - 10 - '0');
            if (toUpper)
            {
                a = 55; // 'A' - 10;
                beta = -7; //-('A' - 10 - '0');
            }

            var chs = new char[input.Length * 2];
            for (var i = 0; i < input.Length; ++i)
            {
                var x = input[i] >> 4;
                chs[i * 2] = (char)(a + x + (((x - 10) >> 31) & beta));
                x = input[i] & 0xf;
                chs[i * 2 + 1] = (char)(a + x + (((x - 10) >> 31) & beta));
            }
            return new string(chs);
        }
        public static string BytesToHexStr(byte[] input)
        {
            return BytesToHexStr(input, false);
        }

        internal static HashAlgorithm CreateHashAlgorithm(HashAlg hashAlg)
        {
            HashAlgorithm hashAlgorithm;

            switch (hashAlg)
            {
                case (HashAlg.MD5):
                    hashAlgorithm = new MD5CryptoServiceProvider();
                    break;
                case (HashAlg.RIPEMD160):
                    hashAlgorithm = new RIPEMD160Managed();
                    break;
                case (HashAlg.SHA1):
                    hashAlgorithm = new SHA1Managed();
                    break;
                case (HashAlg.SHA256):
                    hashAlgorithm = new SHA256Managed();
                    break;
                case (HashAlg.SHA384):
                    hashAlgorithm = new SHA384Managed();
                    break;
                case (HashAlg.SHA512):
                    hashAlgorithm = new SHA512Managed();
                    break;
                default:
                    throw new Exception("Invalid value for HashAlg");
            }

            return hashAlgorithm;
        }

        internal static SymmetricAlgorithm CreateSymmetricAlgorithm(CryptoSma cryptoSMA)
        {
            SymmetricAlgorithm symmetricAlgorithm;

            switch(cryptoSMA.SMAlg)
            {
                case SymmetricAlg.Aes:
                    symmetricAlgorithm = new AesManaged();
                    break;

                case SymmetricAlg.DES:
                    symmetricAlgorithm = new DESCryptoServiceProvider();
                    break;

                case SymmetricAlg.RC2:
                    symmetricAlgorithm = new RC2CryptoServiceProvider();
                    break;

                case SymmetricAlg.Rijndael:
                    symmetricAlgorithm = new RijndaelManaged();
                    break;

                case SymmetricAlg.TripleDES:
                    symmetricAlgorithm = new TripleDESCryptoServiceProvider();
                    break;

                default:
                    throw new Exception("Invalid value for SymmetricAlgs");
            }

            // Set the key size to the desired value.
            symmetricAlgorithm.KeySize = cryptoSMA.KeySize;

            symmetricAlgorithm.BlockSize = cryptoSMA.BlockSize;

            return symmetricAlgorithm;
        }

        private static byte[] TransformBytes(byte[] bytes)
        {
            byte[] transformed = new byte[bytes.Length];
            int cnt = 0;

            for (int i = 0; i < bytes.Length; i += 2)
            {
                transformed[cnt] = bytes[i]; cnt++;
            }

            for (int i = 1; i < bytes.Length; i += 2)
            {
                transformed[cnt] = bytes[i]; cnt++;
            }

            return transformed;
        }

        private static byte[] CombineBytes(byte[] bytes1, byte[] bytes2)
        {
            byte[] combined = new byte[bytes1.Length + bytes2.Length];
            Buffer.BlockCopy(bytes1, 0, combined, 0, bytes1.Length);
            Buffer.BlockCopy(bytes2, 0, combined, bytes1.Length, bytes2.Length);
            return combined;
        }

        private static bool CheckByteArrays(byte[] bytes1, byte[] bytes2)
        {
            if (bytes1.Length == bytes2.Length)
            {
                for (int i = 0; i < bytes1.Length; i++)
                    if (bytes1[i] != bytes2[i])
                        return false;

                return true;
            }
            else
                return false;
        }
    }
}
