/*
 * Builds the example form with its own text, checks that both controls decode to that text, then
 * presses each in turn so the handlers CreateForm wires up run. After each press the pressed
 * control must be active and the other inactive, so the check holds in both directions.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FlexibleBarCode;
using FlexibleQRCode;
using Xunit;
using ZXing;

namespace FlexibleControls.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void ExampleShowsBothCodesAndPressingOneDeselectsTheOther()
        {
            using (Form form = Example.Program.CreateForm("own text 42"))
            {
                form.Show();
                var bar = form.Controls.OfType<FlexibleBarCodeControl>().Single();
                var qr = form.Controls.OfType<FlexibleQRCodeControl>().Single();
                Assert.Equal("own text 42", CodeImageTests.Decode((Bitmap)bar.Image, BarcodeFormat.CODE_128));
                Assert.Equal("own text 42", CodeImageTests.Decode((Bitmap)qr.Image, BarcodeFormat.QR_CODE));

                // The first press selects bar; the press on qr must then clear bar through qr's
                // handler.
                MouseTests.Mouse(bar, "OnMouseDown", MouseButtons.Left, 5, 5);
                MouseTests.Mouse(qr, "OnMouseDown", MouseButtons.Left, 5, 5);
                Assert.False(bar.ActiveBarControlOn);
                Assert.True(qr.ActiveQRControlon);
                MouseTests.Mouse(bar, "OnMouseDown", MouseButtons.Left, 5, 5);
                Assert.False(qr.ActiveQRControlon);
                Assert.True(bar.ActiveBarControlOn);
            }
        }
    }
}
