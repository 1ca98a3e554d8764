namespace PelriRia.Tools
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Gives each image of a multi-image icon as an icon of its own.
    /// </summary>
    public class MultiIcon
    {
        private readonly byte[] data;

        public MultiIcon(Icon icon)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                icon.Save(stream);
                this.data = stream.ToArray();
            }
        }

        /// <summary>
        /// Image i (from 0, in the order of the .ico directory) written as a one-image .ico file.
        /// </summary>
        public Icon BuildIcon(int i)
        {
            // The .ico file: a 6-byte header, then a 16-byte entry per image ending in the image's
            // size and offset.
            int entry = 6 + 16 * i;
            int size = BitConverter.ToInt32(this.data, entry + 8);
            int offset = BitConverter.ToInt32(this.data, entry + 12);
            byte[] ico = new byte[22 + size];
            Array.Copy(this.data, 0, ico, 0, 4);
            ico[4] = 1;
            Array.Copy(this.data, entry, ico, 6, 12);
            BitConverter.GetBytes(22).CopyTo(ico, 18);
            Array.Copy(this.data, offset, ico, 22, size);
            return new Icon(new MemoryStream(ico));
        }
    }
}
