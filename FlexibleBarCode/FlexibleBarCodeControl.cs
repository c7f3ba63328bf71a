/*
 * Shows a one-dimensional barcode made by ZXing inside a PictureBox that the user can drag around
 * its parent and resize with eight small handles. The constructor renders the data once for the
 * chosen format in one of two ways: bars only, or bars on a taller white bitmap with the data
 * drawn in the blank strip below. The image is then stretched to whatever size the control takes.
 * A left mouse press shows the handles and starts a drag, tracked by locals captured in
 * SetMoveFunction's handlers, while a double-click or ActiveControlforBar hides them. Pressing a
 * handle records the grab point, the handle's position in parent coordinates and the starting
 * size, which label_MouseMove uses on each move to compute a new location and size, clamped to a
 * 17-pixel minimum and a 20-pixel gap inside the parent.
 */
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using Point = System.Drawing.Point;

namespace FlexibleBarCode
{
    public partial class FlexibleBarCodeControl : PictureBox
    {
        /// <summary>
        /// True from a mouse press, which shows the handles, until a double-click or
        /// ActiveControlforBar hides them again.
        /// </summary>
        public bool ActiveBarControlOn;
        public Control ActiveControl { get; set; }
        private bool showtext;
        private string DataBarCode;
        private BarcodeFormat codetype;
        /// <summary>
        /// Holds the bitmap built by the latest GenerateBarcodeWithWhiteSpace branch that ran;
        /// because that method returns this field, a format with no branch returns whatever is
        /// stored here, which is null on an instance's first call.
        /// </summary>
        private Bitmap BarCodeImagespace;
        /// <summary>
        /// Height in pixels of the blank strip added below the bars, and also the height of the
        /// text box drawn into that strip.
        /// </summary>
        private int whiteSpaceHeight = 20;

        /// <summary>
        /// Renders InputData in the chosen format at a requested 40 by 50 pixels, then sets up
        /// stretching, the handles and dragging. Nothing here catches an exception thrown by a
        /// ZXing writer, so one raised by Write leaves the constructor.
        /// </summary>
        public FlexibleBarCodeControl(string InputData, bool textShow, BarcodeFormat CodeType)
        {
            // The designer method only brackets BeginInit/EndInit and layout suspension; all real
            // setup follows it.
            InitializeComponent();
            Size = new Size(100, 50);
            BorderStyle = BorderStyle.None;
            showtext = textShow;
            // DataBarCode is what the bars-only branches encode; the text path passes InputData
            // directly, which is the same value.
            DataBarCode = InputData;
            codetype = CodeType;
            if (textShow)
            {
                // This path uses Margin 10 where the bars-only path uses 1. The bitmap's height is
                // the writer's output height plus whiteSpaceHeight, so the text position below is
                // read from the bitmap rather than from these arguments.
                Bitmap barCodeImage = GenerateBarcodeWithWhiteSpace(InputData, 40, 50, whiteSpaceHeight,codetype);
                // A format not handled there gives no bitmap, so Image stays unset, as without text.
                if (barCodeImage != null)
                    using (Graphics graphics = Graphics.FromImage(barCodeImage))
                    {
                        // A fixed 15-point font is used; long data is not scaled down to fit the
                        // strip.
                        using (Font font = new Font(FontFamily.GenericSansSerif, 15))
                        {
                            using (SolidBrush brush = new SolidBrush(Color.Black))
                            {
                                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center })
                                {
                                    // Define the rectangle where the text will be drawn
                                    int x = 5; // X position of the text box
                                    // The text box is whiteSpaceHeight high, so it covers exactly the
                                    // blank strip under the bars. Example: a 70-pixel-high bitmap puts
                                    // the text at y = 50.
                                    // Inset 5 pixels on both sides: width is the bitmap width minus
                                    // 10, with the text centered.
                                    RectangleF textBox = new RectangleF(x, barCodeImage.Height - whiteSpaceHeight, barCodeImage.Width - 2 * x, whiteSpaceHeight);

                                    // Draw the text within the specified rectangle
                                    graphics.DrawString(InputData, font, brush, textBox, format);
                                }
                            }
                        }
                    }
                // Set the Image property of the PictureBox
                this.Image = barCodeImage;
            }
            else
            {
                // Bars-only path: the branches differ only in Format. A format outside these seven
                // leaves Image unset, so only the BackColor shows.
                if(codetype == BarcodeFormat.CODE_128)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.CODE_128,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    // PureBarcode asks the writer for bars without its own text; the bitmap's size
                    // comes from Write and is stretched by SizeMode later.
                    this.Image = writer.Write(DataBarCode);
                }
                else if(codetype == BarcodeFormat.CODE_39)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.CODE_39,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
                else if (codetype == BarcodeFormat.CODE_93)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.CODE_93,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
                else if (codetype == BarcodeFormat.EAN_13)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.EAN_13,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
                else if (codetype == BarcodeFormat.EAN_8)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.EAN_8,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
                else if (codetype == BarcodeFormat.UPC_A)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.UPC_A,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
                else if (codetype == BarcodeFormat.UPC_E)
                {
                    var writer = new BarcodeWriter
                    {
                        Format = BarcodeFormat.UPC_E,
                        Options = new EncodingOptions
                        {
                            Width = 40,
                            Height = 50,
                            Margin = 1,
                            PureBarcode = true
                        }
                    };

                    this.Image = writer.Write(DataBarCode);
                }
            }

            // this sizemode tells the barcode to fill up the entire picturebox no matter the size of it.
            SizeMode = PictureBoxSizeMode.StretchImage;
            // Visible only where no image covers the control, for example when no branch above set
            // Image.
            BackColor = SystemColors.HighlightText;

            // this gives the control a 3px empty offset around the entire picturebox
            // for ease of placement
            Margin = new Padding(3, 3, 3, 3);
            // Handles are created and added as children after Image is set. They start hidden, placed
            // once here since Size above is PictureBox's default and so no change.
            InitResizeHandles();
            OnSizeChanged(System.EventArgs.Empty);
            // Subscribes the drag handlers once; they run when the OnMouseDown override's base
            // call raises MouseDown.
            SetMoveFunction();



        }

        // Function to generate barcode with white space at the bottom
        private Bitmap GenerateBarcodeWithWhiteSpace(string text, int width, int height, int whiteSpaceHeight, BarcodeFormat CodeType)
        {
            // Each branch builds the barcode with Margin 10, copies it onto a taller bitmap and
            // stores that in BarCodeImagespace; the branches differ only in Format.
            if(CodeType == BarcodeFormat.CODE_128)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.CODE_128,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                // Width and height are only passed as options; the new bitmap below is sized from
                // the bitmap Write returns, not from these arguments.
                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    // Without this the strip would keep a new Bitmap's transparent pixels and show
                    // the control's BackColor instead of white.
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    // Drawn at the origin so the bars fill the top and the extra rows stay blank;
                    // for example, a 50-pixel-high barcode leaves rows 50 to 69 white.
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                // The source is disposed once copied; only the combined bitmap is kept.
                barcodeBitmap.Dispose();
                // Stored in the field, which the return at the end of the method reads.
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.CODE_39)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.CODE_39,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.CODE_93)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.CODE_93,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.EAN_13)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.EAN_13,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.EAN_8)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.EAN_8,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.UPC_A)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.UPC_A,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            else if (CodeType == BarcodeFormat.UPC_E)
            {
                // Generate barcode
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.UPC_E,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = height,
                        Margin = 10,
                        PureBarcode = true
                    }
                };

                Bitmap barcodeBitmap = writer.Write(text);

                // Create new bitmap with extra height for white space
                Bitmap bitmapWithWhiteSpace = new Bitmap(barcodeBitmap.Width, barcodeBitmap.Height + whiteSpaceHeight);

                // Clear the new bitmap to white
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.Clear(Color.White);
                }

                // Draw the barcode on the new bitmap
                using (Graphics graphics = Graphics.FromImage(bitmapWithWhiteSpace))
                {
                    graphics.DrawImage(barcodeBitmap, 0, 0);
                }

                barcodeBitmap.Dispose();
                BarCodeImagespace = bitmapWithWhiteSpace;
            }

            // Null when no branch has run on this instance, since the field starts null.
            return BarCodeImagespace;
        }

        /// <summary>
        /// Deselects the barcode from outside the control with the same effect as a double-click:
        /// handles hidden and ActiveBarControlOn cleared.
        /// </summary>
        public void ActiveControlforBar()
        {
            HideResizeHandles();
            ActiveBarControlOn = false;
        }
        /// <summary>
        /// A double-click starts with mouse presses, so OnMouseDown shows the handles first and
        /// this override then hides them again.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            HideResizeHandles();
            ActiveBarControlOn = false;
        }
        /// <summary>
        /// Any button selects the control. The base call runs first and raises MouseDown, whose
        /// handler from SetMoveFunction starts a drag only for the left button.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ShowResizeHandles();
            ActiveBarControlOn = true;
        }
        /// <summary>
        /// Passes straight through to PictureBox painting, as does OnPaintBackground below.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// The drag state lives in these locals, captured by the three lambdas, so it is private to
        /// this set of handlers; calling the method again adds another independent set.
        /// </summary>
        public void SetMoveFunction()
        {
            bool isDragging = false;
            Point StartPoint = Point.Empty;
            MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    isDragging = true;
                    StartPoint = new Point(e.X, e.Y);
                    // Capture keeps MouseMove and MouseUp coming to this control even if the
                    // pointer leaves it during a fast drag.
                    Capture = true;
                }
            };
            MouseUp += (sender, e) =>
            {
                // Runs for any button release, ending a drag and restoring the arrow cursor that
                // the drag replaced.
                Cursor = Cursors.Arrow;
                isDragging = false;
                Capture = false;
            };
            MouseMove += (sender, e) =>
            {
                if (isDragging)
                {
                    Cursor = Cursors.NoMove2D;
                    // e.X is relative to the control, which moves with the pointer, so e.X -
                    // StartPoint.X is the shift since the last move. Example: grabbed at x 10 with
                    // Left 100, pointer at x 14 gives Left 104, after which the grab point is
                    // under the pointer again. Max(0, ...) stops the control at the parent's left
                    // and top edges; right and bottom are not limited here.
                    Left = System.Math.Max(0, e.X + Left - StartPoint.X);
                    Top = System.Math.Max(0, e.Y + Top - StartPoint.Y);
                }
            };
        }

        #region Resize PictureBox
        /// <summary>
        /// The eight resize handles, one per corner and edge midpoint, named by compass point.
        /// </summary>
        private Label lbNW = new Label();
        private Label lbN = new Label();
        private Label lbNE = new Label();
        private Label lbE = new Label();
        private Label lbSE = new Label();
        private Label lbS = new Label();
        private Label lbSW = new Label();
        private Label lbW = new Label();

        /// <summary>
        /// Places each handle on a corner or edge midpoint. Example for 100 by 50 with 6-pixel
        /// handles: lbN at x 48 (50 - 3 + 1), lbNE at x 94, lbE at y 23. Some lines read another
        /// handle's size (lbSE uses lbNE.Width, lbS uses lbN.Width, lbW uses lbE.Height), which
        /// gives the same result while all handles are 6 by 6.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            lbNW.Location = new Point(0, 0);
            lbN.Location = new Point((this.Width / 2 - lbN.Width / 2) + 1, 0);
            lbNE.Location = new Point(this.Width - lbNE.Width, 0);
            lbE.Location = new Point(this.Width - lbE.Width, (this.Height / 2 - lbE.Height / 2) + 1);
            lbSE.Location = new Point(this.Width - lbNE.Width, this.Height - lbSE.Height);
            lbS.Location = new Point((this.Width / 2 - lbN.Width / 2) + 1, this.Height - lbS.Height);
            lbSW.Location = new Point(0, this.Height - lbSW.Height);
            lbW.Location = new Point(0, (this.Height / 2 - lbE.Height / 2) + 1);
        }

        /// <summary>
        /// Sets the default cursor whenever MouseEnter fires on the control, so a resize cursor set
        /// by label_MouseEnter does not stay on the control body.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Each handle gets the same setup and then a Name; the names must match the case strings
        /// in label_MouseEnter and label_MouseMove, or that handle gets no cursor and no resize.
        /// </summary>
        private void InitResizeHandles()
        {
            // LBNW
            InitHandles(lbNW);
            this.lbNW.Name = "lbNW";

            // LBN
            InitHandles(lbN);
            this.lbN.Name = "lbN";

            // LBNE
            InitHandles(lbNE);
            this.lbNE.Name = "lbNE";

            // LBE
            InitHandles(lbE);
            this.lbE.Name = "lbE";

            // LBSE
            InitHandles(lbSE);
            this.lbSE.Name = "lbSE";

            // LBS
            InitHandles(lbS);
            this.lbS.Name = "lbS";

            // LBSW
            InitHandles(lbSW);
            this.lbSW.Name = "lbSW";

            // LBW
            InitHandles(lbW);
            this.lbW.Name = "lbW";



        }
        /// <summary>
        /// Handles start hidden and share one set of mouse handlers, which tell them apart through
        /// sender's Name. Adding them to Controls makes their Location relative to this control.
        /// </summary>
        private void InitHandles(Label label)
        {
            label.Size = new Size(6, 6);
            label.BackColor = Color.SteelBlue;
            label.Visible = false;
            label.MouseMove += label_MouseMove;
            label.MouseEnter += label_MouseEnter;
            label.MouseDown += label_MouseDown;
            label.MouseUp += label_MouseUp;
            Controls.Add(label);
        }

        /// <summary>
        /// Sets this control's Cursor, not the label's; the label shows it because it sets no
        /// cursor of its own.
        /// </summary>
        private void label_MouseEnter(object sender, System.EventArgs e)
        {
            switch (((Label)sender).Name)
            {
                case "lbNW":
                    Cursor = Cursors.SizeNWSE;
                    break;
                case "lbN":
                    Cursor = Cursors.SizeNS;
                    break;
                case "lbNE":
                    Cursor = Cursors.SizeNESW;
                    break;
                case "lbE":
                    Cursor = Cursors.SizeWE;
                    break;
                case "lbSE":
                    Cursor = Cursors.SizeNWSE;
                    break;
                case "lbS":
                    Cursor = Cursors.SizeNS;
                    break;
                case "lbSW":
                    Cursor = Cursors.SizeNESW;
                    break;
                case "lbW":
                    Cursor = Cursors.SizeWE;
                    break;
            }
        }

        /// <summary>
        /// Ends a resize for any button and releases the label's capture.
        /// </summary>
        private void label_MouseUp(object sender, MouseEventArgs e)
        {
            isOnResize = false;
            ((Label)sender).Capture = false;
        }

        /// <summary>
        /// Records what label_MouseMove needs: the grab point in label coordinates, the handle's
        /// position, the size at press and which handle was pressed. Capture on the label keeps its
        /// MouseMove events arriving while the pointer is off it.
        /// </summary>
        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isOnResize = true;
                pointStart = new Point(e.X, e.Y);
                // The label's Location is converted from this control's client area through screen
                // coordinates into the parent's. For handles at x 0 or y 0 (all west and north
                // ones) this is the control's left or top edge at press time, which the west and
                // north formulas subtract from.
                oriLabelLocation = Parent.PointToClient(PointToScreen(((Label)sender).Location));
                oriSize = this.Size;
                labelName = ((Label)sender).Name;
                ((Label)sender).Capture = true;
            }
        }
        /// <summary>
        /// Resize state shared by the handle handlers: set on a left press, read on every move,
        /// cleared on release.
        /// </summary>
        bool isOnResize = false;
        string labelName = string.Empty;
        Point pointStart = Point.Empty;
        Point oriLabelLocation = Point.Empty;
        Size oriSize = Size.Empty;
        /// <summary>
        /// Acts only between a left press and release on a handle. It builds a candidate location
        /// and size for the pressed handle, applies the minimum and parent limits, then writes
        /// location and size.
        /// </summary>
        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            if (isOnResize)
            {
                // Starts from the current values so an axis the handle does not move keeps them;
                // deltaX and deltaY are the pointer's shift from the grab point in label
                // coordinates.
                Size ctlSize = this.Size;
                int ctlLocX = this.Left;
                int ctlLocY = this.Top;
                int deltaX = e.X - pointStart.X;
                int deltaY = e.Y - pointStart.Y;
                switch (labelName)
                {
                    // The west and north edges follow the pointer like a drag, and the size is the
                    // press-time size less how far that edge has moved. Example: pressed with Left
                    // 100 and Width 200, pointer 10 pixels right gives ctlLocX 110 and width 190,
                    // so the right edge stays at 300.
                    case "lbNW":
                        ctlLocX = System.Math.Max(0, e.X + this.Left - pointStart.X);
                        ctlLocY = System.Math.Max(0, e.Y + this.Top - pointStart.Y);
                        ctlSize = new Size(oriSize.Width - (ctlLocX - oriLabelLocation.X), oriSize.Height - (ctlLocY - oriLabelLocation.Y));

                        break;
                    // For east and south handles, e.X/e.Y are relative to the handle label, not
                    // the control. Each mouse move adds the pointer's shift from the grab point
                    // (pointStart) to the current size, so growth is incremental per event.
                    case "lbSE":
                        ctlSize = new Size(this.Width + deltaX, this.Height + deltaY);
                        break;
                    case "lbN":
                        // Same rule as lbNW on the vertical axis only; the width is kept.
                        ctlLocY = System.Math.Max(0, e.Y + this.Top - pointStart.Y);
                        ctlSize = new Size(this.Width, oriSize.Height - (ctlLocY - oriLabelLocation.Y));
                        break;
                    case "lbS":
                        ctlSize = new Size(this.Width, this.Height + deltaY);
                        break;
                    case "lbNE":
                        // Mixes both rules: the top edge uses the press-time formula while the
                        // right edge grows incrementally by deltaX.
                        ctlLocY = System.Math.Max(0, e.Y + this.Top - pointStart.Y);
                        ctlSize = new Size(this.Width + deltaX, oriSize.Height - (ctlLocY - oriLabelLocation.Y));
                        break;
                    case "lbSW":
                        // The left edge uses the press-time formula while the bottom grows
                        // incrementally by deltaY.
                        ctlLocX = System.Math.Max(0, e.X + this.Left - pointStart.X);
                        ctlSize = new Size(oriSize.Width - (ctlLocX - oriLabelLocation.X), this.Height + deltaY);
                        break;
                    case "lbE":
                        ctlSize = new Size(this.Width + deltaX, this.Height);
                        break;
                    case "lbW":
                        ctlLocX = System.Math.Max(0, e.X + this.Left - pointStart.X);
                        ctlSize = new Size(oriSize.Width - (ctlLocX - oriLabelLocation.X), this.Height);
                        break;
                }
                // Below 17 pixels the size is held at 17 and the location put back to the current
                // one, so a west or north handle cannot push the control across its fixed opposite
                // edge.
                if (ctlSize.Width < 17)                             // if the new control width is below the minimum
                {
                    ctlLocX = this.Left;                            // then don't allow X location to change
                    ctlSize = new Size(17,                          // and keep the minimum width
                        ctlSize.Height);
                }
                if (ctlSize.Height < 17)                            // if the new control height is below the minimum
                {
                    ctlLocY = this.Top;                             // then don't allow Y location to change
                    ctlSize = new Size(ctlSize.Width,
                        17);                                        // and keep the minimum height
                }
                // Keeps the right and bottom edges 20 pixels inside the parent. These checks run
                // after the minimum, so they decide when both apply. Example: Parent.Width 500 and
                // ctlLocX 300 allow a width of at most 180.
                if (ctlSize.Width + ctlLocX > Parent.Width - 20)    // if the new control width + X location to big to fit in panel
                {
                    ctlSize = new Size(Parent.Width - ctlLocX - 20, ctlSize.Height); // then shrink the width to fit
                }
                if (ctlSize.Height + ctlLocY > Parent.Height - 20)  // if the new control height + Y location to big to fit in panel
                {
                    ctlSize = new Size(ctlSize.Width, Parent.Height - ctlLocY - 20);// then shrink the height to fit
                }
                this.Left = ctlLocX;                  // assign the X location to the control
                this.Top = ctlLocY;                   // assign the Y location to the control
                // Pinning both limits to the new size keeps any other Size change clamped to it
                // until the next resize move. Setting Size then raises OnSizeChanged, which moves
                // the handles to the new edges.
                this.MaximumSize = ctlSize;                         // fix the maximum and minimum size
                this.MinimumSize = ctlSize;                         // to the new size
                this.Size = ctlSize;                                // and change the control size
            }
        }
        /// <summary>
        /// Called on a mouse press; the handles appear where OnSizeChanged last placed them.
        /// </summary>
        public void ShowResizeHandles()
        {
            lbNW.Visible = true;
            lbN.Visible = true;
            lbNE.Visible = true;
            lbE.Visible = true;
            lbSE.Visible = true;
            lbS.Visible = true;
            lbSW.Visible = true;
            lbW.Visible = true;
        }

        /// <summary>
        /// Hides all eight handles; called by a double-click and by ActiveControlforBar.
        /// </summary>
        public void HideResizeHandles()
        {
            lbNW.Visible = false;
            lbN.Visible = false;
            lbNE.Visible = false;
            lbE.Visible = false;
            lbSE.Visible = false;
            lbS.Visible = false;
            lbSW.Visible = false;
            lbW.Visible = false;
        }

        #endregion

    }
}
