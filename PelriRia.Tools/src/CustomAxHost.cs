namespace PelriRia.Tools
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// An AxHost only to reach its protected conversion of an image to an OLE picture, which the
    /// ribbon's image callbacks return.
    /// </summary>
    public class CustomAxHost : AxHost
    {
        private CustomAxHost()
            : base("2F3E6B7C-9A41-4D5E-8C0B-1A7D3E5F9B21")
        {
        }

        public static stdole.IPictureDisp GetIPictureDispFromImage(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
