/*
 * Drives both controls by invoking Control's protected On* methods through reflection, so each
 * control's own handlers and those of its eight handle labels run without real input. Each test
 * places a control at (100, 80) on a shown 500 by 400 form and then checks location, bounds,
 * cursor, handle visibility and the active flag.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FlexibleBarCode;
using FlexibleQRCode;
using Xunit;
using ZXing;

// The controls share one display and one UI thread's worth of state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlexibleControls.Tests
{
    /// <summary>
    /// Both controls on a real Form under Xvfb, driven through their own event paths: the mouse
    /// events are raised on the control and on its handle labels as Windows Forms raises them.
    /// </summary>
    public class MouseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so every test gets
        /// its own form, and disposing that form disposes the controls added to it.
        /// </summary>
        readonly Form form = new Form { Width = 500, Height = 400 };

        public MouseTests() { form.Show(); }

        public void Dispose() { form.Dispose(); }

        public static object[][] Kinds => new[] { new object[] { "bar" }, new object[] { "qr" } };

        // Each handle with its side: -1 west or north, 0 the middle, 1 east or south.
        static readonly (string Name, int X, int Y)[] Handles =
        {
            ("lbNW", -1, -1), ("lbN", 0, -1), ("lbNE", 1, -1), ("lbE", 1, 0),
            ("lbSE", 1, 1), ("lbS", 0, 1), ("lbSW", -1, 1), ("lbW", -1, 0),
        };

        /// <summary>
        /// The resize and drag expectations below rely on this fixed start at (100, 80).
        /// </summary>
        PictureBox Place(string kind)
        {
            PictureBox control = kind == "bar"
                ? (PictureBox)new FlexibleBarCodeControl("ABC-123", true, BarcodeFormat.CODE_128)
                : new FlexibleQRCodeControl("hello", 8f, true);
            control.Location = new Point(100, 80);
            form.Controls.Add(control);
            return control;
        }

        static void Raise(Control target, string method, EventArgs e)
        {
            // Looks the method up by name; a misspelled name makes GetMethod return null, and the
            // Invoke then throws.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { e });
        }

        internal static void Mouse(Control target, string method, MouseButtons button, int x, int y)
        {
            // One click and zero wheel delta, with x and y relative to target.
            Raise(target, method, new MouseEventArgs(button, 1, x, y, 0));
        }

        static bool Active(Control control)
        {
            var bar = control as FlexibleBarCodeControl;
            // Anything that is not a bar control is cast to the QR control, so another type
            // throws.
            return bar != null ? bar.ActiveBarControlOn : ((FlexibleQRCodeControl)control).ActiveQRControlon;
        }

        // Asserts that all eight handles are shown or hidden, and that each sits on its corner or
        // edge midpoint.
        static void AssertHandles(Control control, bool visible)
        {
            foreach (var h in Handles)
            {
                Control label = control.Controls[h.Name];
                Assert.Equal(visible, label.Visible);
                // For lbE, with X 1 and Y 0, the checked point is (Width - 1, Height / 2).
                int x = h.X < 0 ? 0 : h.X == 0 ? control.Width / 2 : control.Width - 1;
                int y = h.Y < 0 ? 0 : h.Y == 0 ? control.Height / 2 : control.Height - 1;
                Assert.True(label.Bounds.Contains(x, y), h.Name + " at " + label.Bounds + " on " + control.Size);
            }
        }

        static void Drag(Control handle, int x, int y)
        {
            // Pressing at the handle's own origin makes the move's coordinates equal the drag
            // distance.
            Mouse(handle, "OnMouseDown", MouseButtons.Left, 0, 0);
            Mouse(handle, "OnMouseMove", MouseButtons.Left, x, y);
            Mouse(handle, "OnMouseUp", MouseButtons.Left, x, y);
        }

        [Theory, MemberData(nameof(Kinds))]
        public void DragMovesClampsAtZeroAndOnlyWithTheLeftButton(string kind)
        {
            var control = Place(kind);
            Mouse(control, "OnMouseDown", MouseButtons.Left, 10, 10);
            Mouse(control, "OnMouseMove", MouseButtons.Left, 25, 30);
            // Pressing at (10, 10) and moving to (25, 30) shifts the control by (15, 20), from
            // (100, 80) to (115, 100).
            Assert.Equal(new Point(115, 100), control.Location);
            // A move that would place the control at negative coordinates stops it at zero on both
            // axes.
            Mouse(control, "OnMouseMove", MouseButtons.Left, -500, -500);
            Assert.Equal(new Point(0, 0), control.Location);
            Mouse(control, "OnMouseUp", MouseButtons.Left, 0, 0);

            // With the right button, press and move leave the location alone.
            Mouse(control, "OnMouseDown", MouseButtons.Right, 10, 10);
            Mouse(control, "OnMouseMove", MouseButtons.Right, 60, 60);
            Assert.Equal(new Point(0, 0), control.Location);
        }

        [Theory, MemberData(nameof(Kinds))]
        public void MouseDownSelectsDoubleClickAndTheHostDeselect(string kind)
        {
            var control = Place(kind);
            AssertHandles(control, false);
            Mouse(control, "OnMouseDown", MouseButtons.Left, 10, 10);
            AssertHandles(control, true);
            Assert.True(Active(control));
            // A double-click hides the handles and clears the active flag.
            Mouse(control, "OnMouseDoubleClick", MouseButtons.Left, 10, 10);
            AssertHandles(control, false);
            Assert.False(Active(control));

            Mouse(control, "OnMouseDown", MouseButtons.Left, 10, 10);
            // The methods a host calls to deselect must do the same as a double-click.
            if (control is FlexibleBarCodeControl bar) bar.ActiveControlforBar();
            else ((FlexibleQRCodeControl)control).ActiveControl();
            AssertHandles(control, false);
            Assert.False(Active(control));
        }

        [Fact]
        public void QRCodeClickAndNonActiveControlShowLeavingHides()
        {
            var control = (FlexibleQRCodeControl)Place("qr");
            // On the QR control a click also selects. OnLeave hides the handles, and
            // NonActiveControl shows them again.
            Mouse(control, "OnMouseClick", MouseButtons.Left, 10, 10);
            AssertHandles(control, true);
            Assert.True(control.ActiveQRControlon);
            Raise(control, "OnLeave", EventArgs.Empty);
            AssertHandles(control, false);
            control.NonActiveControl();
            AssertHandles(control, true);
        }

        [Theory, MemberData(nameof(Kinds))]
        public void EachHandleResizesFromItsSideWithItsCursor(string kind)
        {
            foreach (var h in Handles)
            {
                var control = Place(kind);
                Rectangle before = control.Bounds;
                Control handle = control.Controls[h.Name];
                Raise(handle, "OnMouseEnter", EventArgs.Empty);
                // Top and bottom midpoints take the north-south cursor and left and right the
                // west-east one. Corners whose signs match, NW and SE, take NWSE; NE and SW take
                // NESW.
                Cursor expected = h.X == 0 ? Cursors.SizeNS : h.Y == 0 ? Cursors.SizeWE
                    : h.X == h.Y ? Cursors.SizeNWSE : Cursors.SizeNESW;
                Assert.Equal(expected, control.Cursor);

                // Dragging 10 pixels outward grows that side: lbNW gives (90, 70, Width + 10,
                // Height + 10), and lbE gives (100, 80, Width + 10, Height).
                Drag(handle, 10 * h.X, 10 * h.Y);
                Assert.Equal(new Rectangle(before.X + 10 * Math.Min(h.X, 0), before.Y + 10 * Math.Min(h.Y, 0),
                    before.Width + 10 * Math.Abs(h.X), before.Height + 10 * Math.Abs(h.Y)), control.Bounds);
                AssertHandles(control, false);
                // Removing the control lets the next handle start from a fresh control at the same
                // place.
                form.Controls.Remove(control);
            }
        }

        [Theory, MemberData(nameof(Kinds))]
        public void ResizeStopsAt17PixelsAnd20ShortOfTheParentEdges(string kind)
        {
            var control = Place(kind);
            Drag(control.Controls["lbSE"], -500, -500);
            // Shrinking from the SE handle by 500 stops at the 17 by 17 minimum.
            Assert.Equal(new Rectangle(100, 80, 17, 17), control.Bounds);

            // A west or north handle pushed past the minimum leaves Left and Top where they are.
            Drag(control.Controls["lbNW"], 500, 500);
            Assert.Equal(new Rectangle(100, 80, 17, 17), control.Bounds);

            // Measured by Parent.Width and Parent.Height, a Form's outer size.
            Drag(control.Controls["lbSE"], 1000, 1000);
            // On a 500 by 400 form this gives 380 = 500 - 100 - 20 and 300 = 400 - 80 - 20.
            Assert.Equal(new Rectangle(100, 80, form.Width - 120, form.Height - 100), control.Bounds);
            // Handles end hidden after a resize, as after each single-handle drag.
            AssertHandles(control, false);
        }
    }
}
