/*
 * Checks that LegacyProjectFileInfo reads a binary header (magic, version, task GUID) and maps
 * known task GUIDs to current ones, and checks its length-prefixed UTF-16 string reader.
 */
using System;
using System.IO;
using System.Text;

using PelvaNia.Framework;

using Xunit;

namespace PelvaNia.Framework.Tests
{
    public class LegacyProjectFileInfoTests
    {
        /// <summary>
        /// Writes a 24-byte header: a 4-byte magic, a uint version of 3 and a 16-byte GUID. The
        /// temporary file is deleted before any assertion runs, so the constructor must read
        /// everything it reports.
        /// </summary>
        private static LegacyProjectFileInfo ReadHeader(uint magic, string guid)
        {
            string fileName = Path.GetTempFileName();

            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
                {
                    writer.Write(magic);
                    writer.Write(3u);
                    // Guid.ToByteArray uses .NET's mixed-endian layout, which the reader must
                    // reverse to get the same GUID back.
                    writer.Write(new Guid(guid).ToByteArray());
                }

                return new LegacyProjectFileInfo(fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void KnownLegacyKeyReadsWithItsCurrentKey()
        {
            LegacyProjectFileInfo info = ReadHeader(0xBB00BB00, "8E376824-EA6C-4CB7-AA05-A30CB84D359B");

            Assert.True(info.Valid);
            Assert.Equal(3u, info.FileVersion);
            // TaskGuid comes back in lower-case hyphenated form, whatever the case of the input.
            Assert.Equal("8e376824-ea6c-4cb7-aa05-a30cb84d359b", info.TaskGuid);
            Assert.Equal("10253C4C-229D-4c87-8D1D-169EFDFED869", info.NewTaskGuid);
        }

        [Fact]
        public void UnknownKeyStaysValidWithEmptyCurrentKey()
        {
            // A random GUID still passes validation; only the mapping to a current key is empty.
            LegacyProjectFileInfo info = ReadHeader(0xBB00BB00, Guid.NewGuid().ToString());

            Assert.True(info.Valid);
            Assert.Equal(String.Empty, info.NewTaskGuid);
        }

        [Fact]
        public void WrongMagicOrShortFileIsNotValid()
        {
            Assert.False(ReadHeader(0x12345678, "8E376824-EA6C-4CB7-AA05-A30CB84D359B").Valid);

            string fileName = Path.GetTempFileName();
            try
            {
                // Only the 4 magic bytes are written, so the header is too short to be valid.
                File.WriteAllBytes(fileName, BitConverter.GetBytes(0xBB00BB00));
                Assert.False(new LegacyProjectFileInfo(fileName).Valid);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void ReadStringReadsLengthPrefixedUtf16()
        {
            // "Project" is 7 characters, giving 14 UTF-16 bytes; the 32-bit prefix holds the byte
            // count of 14, not the character count.
            byte[] text = Encoding.Unicode.GetBytes("Project");
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(text.Length);
            writer.Write(text);
            stream.Position = 0;
            BinaryReader reader = new BinaryReader(stream);

            Assert.Equal("Project", LegacyProjectFileInfo.ReadString(ref reader));
        }
    }
}
