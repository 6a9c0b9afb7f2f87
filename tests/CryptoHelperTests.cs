/*
 * Checks CryptoHelper end to end: hex digests of a string, bytes and a file, hex encoding both
 * ways, file encryption with and without a phrase, string encryption, and the errors it raises.
 * Every file test writes into the per-test folder from TempFolder, so encrypted and decrypted
 * outputs sit beside the sample and are removed with it.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using ZenviVia.Crypto;

namespace TrayPanels.Tests
{
    public class CryptoHelperTests : TempFolder
    {
        /// <summary>
        /// Matches the progress callback the encrypt and decrypt calls require and ignores every
        /// report.
        /// </summary>
        private static void NoProgress(int min, long max, long value)
        {
        }

        /// <summary>
        /// Writes a file of more than two 128 KB chunks with a remainder.
        /// </summary>
        private string WriteSample(out byte[] data)
        {
            // 300001 bytes is two full 131072-byte chunks (262144) plus 37857 left over, so the
            // last partial chunk is exercised too.
            data = new byte[300001];
            // The fixed seed gives the same bytes on every run, so a failure can be reproduced.
            new Random(7).NextBytes(data);
            string path = Path.Combine(dir, "sample.bin");
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void HashesMatchPublishedValues()
        {
            // Without the upper-case flag the digest comes back in lower-case hex.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", CryptoHelper.ComputeHashToHexStr("abc", HashAlg.SHA256));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CryptoHelper.ComputeHashToHexStr(Encoding.ASCII.GetBytes("abc"), HashAlg.MD5, true));

            string path = Path.Combine(dir, "abc.txt");
            File.WriteAllText(path, "abc");
            // The file holds the same three characters, so the file overload must give the same
            // digest as hashing the text.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", CryptoHelper.ComputeHashFromFileToHexStr(path, HashAlg.SHA1));
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", CryptoHelper.ComputeHashFromFileToHexStr(path, HashAlg.SHA1, true));
        }

        [Fact]
        public void HexStringsTurnBackIntoTheSameBytes()
        {
            // 0x00 and 0xff test the leading-zero and highest-nibble cases of the hex conversion.
            byte[] salt = { 0x00, 0x0f, 0xa0, 0xff, 0x5c };
            Assert.Equal(salt, CryptoHelper.HexStrToBytes(CryptoHelper.BytesToHexStr(salt)));
            // The upper-case flag has to be passed to both calls for the round trip to hold.
            Assert.Equal(salt, CryptoHelper.HexStrToBytes(CryptoHelper.BytesToHexStr(salt, true), true));
            // An empty string gives null, not an empty array.
            Assert.Null(CryptoHelper.HexStrToBytes(""));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void FilesRoundTripThroughThePathStreamAndMemoryStreamOverloads(string phrase)
        {
            byte[] data;
            string plain = WriteSample(out data);

            CryptoHelper.EncryptFile(plain, plain + ".enc", phrase, NoProgress);
            // The header records whether a phrase was used, so only the "secret" run reports
            // protection.
            Assert.Equal(phrase != null, CryptoHelper.IsPhraseProtected(plain + ".enc"));
            CryptoHelper.DecryptFile(plain + ".enc", plain + ".dec", phrase, NoProgress);
            Assert.Equal(data, File.ReadAllBytes(plain + ".dec"));

            using (FileStream input = File.OpenRead(plain))
            {
                // The stream overload leaves the input open, so the using block closes it once
                // encryption is done.
                CryptoHelper.EncryptFile(input, plain + ".enc2", phrase, NoProgress);
            }
            MemoryStream mem = new MemoryStream();
            // ToArray still works after a MemoryStream is closed, so the check does not depend on
            // whether DecryptFile closes it.
            CryptoHelper.DecryptFile(plain + ".enc2", ref mem, phrase, NoProgress);
            Assert.Equal(data, mem.ToArray());
        }

        [Fact]
        public void ProtectedFileRefusesAMissingOrWrongPhraseAndAlteredBytes()
        {
            byte[] data;
            string plain = WriteSample(out data);
            string enc = plain + ".enc";
            CryptoHelper.EncryptFile(plain, enc, "secret", NoProgress);
            MemoryStream mem = new MemoryStream();

            // The overload without a phrase argument must detect the protected header and refuse
            // before decrypting anything.
            CryptoHelperException missed = Assert.Throws<CryptoHelperException>(() => CryptoHelper.DecryptFile(enc, plain + ".dec", NoProgress));
            Assert.Equal("A phrase missed.", missed.Message);
            // A wrong key also breaks the padding, which the decrypting stream reports as it closes.
            Assert.ThrowsAny<Exception>(() => CryptoHelper.DecryptFile(enc, ref mem, "wrong", NoProgress));

            byte[] altered = File.ReadAllBytes(enc);
            // XOR with 0x55 flips four bits of one byte near the middle of the ciphertext.
            altered[altered.Length / 2] ^= 0x55;
            File.WriteAllBytes(enc, altered);
            // Unlike the wrong phrase, altered bytes must raise the helper's own exception type.
            Assert.Throws<CryptoHelperException>(() => CryptoHelper.DecryptFile(enc, ref mem, "secret", NoProgress));
        }

        [Fact]
        public void StringsDecryptWithParametersRebuiltFromPhraseSaltAndIV()
        {
            CryptoSma aes128 = new CryptoSma(SymmetricAlg.Aes, AesKeySize.Bit128, AesBlockSize.Bit128);
            // Built from only a phrase and algorithm, the parameters generate their own Salt and
            // IV, which the test reads back.
            CryptoParameters original = new CryptoParameters("phrase", aes128);
            string cipher = CryptoHelper.EncryptString("proxy password", original);

            Assert.Equal("proxy password", CryptoHelper.DecryptString(cipher, new CryptoParameters("phrase", original.Salt, original.IV, aes128)));
            // A different phrase derives another key but is expected to return some other text
            // rather than throw.
            Assert.NotEqual("proxy password", CryptoHelper.DecryptString(cipher, new CryptoParameters("other", original.Salt, original.IV, aes128)));
        }

        [Fact]
        public void SizesOfAnotherAlgorithmAreRefused()
        {
            // A DES key size paired with AES is refused, and so is an AES block size paired with
            // TripleDES.
            Assert.Throws<CryptoHelperException>(() => new CryptoSma(SymmetricAlg.Aes, DESKeySize.Bit64, AesBlockSize.Bit128));
            Assert.Throws<CryptoHelperException>(() => new CryptoSma(SymmetricAlg.TripleDES, TripleDESKeySize.Bit128, AesBlockSize.Bit128));
            // An 8-byte IV is refused by the constructor that takes phrase, salt and IV.
            Assert.Throws<CryptoHelperException>(() => new CryptoParameters("phrase", CryptoHelper.GenerateSalt(), new byte[8]));
        }
    }
}
