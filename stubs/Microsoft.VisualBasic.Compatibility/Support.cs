// Stand-in for Microsoft.VisualBasic.Compatibility (VB6 picture conversion), which Mono lacks and
// no registry serves. There is no COM or OLE picture here, so the picture object handed back is
// the image itself.
namespace Microsoft.VisualBasic.Compatibility.VB6
{
    public sealed class Support
    {
        private Support() { }

        public static object ImageToIPicture(System.Drawing.Image img)
        {
            return img;
        }
    }
}
