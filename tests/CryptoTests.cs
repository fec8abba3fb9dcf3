using ActivationCryptoEngine;
using Xunit;

namespace Salon.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void HashMD5_HashesUtf32AndPadsBytesInTurnsOfFourThreeTwoOne()
        {
            // MD5 of "abc" in UTF-32 (little endian), each byte written with 4, 3, 2, 1 hex digits in turn.
            Assert.Equal("007c0da01d00050f6989c002b0f3f27f00a701fe33e", Crypto.HashMD5("abc"));
        }
    }
}
