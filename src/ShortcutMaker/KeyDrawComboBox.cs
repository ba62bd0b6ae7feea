using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ShortcutMaker
{
    /// <summary>
    /// Single-line version of the key-cap renderer. Each item is one combination of key names
    /// joined by '+', with no '=' section.
    /// </summary>
    public class KeyDrawComboBox : ComboBox
    {
        public KeyDrawComboBox()
        {
            // Fixed mode means every drop-down row uses the ItemHeight set below.
            DrawMode = DrawMode.OwnerDrawFixed;

            Graphics grap = this.CreateGraphics();
            SizeF sizeF = grap.MeasureString("+", Font);
            // The row height is the height of "+" plus 8 pixels, which leaves room for the 2-pixel
            // frame around caps drawn at y = 5.
            ItemHeight = (int)sizeF.Height + 8;
            grap.Dispose();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index -1 is painted for an empty selection box, and Items[-1] would throw.
            if (e.Index < 0)
                return;
            if (Items.Count <= 0)
                return;
                        
            base.OnDrawItem(e);

            //using buffer image
            Rectangle rectangle = new Rectangle( 0, 0 , e.Bounds.Width, e.Bounds.Height );
            // Each row is drawn at the origin of its own bitmap and then copied to e.Bounds in one
            // step.
            Bitmap bufferImage = new Bitmap( rectangle.Width, rectangle.Height );
            Graphics grap = Graphics.FromImage(bufferImage);
            grap.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw the background of the ListBox control for each item.
            bool selected = false;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                RectangleF recf = new RectangleF(new System.Drawing.Point(0, 0), new Size(e.Bounds.Width, e.Bounds.Height));
                using ( LinearGradientBrush gradientBrush = new LinearGradientBrush(recf, this.BackColor, Color.SkyBlue, LinearGradientMode.Vertical) )
                {
                    grap.FillRectangle(gradientBrush, recf);
                }
                selected = true;
            }
            else
                e.DrawBackground();

            // Get the Text.
            string str = Items[e.Index].ToString();

            // split plus
            string[] values = str.Split('+');
            int numberOfStr = values.Length;

            // draw Plus and Convert to Image
            PointF drawPoint = new System.Drawing.Point(4, 5);
            Pen pen1 = new Pen(Color.Gray);
            SolidBrush brush = new SolidBrush(selected?Color.White:Color.Silver);
            SolidBrush brush2 = new SolidBrush(Color.Black);
            SizeF plusSizeF = grap.MeasureString("+", Font);
            for (int i = 0; i < numberOfStr; i++)
            {
                // Empty pieces come from a stray '+'. Skipping them keeps "" out of Enum.Parse.
                if (values[i] == "")
                    continue;
                SizeF sizeF = grap.MeasureString(values[i], Font );
                // Item text must be exact Keys member names. Any other name makes Enum.Parse throw
                // while painting.
                Bitmap bitmap = UtilFunc.GetKeysAsBitmap(grap, (Keys)Enum.Parse(typeof(Keys), values[i]), Font, plusSizeF.Height, brush.Color);
                try
                {
                    if (bitmap != null)
                    {
                        DrawRoundedRectangle(grap, new Rectangle((int)drawPoint.X-2, (int)drawPoint.Y-2, bitmap.Width+4, (int)sizeF.Height+4), 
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

                // The "+" follows every piece except the last by position, so a trailing empty
                // piece leaves a dangling "+".
                if (i < numberOfStr - 1)
                {
                    grap.DrawString("+", Font, brush2, drawPoint);
                    drawPoint.X += plusSizeF.Width + 2;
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
            // Repainting the whole control refreshes the previously selected row as well.
            this.Invalidate();
        }

        /// <summary>
        /// Rounded box from four corner arcs of size CornerRadius, so 4 gives a corner radius of 2.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            GraphicsPath gfxPath = new GraphicsPath();

            // This changes the caps of the caller's pen permanently.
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
