/*
 * Checks that MultiIcon builds each image of a many-image icon by its index in the file. Ico
 * writes a 32 and a 16 pixel image in that order, so index 0 gives 32 and index 1 gives 16.
 */
namespace PelriRia.Tools.Tests
{
    using System.Drawing;
    using System.IO;
    using Xunit;

    public class MultiIconTests
    {
        [Fact]
        public void BuildsTheIconOfTheGivenImage()
        {
            var icons = new MultiIcon(new Icon(new MemoryStream(Ico(32, 16))));
            Assert.Equal(16, icons.BuildIcon(1).ToBitmap().Width);
            Assert.Equal(32, icons.BuildIcon(0).Width);
        }

        /// <summary>An .ico file of blank 32-bit images of the given sizes.</summary>
        private static byte[] Ico(params int[] sizes)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write((short)0);
            writer.Write((short)1);
            writer.Write((short)sizes.Length);
            // Image data starts after the 6-byte header and one 16-byte entry per image. For sizes
            // 32 and 16 that is 38, and the second image starts 40 + 4096 + 128 = 4264 bytes
            // later.
            int offset = 6 + 16 * sizes.Length;
            foreach (int n in sizes)
            {
                writer.Write(new[] { (byte)n, (byte)n, (byte)0, (byte)0 });
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(40 + n * n * 4 + n * 4);
                writer.Write(offset);
                offset += 40 + n * n * 4 + n * 4;
            }
            foreach (int n in sizes)
            {
                // Each image begins with its 40-byte header, and the height is given doubled
                // because icon images count the mask under the pixels.
                foreach (int value in new[] { 40, n, 2 * n, 0x200001, 0, n * n * 4 + n * 4, 0, 0, 0, 0 })
                    writer.Write(value);
                writer.Write(new byte[n * n * 4 + n * 4]);
            }
            return stream.ToArray();
        }
    }
}
