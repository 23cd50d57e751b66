using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ScreenCapture2

{
    public class TsFingerPrint
    {

        /// <summary>
        /// TsPacket length to identify offset of packet.
        /// </summary>
        private const int TSPacketLength = 188;
        
            /// <summary>
            /// Creates a list with the first packet modified with information
            /// that can be used at a later point to verify that the stick in use
            /// is able to capture the desired channel.
            /// </summary>
            /// <param name="recTitle">The title of the original recording.</param>
            /// <param name="recDesc">The description of the original recording.</param>
            /// <returns>A list of TS packets with one packet modified with metadata.</returns>
            public static List<byte[]> CreateFingerPrint(string recTitle, string recDesc)
            {
                List<byte[]> TPs = new List<byte[]>();

                byte[] recTitleBytes = Encoding.UTF8.GetBytes(recTitle);
                byte[] recDescBytes = Encoding.UTF8.GetBytes(recDesc);

                // One packet is built per step, and the count depends only on the title length.
                // For example, a 10-byte title gives 185 / 16 = 11 packets. A title of 180 bytes
                // or more gives an empty list. A null title or description throws in GetBytes.
                int iterations = 185 / (recTitleBytes.Length + 6);

                int continuityCounter = 0;
                for (int i = 0; i < iterations; ++i)
                {
                    // 185 is the 188-byte packet minus its 3 header bytes.
                    byte[] tsPayLoad = new byte[185];
                    int currentPosition = 0;

                    using (Stream recTitleBytesFromMemory = new MemoryStream(recTitleBytes))
                    using (Stream recDescBytesFromMemory = new MemoryStream(recDescBytes))
                    using (Stream tsPayLoadInMemory = new MemoryStream(tsPayLoad))
                    {
                        // The layout is title, zero byte, description, zero byte. If both texts
                        // plus the two terminators exceed 185 bytes, the read or index write
                        // throws; past 177 bytes, the timestamp write does.
                        recTitleBytesFromMemory.Read(tsPayLoad, currentPosition, recTitleBytes.Length);
                        currentPosition = recTitleBytes.Length;

                        tsPayLoad[recTitleBytes.Length] = new byte();
                        ++currentPosition;

                        recDescBytesFromMemory.Read(tsPayLoad, currentPosition, recDescBytes.Length);
                        currentPosition = currentPosition + recDescBytes.Length;

                        tsPayLoad[currentPosition] = new byte();
                        ++currentPosition;

                        // The value is milliseconds since the Unix epoch.
                        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        long epochInMiliSeconds = (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
                        byte[] timestampBytes = BitConverter.GetBytes(epochInMiliSeconds);
                        // The 8 timestamp bytes follow the second terminator, in machine byte order.
                        Array.Copy(timestampBytes, 0, tsPayLoad, currentPosition, 8);
                        currentPosition += 8;

                        tsPayLoadInMemory.Read(tsPayLoad, currentPosition, tsPayLoad.Length - currentPosition);

                        TPs.Add(CreateNullTp(continuityCounter, tsPayLoad));
                        // The counter is a 4-bit field and wraps within 0..15. For example, the
                        // 17th packet gets 0 again.
                        continuityCounter = ++continuityCounter % (0x0f + 1);
                    }
                }

                return TPs;
            }

            /// <summary>
            /// Expands a file to have empty space where data can be added.
            /// </summary>
            /// <param name="stream">The file to expand.</param>
            /// <param name="offset">The point in the file where data should be added and the file expanded.</param>
            /// <param name="extraBytes">Amount of bytes to expand the file with.</param>
            public static void ExpandFile(FileStream stream, long offset, int extraBytes)
            {
                // Inserts extraBytes zero bytes at offset and shifts the rest of the file up. The
                // whole tail is held in memory. offset must lie between 0 and Length. The stream
                // must be readable, writable and seekable. On return, Position is at the new end
                // of the file.
                byte[] pad = new byte[extraBytes];
                byte[] remainingData = new byte[stream.Length - offset];
                stream.Position = offset;
                stream.Read(remainingData, 0, remainingData.Length);
                stream.Position = offset;
                stream.Write(pad, 0, pad.Length);
                stream.Write(remainingData, 0, remainingData.Length);
            }

            /// <summary>
            /// Adds a 0 byte at the end of the array.
            /// </summary>
            /// <param name="array">The array to expand with 1 byte with the value 0.</param>
            /// <returns>The array with 1 extra byte with the value 0.</returns>
            private static byte[] AddStringEndZero(byte[] array)
            {
                // adds an extra zero at the end of the array
                byte[] arrayWithZeroAtEnd = new byte[array.Length + 1];
                Array.Copy(array, arrayWithZeroAtEnd, array.Length);
                arrayWithZeroAtEnd[array.Length] = new byte();
                return arrayWithZeroAtEnd;
            }

            /// <summary>
            /// Creates a TsPacket with only a payload.
            /// </summary>
            /// <param name="continuityCounter">A value that changes with the order the packets are in.</param>
            /// <param name="payload">A byte array with only the payload. The length shall be 185.</param>
            /// <returns>A byte array representing the TsPacket.</returns>
            private static byte[] CreateNullTp(int continuityCounter, byte[] payload)
            {
                byte[] syncByte = new byte[] { 0x47 };
                byte[] tsErrorPUSIPriorityPidL = new byte[] { 0x00 };
                // The high nibble 0x10 marks payload only, with no adaptation field.
                // continuityCounter must stay in 0..15, or it carries into those flag bits.
                byte[] tsScramblingAndCCJustPayload = new byte[] { (byte)(0x10 + continuityCounter) };

                // marker bytes to identify a fingerprint
                byte[] marker = new byte[] { 0x3C, 0x57, 0x3A, 0x6E, 0x6F, 0x74, 0x3E };

                // This is 3, the header size, and the payload is copied in after it.
                int headerLength = syncByte.Length + tsErrorPUSIPriorityPidL.Length + tsScramblingAndCCJustPayload.Length;

                byte[] tp = new byte[TSPacketLength];

                Array.Copy(syncByte, tp, syncByte.Length);
                Array.Copy(tsErrorPUSIPriorityPidL, 0, tp, syncByte.Length, tsErrorPUSIPriorityPidL.Length);
                Array.Copy(tsScramblingAndCCJustPayload, 0, tp, syncByte.Length + tsErrorPUSIPriorityPidL.Length, tsScramblingAndCCJustPayload.Length);

                // The marker bytes sit at fixed payload offsets 14-15 and 33-37. They overwrite
                // whatever title or description bytes lie there, so a reader finds them at header
                // offset + 14 and + 33.
                payload[14] = marker[0];
                payload[15] = marker[1];
                payload[33] = marker[2];
                payload[34] = marker[3];
                payload[35] = marker[4];
                payload[36] = marker[5];
                payload[37] = marker[6];

                // Write data out to first packet
                Array.Copy(payload, 0, tp, headerLength, 185);

                return tp;
            }
        
    }
}
