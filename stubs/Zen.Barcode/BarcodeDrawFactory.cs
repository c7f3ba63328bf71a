// Stand-in for Zen.Barcode, which no package registry here serves. It holds only what
// FlexibleQRCodeControl calls, and hands the drawing on to ZXing.Net's QR writer.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        public static CodeQrBarcodeDraw CodeQr { get; } = new CodeQrBarcodeDraw();
    }

    public class CodeQrBarcodeDraw
    {
        /// <summary>
        /// Draws a QR code of text about height pixels square, as a Bitmap.
        /// </summary>
        public Image Draw(string text, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = height, Height = height }
            };
            return writer.Write(text);
        }
    }
}
