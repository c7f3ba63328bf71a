using System;
using System.Drawing;
using System.Windows.Forms;
using FlexibleBarCode;
using FlexibleQRCode;
using ZXing;

namespace Example
{
    /// <summary>
    /// The example host: one control of each kind on a form, both encoding the text given as the
    /// first command-line argument.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(CreateForm(args.Length > 0 ? args[0] : "Hello 123"));
        }

        public static Form CreateForm(string text)
        {
            var bar = new FlexibleBarCodeControl(text, true, BarcodeFormat.CODE_128)
            {
                Location = new Point(20, 20),
                Size = new Size(240, 120)
            };
            var qr = new FlexibleQRCodeControl(text, 10f, true) { Location = new Point(300, 20) };
            // As a host does: pressing one control deselects the other.
            bar.MouseDown += (sender, e) => qr.ActiveControl();
            qr.MouseDown += (sender, e) => bar.ActiveControlforBar();

            var form = new Form { Text = "FlexibleBarCode and FlexibleQRCode", ClientSize = new Size(440, 200) };
            form.Controls.Add(bar);
            form.Controls.Add(qr);
            return form;
        }
    }
}
