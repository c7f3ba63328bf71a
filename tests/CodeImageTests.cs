/*
 * Renders codes through FlexibleBarCodeControl and FlexibleQRCodeControl and reads them back with
 * ZXing's reader, so each test checks both that the image decodes to the input and how tall it is.
 * Each barcode format runs twice, once with the text strip and once bare, where the bare image is
 * first framed in white. ITF must leave Image null. The QR test compares a bare rendering with one
 * carrying text beneath it.
 */
using System.Drawing;
using FlexibleBarCode;
using FlexibleQRCode;
using Xunit;
using ZXing;
using ZXing.Common;

namespace FlexibleControls.Tests
{
    public class CodeImageTests
    {
        /// <summary>
        /// Each row pairs a format with data that format accepts, and both barcode theories take
        /// every row.
        /// </summary>
        public static readonly object[][] BarCodes =
        {
            new object[] { BarcodeFormat.CODE_128, "ABC-123" },
            new object[] { BarcodeFormat.CODE_39, "ABC123" },
            new object[] { BarcodeFormat.CODE_93, "ABC123" },
            new object[] { BarcodeFormat.EAN_13, "5901234123457" },
            new object[] { BarcodeFormat.EAN_8, "96385074" },
            new object[] { BarcodeFormat.UPC_A, "036000291452" },
            new object[] { BarcodeFormat.UPC_E, "01234565" },
        };

        /// <summary>
        /// Limits the reader to the one expected format, with TryHarder on, and yields null when
        /// nothing decodes, so the caller's Assert.Equal fails on a mismatch instead of throwing.
        /// </summary>
        internal static string Decode(Bitmap image, BarcodeFormat format)
        {
            var reader = new BarcodeReader
            {
                Options = new DecodingOptions { PossibleFormats = new[] { format }, TryHarder = true }
            };
            return reader.Decode(image)?.Text;
        }

        // A reader wants a quiet zone around EAN and UPC codes: the bare image has a 1-pixel margin.
        static Bitmap Padded(Image image)
        {
            // A 20-pixel white border on every side, so a 100 by 50 image becomes 140 by 90.
            var padded = new Bitmap(image.Width + 40, image.Height + 40);
            using (Graphics g = Graphics.FromImage(padded))
            {
                g.Clear(Color.White);
                g.DrawImage(image, 20, 20, image.Width, image.Height);
            }
            return padded;
        }

        // True where some pixel in the rows from top down is dark: the text drawn there.
        static bool HasInk(Bitmap image, int top)
        {
            // Scans from row top to the bottom, counting any pixel with brightness below 0.5 as
            // ink; a top at or beyond Height finds nothing and returns false.
            for (int y = top; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }

        [Theory, MemberData(nameof(BarCodes))]
        public void BarcodeWithTextDecodesAndHasTheStrip(BarcodeFormat format, string data)
        {
            var control = new FlexibleBarCodeControl(data, true, format);
            var image = (Bitmap)control.Image;
            Assert.Equal(data, Decode(image, format));
            // The bars are drawn 50 pixels high; the strip of 20 under them carries the text.
            Assert.Equal(70, image.Height);
            Assert.True(HasInk(image, 50));
        }

        [Theory, MemberData(nameof(BarCodes))]
        public void BareBarcodeDecodes(BarcodeFormat format, string data)
        {
            var control = new FlexibleBarCodeControl(data, false, format);
            Assert.Equal(data, Decode(Padded(control.Image), format));
        }

        [Theory, InlineData(false), InlineData(true)]
        public void BarcodeOfAnUnlistedFormatLeavesImageUnset(bool textShow)
        {
            Assert.Null(new FlexibleBarCodeControl("12345", textShow, BarcodeFormat.ITF).Image);
        }

        [Fact]
        public void QRCodeDecodesWithAndWithoutText()
        {
            var bare = (Bitmap)new FlexibleQRCodeControl("hello QR", 10f, false).Image;
            var withText = new FlexibleQRCodeControl("hello QR", 10f, true);
            Assert.Equal("hello QR", Decode(bare, BarcodeFormat.QR_CODE));
            Assert.Equal("hello QR", Decode((Bitmap)withText.Image, BarcodeFormat.QR_CODE));
            Assert.Equal(bare.Height + 40, withText.Image.Height);
            // The bare image's last four rows hold no ink, so any ink below row bare.Height on the
            // text version comes from the added 40 rows.
            Assert.False(HasInk(bare, bare.Height - 4));
            Assert.True(HasInk((Bitmap)withText.Image, bare.Height));
            // Calling GenerateQRMethod directly gives the same height as the Image the constructor
            // set.
            Assert.Equal(bare.Height + 40, withText.GenerateQRMethod("hello QR", 10f, true).Height);
        }
    }
}
