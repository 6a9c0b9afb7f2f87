using System;
using ZenviVia.Crypto;
using ZenviVia.Json.JsonNETConfig;

namespace Example
{
    /// <summary>
    /// Short example of the libraries that run outside Windows: "crypto FILE [PHRASE]" and
    /// "config DEFAULT.json USER.json".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only the file is required; a third argument is the phrase, and any further ones are
            // ignored.
            if (args.Length >= 2 && args[0] == "crypto")
            {
                return Crypto(args[1], args.Length > 2 ? args[2] : null);
            }

            // Config needs exactly the two paths; any other count falls through to the usage text.
            if (args.Length == 3 && args[0] == "config")
            {
                Config config = new Config();
                config.DefaultConfFilePath = args[1];
                config.UserConfFilePath = args[2];
                Console.WriteLine(config.Global.ToJsonString());
                return 0;
            }

            Console.Error.WriteLine("usage: Example.exe crypto FILE [PHRASE] | config DEFAULT.json USER.json");
            // Exit code 2 marks a usage error, kept apart from the 0 of a successful run.
            return 2;
        }

        /// <summary>
        /// Encrypts FILE into FILE.enc, decrypts that into FILE.dec and prints both hashes.
        /// </summary>
        private static int Crypto(string file, string phrase)
        {
            // The helpers require a callback even when progress is not shown.
            CryptoProgressCallBack progress = (min, max, value) => { };
            // The same phrase, or null for both, must be used here and in DecryptFile.
            CryptoHelper.EncryptFile(file, file + ".enc", phrase, progress);
            Console.WriteLine("phrase-protected: " + CryptoHelper.IsPhraseProtected(file + ".enc"));
            CryptoHelper.DecryptFile(file + ".enc", file + ".dec", phrase, progress);
            Console.WriteLine("SHA256 " + file + ": " + CryptoHelper.ComputeHashFromFileToHexStr(file, HashAlg.SHA256));
            // Equal hashes for FILE and FILE.dec show the round trip kept every byte.
            Console.WriteLine("SHA256 " + file + ".dec: " + CryptoHelper.ComputeHashFromFileToHexStr(file + ".dec", HashAlg.SHA256));
            return 0;
        }
    }
}
