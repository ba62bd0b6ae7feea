using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ShortcutMaker
{
    /// <summary>
    /// Owner-drawn list whose items are strings of the form "A+B=C+D": key names joined by '+',
    /// with the input side and the output side separated by one '='.
    /// </summary>
    public class KeysDrawListBox : ListBox
    {
        public KeysDrawListBox()
        {
            // Variable mode is set, but OnMeasureItem is never overridden, so every row uses the
            // ItemHeight set below.
            DrawMode = DrawMode.OwnerDrawVariable;

            Graphics grap = this.CreateGraphics();
            SizeF sizeF = grap.MeasureString("+", Font);
            // The row height is the height of "+" in the control's font plus 8 pixels. This leaves
            // room for the 2-pixel frame around each key cap drawn at y = 5.
            ItemHeight = (int)sizeF.Height + 8;
            grap.Dispose();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when the list is empty or nothing is being painted, and Items[-1] would
            // throw.
            if (e.Index < 0)
                return;
            if (Items.Count <= 0)
                return;

            base.OnDrawItem(e);

            //using buffer image
            Rectangle rectangle = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
            // Each row is painted into its own bitmap at the origin, which is why the rectangles
            // below start at (0,0). The finished row is copied to e.Bounds in one step.
            Bitmap bufferImage = new Bitmap(rectangle.Width, rectangle.Height);
            Graphics grap = Graphics.FromImage(bufferImage);
            grap.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw the background of the ListBox control for each item.
            bool selected = false;
            // The selected gradient is painted into the buffer. Otherwise the default background
            // goes straight onto the control and the buffer stays transparent there.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                RectangleF recf = new RectangleF(new System.Drawing.Point(0, 0), new Size(e.Bounds.Width, e.Bounds.Height));
                using (LinearGradientBrush gradientBrush = new LinearGradientBrush(recf, this.BackColor, Color.SkyBlue, LinearGradientMode.Vertical))
                {
                    grap.FillRectangle(gradientBrush, recf);
                }
                selected = true;
            }
            else
                e.DrawBackground();

            // Get the Text.
            string str = Items[e.Index].ToString();

            // draw 1 Input & Output
            string[] strArrInOut = str.Split('=');

            // Rows without exactly one '=' are left with only their background drawn.
            if (strArrInOut.Length <= 1 || strArrInOut.Length > 2)
            {
                e.Graphics.DrawImage(bufferImage, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y));
                grap.Dispose();
                bufferImage.Dispose();
                return;
            }
            PointF drawPoint = new System.Drawing.Point(4, 5);
            Pen pen1 = new Pen(Color.Gray);
            // Key-cap text is white on a selected row and silver otherwise, always on the black
            // rounded frame.
            SolidBrush brush = new SolidBrush(selected ? Color.White : Color.Silver);
            SolidBrush brush2 = new SolidBrush(Color.Black);
            SizeF plusSizeF = grap.MeasureString("+", Font);

            // Pass 0 draws the input side and pass 1 draws the output side. A red "=" is placed
            // between them.
            for (int i = 0; i < 2; i++)
            {
                string[] strArrKeys = strArrInOut[i].Split('+');
                for (int j = 0, len = strArrKeys.Length; j < len; j++)
                {
                    // Empty pieces come from a leading, trailing or doubled '+', and other pieces
                    // that are no exact Keys member name such as "ControlKey" are skipped too, so
                    // Enum.Parse never throws during painting.
                    if (strArrKeys[j] == "" || !Enum.IsDefined(typeof(Keys), strArrKeys[j]))
                        continue;
                    SizeF sizeF = grap.MeasureString(strArrKeys[j], Font);
                    Bitmap bitmap = UtilFunc.GetKeysAsBitmap(grap, (Keys)Enum.Parse(typeof(Keys), strArrKeys[j]), Font, plusSizeF.Height, brush.Color);
                    try
                    {
                        if (bitmap != null)
                        {
                            // The frame is 2 pixels bigger than the cap image on each side. Its
                            // width follows the bitmap, while its height follows the measured
                            // text.
                            DrawRoundedRectangle(grap, new Rectangle((int)drawPoint.X - 2, (int)drawPoint.Y - 2, bitmap.Width + 4, (int)sizeF.Height + 4), 
                                4, pen1, Color.Black);
                            grap.DrawImage(bitmap, drawPoint.X, drawPoint.Y);
                            drawPoint.X += bitmap.Width + 2;
                        }
                    }
                    finally
                    {
                        if (bitmap != null)
                            bitmap.Dispose();
                    }

                    // The "+" is drawn after every piece except the last by position. An empty
                    // trailing piece still produces a dangling "+" before it.
                    if (j < len - 1)
                    {
                        grap.DrawString("+", Font, brush2, drawPoint);
                        drawPoint.X += plusSizeF.Width + 2;
                    }
                }

                if (i == 0)
                {
                    drawPoint.X += 10;
                    // The "=" sits 10 pixels after the input keys, and the output keys start 10
                    // pixels after the "=".
                    grap.DrawString("=", Font, Brushes.Red, drawPoint);
                    drawPoint.X += plusSizeF.Width + 10;
                }
            }

            // draw Image into graphics
            e.Graphics.DrawImage(bufferImage, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y));
            pen1.Dispose();
            brush.Dispose();
            brush2.Dispose();
            grap.Dispose();
            bufferImage.Dispose();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The whole list is repainted so the row that lost selection loses its gradient too.
            this.Invalidate();
        }

        /// <summary>
        /// Rounded box built from four corner arcs. CornerRadius is the arc's bounding size, so 4
        /// gives corners of radius 2.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            GraphicsPath gfxPath = new GraphicsPath();

            // This changes the caps of the caller's pen for every later use of that pen.
            DrawPen.EndCap = DrawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
            gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
            gfxPath.CloseAllFigures();

            using (SolidBrush fillBrush = new SolidBrush(FillColor))
            {
                gfx.FillPath(fillBrush, gfxPath);
            }
            gfx.DrawPath(DrawPen, gfxPath);
            gfxPath.Dispose();
        }
    }
}
