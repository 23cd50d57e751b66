/*
 * Checks the Crypto helpers and the fingerprint packets. Data encrypted under a password comes
 * back only with that password, in memory and through files. Digests come out as lowercase hex.
 * Each fingerprint packet carries fixed header bytes, fixed markers, the title and a current
 * timestamp.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ScreenCapture2;
using Utils;
using Xunit;

namespace Tests
{
    public class CryptoTests
    {
        [Fact]
        public void EncryptedDataComesBackOnlyWithThePassword()
        {
            byte[] data = Encoding.UTF8.GetBytes("a text to hide");
            byte[] cipher = Crypto.Encrypt(data, "secret");
            Assert.NotEqual(data, cipher);
            Assert.Equal(data, Crypto.Decrypt(cipher, "secret"));
            // A wrong password has to fail with some CryptographicException subtype rather than
            // hand back other bytes.
            Assert.ThrowsAny<CryptographicException>(() => Crypto.Decrypt(cipher, "wrong"));
            // The overload without a password round-trips a string.
            Assert.Equal("a text to hide", Crypto.Decrypt(Crypto.Encrypt("a text to hide")));
            string clear = Path.GetTempFileName(), hidden = clear + ".aes", back = clear + ".back";
            File.WriteAllBytes(clear, data);
            Crypto.Encrypt(clear, hidden, "secret");
            Crypto.Decrypt(hidden, back, "secret");
            Assert.Equal(data, File.ReadAllBytes(back));
        }

        [Fact]
        public void Sha256IsTheStandardDigestInHex()
        {
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypto.HashSHA256("abc"));
            // The same text gives another digest when hashed as UTF-16, so the one-argument
            // overload encodes it some other way.
            Assert.NotEqual(Crypto.HashSHA256("äbc"), Crypto.HashSHA256("äbc", Encoding.Unicode));
        }

        [Fact]
        public void FingerPrintPacketsHaveTheHeaderAndTheMarkers()
        {
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var packets = TsFingerPrint.CreateFingerPrint("Title", "A description of the whole take");
            long after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Integer division, so 16 packets.
            Assert.Equal(185 / 11, packets.Count);
            for (int i = 0; i < packets.Count; i++)
            {
                Assert.Equal(188, packets[i].Length);
                // The third byte counts with the packet index modulo 16, from 0x10 for the first
                // packet to 0x1F for the sixteenth.
                Assert.Equal(new byte[] { 0x47, 0x00, (byte)(0x10 + i % 16) }, packets[i].Take(3));
                Assert.Equal(new byte[] { 0x3C, 0x57 }, packets[i].Skip(3 + 14).Take(2));
                Assert.Equal(new byte[] { 0x3A, 0x6E, 0x6F, 0x74, 0x3E }, packets[i].Skip(3 + 33).Take(5));
                // The title and its terminator, then the timestamp after the description's terminator.
                Assert.Equal(Encoding.UTF8.GetBytes("Title\0"), packets[i].Skip(3).Take(6));
                // Eight bytes at offset 41, read as Unix milliseconds, must fall between the clock
                // readings taken around the call.
                Assert.InRange(BitConverter.ToInt64(packets[i], 3 + 38), before, after);
            }
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
            // Inserting 3 zero bytes at position 2 pushes the tail back, so 1,2,3,4 becomes
            // 1,2,0,0,0,3,4.
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
                TsFingerPrint.ExpandFile(stream, 2, 3);
            Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 3, 4 }, File.ReadAllBytes(file));
        }
    }
}
