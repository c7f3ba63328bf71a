/*
 * Shows a QR code drawn by Zen.Barcode inside a PictureBox, optionally with the encoded text
 * printed in a white band beneath it, and lets the user drag the control and resize it with eight
 * small handle labels. The constructor builds the handles, fixes the starting size, hooks the drag
 * handlers and renders the image once at that size. From then on, StretchImage scales that bitmap.
 * Pressing or clicking the control shows the handles and sets ActiveQRControlon, while
 * double-clicking, leaving or calling ActiveControl hides them. A resize runs from a handle's
 * mouse down, which records the starting state, through its mouse moves, which compute clamped
 * bounds, to its mouse up.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using Zen.Barcode;




namespace FlexibleQRCode
{
    public class FlexibleQRCodeControl : PictureBox
    {
        /// <summary>
        /// Copies of the constructor arguments: the encoded text, the font size and whether the
        /// text is shown.
        /// </summary>
        string inputstr;
        float inputsize;
        bool handlesShown = false;
        bool textShow;
        /// <summary>
        /// Set true on mouse down or click, and set false on double-click and by ActiveControl;
        /// OnLeave hides the handles without clearing it.
        /// </summary>
        public bool ActiveQRControlon = false;
        /// <summary>
        /// Generated once in the constructor and assigned to Image.
        /// </summary>
        Bitmap QRcodeImage;

        /// <summary>
        /// Blank rows added under the QR code when text is shown; GenerateBarcodeWithWhiteSpace
        /// adds another 20, so the band is 40 rows by default.
        /// </summary>
        int whiteSpaceHeight = 20;

        #region Resize Campo
        /// <summary>
        /// Resize handles named by compass point; each is a 6x6 child label, hidden until
        /// ShowResizeHandles runs.
        /// </summary>
        Label lbNW = new Label();
        Label lbN = new Label();
        Label lbNE = new Label();
        Label lbE = new Label();
        Label lbSE = new Label();
        Label lbS = new Label();
        Label lbSW = new Label();
        Label lbW = new Label();

        /// <summary>
        /// True from a left-button press on a handle until that handle's mouse up; label_MouseMove
        /// does nothing while it is false.
        /// </summary>
        bool isOnResize = false;
        /// <summary>
        /// Control size at the moment a handle was pressed; the north and west cases measure from
        /// it.
        /// </summary>
        Size oriSize = new Size();
        #endregion

        #region Mover Campo

        /// <summary>
        /// Name of the pressed handle, which selects the case in label_MouseMove.
        /// </summary>
        string labelName = String.Empty;
        /// <summary>
        /// Grab point inside the pressed handle, in that handle's own coordinates.
        /// </summary>
        Point pointStart = Point.Empty;
        /// <summary>
        /// Pressed handle's location converted to the parent's coordinates, used as the fixed
        /// reference for moving the north and west edges.
        /// </summary>
        Point oriLabelLocation = Point.Empty;
        #endregion
        public FlexibleQRCodeControl(string InputData, float fontsize, bool showtext)
        {
            // The handles get their 6x6 size here, before Size is set, so the OnSizeChanged call
            // that the size change raises positions them with their real dimensions.
            InitResizeHandles();
            this.Size = new Size(100, 100);
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.SizeMode = PictureBoxSizeMode.StretchImage;
            this.BackColor = System.Drawing.SystemColors.HighlightText;
            this.Anchor
             = (((AnchorStyles.Top | AnchorStyles.Bottom)
             | AnchorStyles.Left)
             | AnchorStyles.Right);
            inputstr = InputData;
            inputsize = fontsize;
            textShow = showtext;
            SetMoveFunction();
            // Rendered at the 100-pixel height set above.
            QRcodeImage = GenerateQRMethod(InputData, fontsize, showtext);
            this.Image = QRcodeImage;



        }

        /// <summary>
        /// The bitmap keeps the QR image's width and adds whiteSpaceHeight + 20 rows. For example,
        /// a 100x100 code with the default 20 becomes 100x140, with the code at the top and 40
        /// white rows below. The source image is disposed once it has been copied.
        /// </summary>
        Bitmap GenerateBarcodeWithWhiteSpace(string inputData, int whiteSpaceHeight)
        {
            // Genera la imagen del código de barras QR
            Image barcodeImage = BarcodeDrawFactory.CodeQr.Draw(inputData, this.Height);

            // Crear un nuevo mapa de bits desde la imagen del código QR donde se le agregaran los espacios faltantes
            Bitmap qrCodeWithWhiteSpaceBitmap = new Bitmap(barcodeImage.Width, barcodeImage.Height + whiteSpaceHeight + 20);

            // The bitmap is cleared to white before the code is drawn. Doing it the other way
            // round would wipe the code, and leaving it out would leave the new band transparent.
            using (Graphics g = Graphics.FromImage(qrCodeWithWhiteSpaceBitmap))
            {
                // Rellena el fondo con color blanco
                g.Clear(Color.White);
            }

            using (Graphics g = Graphics.FromImage(qrCodeWithWhiteSpaceBitmap))
            {
                g.DrawImage(barcodeImage, 0, 0);
            }
            barcodeImage.Dispose();
            return qrCodeWithWhiteSpaceBitmap;
        }
        //QR Generator + text
        public Bitmap GenerateQRMethod(string InputData, float fontsize, bool showtext)
        {
            // With showtext, the text is drawn into the white band; without it, the Zen image is
            // returned as it is.
            Bitmap barcodeImage;

            if (showtext)
            {
                Bitmap qrCodeWithWhiteSpaceBitmap = GenerateBarcodeWithWhiteSpace(InputData, whiteSpaceHeight);


                using (Graphics g = Graphics.FromImage(qrCodeWithWhiteSpaceBitmap))
                {
                    using (Font font = new Font(FontFamily.GenericMonospace, fontsize, FontStyle.Bold))
                    using (SolidBrush brush = new SolidBrush(Color.Black))
                    using (StringFormat stringFormat = new StringFormat() { Alignment = StringAlignment.Center })
                    {
                        // Text is centred in a 35-row strip at the bottom, inset 5 px on each
                        // side. For example, a 100x140 bitmap gives the rectangle (5, 105, 90,
                        // 35), which starts 5 rows below a 100-row code. The text wraps to the
                        // strip's width.
                        int paddingLeft = 5; // Reducción para controlar el margen izquierdo
                        int maximumHeight = 35; // Maximum height of the drawing area
                        RectangleF drawingArea = new RectangleF(paddingLeft, qrCodeWithWhiteSpaceBitmap.Height - maximumHeight, qrCodeWithWhiteSpaceBitmap.Width - 2 * paddingLeft, maximumHeight);

                        g.DrawString(InputData, font, brush, drawingArea, stringFormat);

                    }
                }
                barcodeImage = qrCodeWithWhiteSpaceBitmap;
            }
            else
            {
                // No extra band is added, so the bitmap is exactly the size Zen produced.
                barcodeImage = (Bitmap)BarcodeDrawFactory.CodeQr.Draw(InputData, this.Height);
            }

            return barcodeImage;


        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Only the handles are hidden; ActiveQRControlon keeps its value.
            this.HideResizeHandles();
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            this.HideResizeHandles();
            this.ActiveQRControlon = false;
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // base.OnMouseDown raises MouseDown, so the drag handler from SetMoveFunction starts
            // before the handles are shown. A single click also reaches OnMouseClick below.
            ShowResizeHandles();
            this.ActiveQRControlon = true;
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ShowResizeHandles();
            this.ActiveQRControlon = true;
        }
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }
        private void FlexibleQRCodeControl_GotFocus(object sender, EventArgs e)
        {
            base.OnGotFocus(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }
        /// <summary>
        /// Shows the handles but leaves ActiveQRControlon unchanged.
        /// </summary>
        public void NonActiveControl()
        {
            ShowResizeHandles();
        }
        /// <summary>
        /// Hides the handles and clears ActiveQRControlon, as a double-click does.
        /// </summary>
        public void ActiveControl()
        {
            HideResizeHandles();
            this.ActiveQRControlon = false;
        }
        /// <summary>
        /// The three handlers share the captured locals isDragging and StartPoint, and each call
        /// adds a further set of them. Capture keeps mouse events coming to the control after the
        /// pointer leaves it. Presses on a handle go to the label, so they resize the control
        /// instead of moving it.
        /// </summary>
        public void SetMoveFunction()
        {
            bool isDragging = false;
            Point StartPoint = Point.Empty;

            this.MouseDown += (object sender, MouseEventArgs e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    isDragging = true;
                    StartPoint = new Point(e.X, e.Y);
                    this.Capture = true;
                };
            };

            this.MouseUp += (object sender, MouseEventArgs e) =>
            {
                this.Cursor = Cursors.Arrow;
                isDragging = false;
                this.Capture = false;
            };

            this.MouseMove += (object sender, MouseEventArgs e) =>
            {
                if (isDragging)
                {
                    this.Cursor = Cursors.NoMove2D;
                    // e is relative to the control, which moves with each event, so e.X -
                    // StartPoint.X is the shift since the last event. Grabbed at (10,10) with the
                    // pointer now at (15,12), Left grows by 5 and Top by 2. Math.Max stops the
                    // control at the parent's left and top edges.
                    this.Left = Math.Max(0, e.X + this.Left - StartPoint.X); 
                    this.Top = Math.Max(0, e.Y + this.Top - StartPoint.Y);
                }
            };
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Corners sit flush with the edges and side handles are centred, plus 1. With a width
            // of 100 and a 6 px handle, lbN sits at x = 50 - 3 + 1 = 48.
            this.lbNW.Location = new Point(0, 0);
            this.lbN.Location = new Point((this.Width / 2 - this.lbN.Width / 2) + 1, 0);
            this.lbNE.Location = new Point(this.Width - this.lbNE.Width, 0);
            this.lbE.Location = new Point(this.Width - this.lbE.Width, (this.Height / 2 - this.lbE.Height / 2) + 1);
            this.lbSE.Location = new Point(this.Width - this.lbNE.Width, this.Height - this.lbSE.Height);
            this.lbS.Location = new Point(this.Width / 2 - this.lbN.Width / 2 + 1, this.Height - this.lbS.Height);
            this.lbSW.Location = new Point(0, this.Height - this.lbSW.Height);
            this.lbW.Location = new Point(0, this.Height / 2 - this.lbE.Height / 2 + 1);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Resets the cursor that label_MouseEnter set once the pointer is back over the
            // control body.
            this.Cursor = Cursors.Default;
        }
        private void InitResizeHandles()
        {
            // The Name strings set here drive the switches in label_MouseEnter and
            // label_MouseMove, so a renamed handle would stop working.
            this.InitHandles(lbNW);
            lbNW.Name = "lbNW";

            this.InitHandles(lbN);
            lbN.Name = "lbN";

            this.InitHandles(lbNE);
            lbNE.Name = "lbNE";

            this.InitHandles(lbE);
            lbE.Name = "lbE";

            this.InitHandles(lbSE);
            lbSE.Name = "lbSE";

            this.InitHandles(lbS);
            lbS.Name = "lbS";

            this.InitHandles(lbSW);
            lbSW.Name = "lbSW";

            this.InitHandles(lbW);
            lbW.Name = "lbW";
        }
        /// <summary>
        /// All eight handles share the same four handlers, which tell them apart through the
        /// sender's Name.
        /// </summary>
        private void InitHandles(Label label)
        {
            label.Size = new System.Drawing.Size(6, 6);
            label.BackColor = Color.SteelBlue;
            label.Visible = false;
            label.MouseMove += new MouseEventHandler(label_MouseMove);
            label.MouseEnter += new EventHandler(label_MouseEnter);
            label.MouseDown += new MouseEventHandler(label_MouseDown);
            label.MouseUp += new MouseEventHandler(label_MouseUp);
            this.Controls.Add(label);
        }
        private void label_MouseEnter(Object sender, EventArgs e)
        {
            switch (((System.Windows.Forms.Label)sender).Name)
            {
                case "lbNW": this.Cursor = Cursors.SizeNWSE; break;
                case "lbN": this.Cursor = Cursors.SizeNS; break;
                case "lbNE": this.Cursor = Cursors.SizeNESW; break;
                case "lbE": this.Cursor = Cursors.SizeWE; break;
                case "lbSE": this.Cursor = Cursors.SizeNWSE; break;
                case "lbS": this.Cursor = Cursors.SizeNS; break;
                case "lbSW": this.Cursor = Cursors.SizeNESW; break;
                case "lbW": this.Cursor = Cursors.SizeWE; break;
            }

        }
        private void label_MouseUp(Object sender, MouseEventArgs e)
        {
            // Ends the resize and releases the capture taken in label_MouseDown.
            isOnResize = false;
            ((System.Windows.Forms.Label)sender).Capture = false;
        }
        private void label_MouseDown(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isOnResize = true;
                pointStart = new Point(e.X, e.Y);
                // The handle's location is in this control's client coordinates. Passing it
                // through screen coordinates gives its place in the parent, so lbNW's value equals
                // the control's original Left and Top.
                oriLabelLocation = this.Parent.PointToClient(this.PointToScreen(((System.Windows.Forms.Label)sender).Location));
                oriSize = this.Size;
                labelName = ((System.Windows.Forms.Label)sender).Name;
                ((System.Windows.Forms.Label)sender).Capture = true;
            }
        }
        /// <summary>
        /// e is in the pressed handle's coordinates, and the handle moves as the control resizes,
        /// so e.X - pointStart.X is the offset since the last event. Each case fixes the opposite
        /// edge, then the size is clamped and applied.
        /// </summary>
        private void label_MouseMove(Object sender, MouseEventArgs e)
        {
            if (isOnResize)
            {
                Size size = this.Size;

                int newLeft = this.Left;
                int newTop = this.Top;

                switch (labelName)
                {
                    case "lbNW":
                        newLeft = Math.Max(0, e.X + this.Left - pointStart.X);
                        newTop = Math.Max(0, e.Y + this.Top - pointStart.Y);
                        // For a north or west edge, only that handle's X or Y is used, and it is
                        // 0, so it equals the original Left or Top. With Left 50 and width 100,
                        // moving 10 px left gives newLeft 40 and width 100 - (40 - 50) = 110, so
                        // the right edge stays put.
                        size = new Size(oriSize.Width - (newLeft - oriLabelLocation.X), oriSize.Height - (newTop - oriLabelLocation.Y));
                        break;
                    case "lbSE":
                        // On the south and east sides, the mouse's shift from the grab point in the
                        // handle is added to the current size. The resize therefore grows with each
                        // move event rather than from the size at mouse-down.
                        size = new Size(this.Width + e.X - pointStart.X, this.Height + e.Y - pointStart.Y);
                        break;
                    case "lbN":
                        newTop = Math.Max(0, e.Y + this.Top - pointStart.Y);
                        size = new Size(this.Width, oriSize.Height - (newTop - oriLabelLocation.Y));
                        break;
                    case "lbS":
                        size = new Size(this.Width, this.Height + e.Y - pointStart.Y);
                        break;
                    case "lbNE":
                        newTop = Math.Max(0, e.Y + this.Top - pointStart.Y);
                        size = new Size(this.Width + e.X - pointStart.X, oriSize.Height - (newTop - oriLabelLocation.Y));
                        break;
                    case "lbSW":
                        newLeft = Math.Max(0, e.X + this.Left - pointStart.X);
                        size = new Size(oriSize.Width - (newLeft - oriLabelLocation.X), this.Height + e.Y - pointStart.Y);
                        break;
                    case "lbE":
                        size = new Size(this.Width + e.X - pointStart.X, this.Height);
                        break;
                    case "lbW":
                        newLeft = Math.Max(0, e.X + this.Left - pointStart.X);
                        size = new Size(oriSize.Width - (newLeft - oriLabelLocation.X), this.Height);
                        break;
                    default:
                        break;
                }
                // Establecer tamaño mínimo
                if (size.Width < 17)
                {
                    // At the 17 px minimum, the position is reverted too, so a west drag stops
                    // instead of sliding the control.
                    newLeft = this.Left;
                    size = new Size(17, size.Height);
                }
                if (size.Height < 17)
                {
                    newTop = this.Top;
                    size = new Size(size.Width, 17);
                }
                // Establecer tamaño máximo
                if (size.Width + newLeft > this.Parent.Width - 20)
                {
                    // Keeps the right and bottom edges 20 px inside the parent. With a parent
                    // width of 500, newLeft 400 and width 150, the width becomes 80.
                    size = new Size((this.Parent.Width - newLeft) - 20, size.Height);
                }
                if (size.Height + newTop > this.Parent.Height - 20)
                {
                    size = new Size(size.Width, (this.Parent.Height - newTop) - 20);
                }
               
                // Definir posición y tamaño
                this.Left = newLeft;
                this.Top = newTop;
                // MaximumSize and MinimumSize are set to the same size, which pins the control
                // there; after that, anchor layout from parent resizes cannot change it.
                this.MaximumSize = size;
                this.MinimumSize = size;
                this.Size = size;
                // Removed before it is added, so the handler stays subscribed once however many
                // move events a resize takes.
                this.SizeChanged -= FlexibleQRCodeControl_SizeChanged;
                this.SizeChanged += FlexibleQRCodeControl_SizeChanged;
            }
        }
        /// <summary>
        /// Reapplies StretchImage so the one generated bitmap fills each new size.
        /// </summary>
        private void FlexibleQRCodeControl_SizeChanged(object sender, EventArgs e)
        {
            this.SizeMode = PictureBoxSizeMode.StretchImage;
        }
        public void ShowResizeHandles()
        {
            this.lbNW.Visible = true;
            this.lbN.Visible = true;
            this.lbNE.Visible = true;
            this.lbE.Visible = true;
            this.lbSE.Visible = true;
            this.lbS.Visible = true;
            this.lbSW.Visible = true;
            this.lbW.Visible = true;
            // Records that the handles are visible.
            this.handlesShown = true;
        }
        public void HideResizeHandles()
        {
            this.lbNW.Visible = false;
            this.lbN.Visible = false;
            this.lbNE.Visible = false;
            this.lbE.Visible = false;
            this.lbSE.Visible = false;
            this.lbS.Visible = false;
            this.lbSW.Visible = false;
            this.lbW.Visible = false;
            this.handlesShown = false;
        }
    }
}
