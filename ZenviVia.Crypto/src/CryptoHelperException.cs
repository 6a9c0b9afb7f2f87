/*
 * Defines an exception type whose constructors take no arguments, a message, or a message with an
 * inner exception, passing them to the base Exception.
 */
namespace ZenviVia.Crypto
{
    using System;

    public class CryptoHelperException : Exception
    {
        public CryptoHelperException()
        {
        }

        public CryptoHelperException(string message)
            : base(message)
        {
        }

        public CryptoHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
