/*
 * Provides static helpers for showing keys on screen. They find the text caret of the foreground
 * window in screen coordinates, tell whether a key is held down or toggled, and render a key as a
 * small bitmap label. The caret lookup chains Win32 queries: the foreground window, then its
 * thread, then that thread's GUI info, then the caret window's client rectangle. Each key-state
 * helper reads the key state once and sorts the returned short by its high and low bits.
 * GetKeysAsBitmap picks a canvas size and a drawing for each key, using one brush and one shrunken
 * font for all branches, and returns a bitmap the caller must dispose. DrawWinLogo is called only
 * from GetKeysAsBitmap, to paint the logo square for the two Windows keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ShortcutMaker
{
    /// <summary>
    /// Holds no fields and every member is static, so callers use the helpers without creating an
    /// instance.
    /// </summary>
    class UtilFunc
    {
        /// <summary>
        /// Returns the caret rectangle of the foreground window's GUI thread in screen pixels. It
        /// returns Rectangle.Empty when the thread info call fails or that thread reports no caret.
        /// </summary>
        public static Rectangle GetTargetCaretRect()
        {
            // The foreground window is read fresh on each call, so the result follows whichever
            // window has focus at that moment.
            IntPtr hForeGroundWindow = PInvoke.GetForegroundWindow();

            PInvoke.GUITHREADINFO gui_info = new PInvoke.GUITHREADINFO();

            // Passing IntPtr.Zero skips the process id output. Only the thread id is needed,
            // because caret data is kept per GUI thread.
            uint targetWindowThread = PInvoke.GetWindowThreadProcessId(hForeGroundWindow, IntPtr.Zero);
            // cbSize must hold the marshalled size of the struct before the call, since the Win32
            // info functions check it against the layout they fill in.
            gui_info.cbSize = (uint)Marshal.SizeOf(gui_info.GetType());
            // The success flag is kept for the check below, because the fields of gui_info are
            // only used when this call succeeded.
            bool result = PInvoke.GetGUIThreadInfo(targetWindowThread, out gui_info);

            PInvoke.WINDOWINFO wininfo = new PInvoke.WINDOWINFO();
            // The same size rule as for GUITHREADINFO applies: cbSize is set before GetWindowInfo
            // writes into wininfo.
            wininfo.cbSize = (uint)Marshal.SizeOf(wininfo.GetType());
            // Only rcClient is read from this struct, as the screen origin of the caret window's
            // client area.
            PInvoke.GetWindowInfo(gui_info.hwndCaret, ref wininfo);

            // Callers receive this empty rectangle as the "no caret found" result.
            Rectangle targetRectangle = Rectangle.Empty;
            // Both tests are needed, because a successful call can still report no caret, and then
            // hwndCaret is zero.
            if (result && gui_info.hwndCaret != IntPtr.Zero)
            {
                PInvoke.RECT rect;
                // rcCaret is relative to the caret window's client area, so that area's screen
                // rectangle is added as the origin. Example: client area at (100,200) with caret
                // at (15,4) gives a screen caret at (115,204), and the caret's own width and
                // height are kept.
                rect = wininfo.rcClient;
                targetRectangle = new Rectangle(
                    rect.X + gui_info.rcCaret.Location.X,
                    rect.Y + gui_info.rcCaret.Location.Y,
                    gui_info.rcCaret.Width,
                    gui_info.rcCaret.Height);
            }

            return targetRectangle;
        }

        /// <summary>
        /// Treats the key as down for any state other than 0 or 1. GetKeyState sets the high bit of
        /// the short while the key is down, which makes the value negative, and the low bit alone
        /// only marks a toggle. For example, -128 (down) and -127 (down and toggled) return true,
        /// while 1 (toggled but up) returns false.
        /// </summary>
        public static bool IsKeyPressed(Keys testKey)
        {
            bool isPressed = false;
            // https://msdn.microsoft.com/ja-jp/library/windows/desktop/dd375731.aspx
            short keyState = PInvoke.GetKeyState((int)testKey);
            switch (keyState)
            {
                case 0: //押されていない
                    isPressed = false;
                    break;
                case 1: //押されていない
                    isPressed = false;
                    break;
                default: //押されている
                    isPressed = true;
                    break;
            }
            return isPressed;
        }

        /// <summary>
        /// Reports the low bit of the state, so a key that is only held down (-128) is not toggled.
        /// </summary>
        public static bool IsKeyToggle(Keys testKey)
        {
            bool isToggle = false;
            // https://msdn.microsoft.com/ja-jp/library/windows/desktop/dd375731.aspx
            short keyState = PInvoke.GetKeyState((int)testKey);
            switch (keyState)
            {
                // The state 0 and every state without the low bit count as not toggled.
                case 0: //押されていない
                    isToggle = false;
                    break;
                // 1 means the key is up with its toggle on, for example Caps Lock lit but not
                // held.
                case 1: //toggleされている
                    isToggle = true;
                    break;
                // Negative values mean the key is held. Masking the low bit still reports the
                // toggle, so -127 gives true.
                default: //toggleされているか
                    isToggle = (keyState & 1) != 0;
                    break;
            }
            return isToggle;
        }

        /// <summary>
        /// Renders one key as a label bitmap whose height is keyHeight truncated to int. The width
        /// depends on the key: 1.5×keyHeight for symbol pairs and Esc, keyHeight for arrows and
        /// numpad operators, 3× or 4× for Back, Enter and Tab, keyHeight plus the text width for
        /// the Windows keys, and the measured text width for other named keys. gra is used only to
        /// measure text and ft is only read, so both stay with the caller. The caller must dispose
        /// the returned bitmap.
        /// </summary>
        public static Bitmap GetKeysAsBitmap(Graphics gra, Keys key, Font ft, float keyHeight, Color brushColor)
        {
            Bitmap resultImage = null;
            Graphics graphics = null;

            SizeF textSize = new SizeF(keyHeight, keyHeight);
            // Symbol pairs, Esc and Tab draw with this font at 80% of ft's size, so 10pt becomes
            // 8pt and two glyphs fit on one 1.5-wide canvas. It is disposed after the switch.
            Font smallFont = new Font(ft.FontFamily, ft.Size * 0.8f);
            // Every single label, and the first glyph of each pair, starts at the canvas's
            // top-left corner.
            PointF ptPos = new PointF(0, 0);
            // One brush serves all text drawing and is disposed after the switch. Pens for arrows
            // are created and disposed inside their own branches.
            SolidBrush brush = new SolidBrush(brushColor);

            // Each case creates its own canvas and Graphics. Keys not listed go to default, which
            // prints the enum name.
            switch (key)
            {
            // キーボードの表記
            case Keys.D0:
                // 1.5半角幅のキャンバスを生成
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                // Anti-aliasing smooths the text and lines. Each branch sets it again because each
                // gets a new Graphics.
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // 日本語キーボードで、左側に出すもの、右側に出すものをキャンバスへ描画
                graphics.DrawString(")", smallFont, brush, ptPos);
                // The unshifted character is offset right by 0.8×keyHeight and down by
                // 0.2×keyHeight, so it sits below and to the right of the shifted one. With
                // keyHeight 20 the canvas is 30×20 and this glyph starts at (16,4). Every digit
                // and Oem case below repeats this layout with its own pair.
                graphics.DrawString("0", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D1:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("!", smallFont, brush, ptPos);
                graphics.DrawString("1", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D2:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("@", smallFont, brush, ptPos);
                graphics.DrawString("2", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D3:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("#", smallFont, brush, ptPos);
                graphics.DrawString("3", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D4:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("$", smallFont, brush, ptPos);
                graphics.DrawString("4", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D5:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("%", smallFont, brush, ptPos);
                graphics.DrawString("5", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D6:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("^", smallFont, brush, ptPos);
                graphics.DrawString("6", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D7:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("&", smallFont, brush, ptPos);
                graphics.DrawString("7", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D8:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("*", smallFont, brush, ptPos);
                graphics.DrawString("8", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.D9:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("(", smallFont, brush, ptPos);
                graphics.DrawString("9", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemBackslash:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("|", smallFont, brush, ptPos);
                graphics.DrawString("\\", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemCloseBrackets:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("}", smallFont, brush, ptPos);
                graphics.DrawString("]", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemMinus:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("_", smallFont, brush, ptPos);
                graphics.DrawString("-", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemOpenBrackets:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("{", smallFont, brush, ptPos);
                graphics.DrawString("[", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemPeriod:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(">", smallFont, brush, ptPos);
                graphics.DrawString(".", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemQuestion:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("?", smallFont, brush, ptPos);
                graphics.DrawString("/", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemQuotes:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("\"", smallFont, brush, ptPos);
                graphics.DrawString("'", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.OemSemicolon:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(":", smallFont, brush, ptPos);
                graphics.DrawString(";", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.Oemcomma:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("<", smallFont, brush, ptPos);
                graphics.DrawString(",", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.Oemplus:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("+", smallFont, brush, ptPos);
                graphics.DrawString("=", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.Oemtilde:
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("~", smallFont, brush, ptPos);
                graphics.DrawString("`", smallFont, brush, new PointF(keyHeight * 0.8f, keyHeight * 0.2f));
                break;

            case Keys.LControlKey:
                string LCtrl = "LCtrl";
                // Measuring with the caller's Graphics gives the width the label needs in ft. That
                // width is then truncated to int, so a measured 41.7 yields a 41-pixel-wide
                // canvas.
                textSize = gra.MeasureString(LCtrl, ft);
                // 文字列が入るサイズでキャンバスを生成
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // 文字列をキャンバスへ描画
                graphics.DrawString(LCtrl, ft, brush, ptPos);

                break;
            case Keys.RControlKey:
                string RCtrl = "RCtrl";
                textSize = gra.MeasureString(RCtrl, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(RCtrl, ft, brush, ptPos);
                break;

            // ControlKey and Control draw the same "Ctrl" label. ControlKey is the key code shared
            // by both Ctrl keys, while Control is the modifier flag value.
            case Keys.ControlKey:
                string CtrlKey = "Ctrl";
                textSize = gra.MeasureString(CtrlKey, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(CtrlKey, ft, brush, ptPos);
                break;

            // This case matches only when the flag is passed with no key code combined into it. A
            // combined value such as Control|A matches no case and goes to default.
            case Keys.Control:
                string Ctrl = "Ctrl";
                textSize = gra.MeasureString(Ctrl, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(Ctrl, ft, brush, ptPos);
                break;

            // Numpad operators get a keyHeight square and are drawn in the full font, unlike the
            // symbol pairs.
            case Keys.Add:
                resultImage = new Bitmap((int)(keyHeight), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("+", ft, brush, ptPos);
                break;

            case Keys.LShiftKey:
                string LShift = "LShift";
                textSize = gra.MeasureString(LShift, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(LShift, ft, brush, ptPos);
                break;
            case Keys.RShiftKey:
                string RShift = "RShift";
                textSize = gra.MeasureString(RShift, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(RShift, ft, brush, ptPos);
                break;
            // ShiftKey is the side-neutral Shift code, so it is labeled without an L or R prefix,
            // as are ControlKey and Menu.
            case Keys.ShiftKey:
                string Shift = "Shift";
                textSize = gra.MeasureString(Shift, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(Shift, ft, brush, ptPos);
                break;

            // LMenu, RMenu and Menu are the Keys names for the Alt keys, hence the Alt labels.
            case Keys.LMenu:
                string LAlt = "LAlt";
                textSize = gra.MeasureString(LAlt, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(LAlt, ft, brush, ptPos);
                break;
            case Keys.RMenu:
                string RAlt = "RAlt";
                textSize = gra.MeasureString(RAlt, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(RAlt, ft, brush, ptPos);
                break;
            case Keys.Menu:
                string Alt = "Alt";
                textSize = gra.MeasureString(Alt, ft);
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(Alt, ft, brush, ptPos);
                break;

            case Keys.Back:
                // The cast applies before the multiply, so keyHeight 20.6 gives 20×3 = 60 pixels
                // wide, not 61.
                resultImage = new Bitmap((int)keyHeight * 3, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // 左矢印を描画する
                var pLam = new Pen(brushColor, 2f);
                pLam.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                pLam.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // The arrow runs right to left, from 4 pixels inside the right edge to x=0, where
                // the ArrowAnchor end cap puts the head. With keyHeight 20 it goes from (56,10) to
                // (0,10).
                graphics.DrawLine(pLam, resultImage.Width - 4, keyHeight / 2, 0, keyHeight / 2);
                // ↑部分（描画が終了する座標に追加描画する）
                pLam.Width = 5;
                // Redrawing the last 5 pixels with the pen widened to 5 enlarges the arrowhead,
                // since an anchor cap scales with the pen width.
                graphics.DrawLine(pLam, 5, keyHeight / 2, 0, keyHeight / 2);
                pLam.Dispose();
                break;

            case Keys.Divide:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("/", ft, brush, ptPos);

                break;

            case Keys.Escape:
                // Esc uses the smaller font on a 1.5×keyHeight canvas, the same size as the symbol
                // pairs.
                resultImage = new Bitmap((int)(keyHeight * 1.5), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("Esc", smallFont, brush, ptPos);
                break;
            case Keys.Left:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var p = new Pen(brushColor, 3f);
                p.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                p.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // The left arrow is a 3-pixel pen from (width-4, middle) to the left edge, with
                // the head at x=0. keyHeight 20 gives (16,10) to (0,10).
                graphics.DrawLine(p, resultImage.Width - 4, keyHeight / 2, 0, keyHeight / 2);
                p.Dispose();
                break;
            case Keys.Right:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var pR = new Pen(brushColor, 3f);
                pR.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                pR.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // The right arrow mirrors Left: it starts 4 pixels in from the left edge and ends
                // with its head on the right edge.
                graphics.DrawLine(pR, 4, keyHeight / 2, resultImage.Width, keyHeight / 2);
                pR.Dispose();
                break;
            case Keys.Up:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var pU = new Pen(brushColor, 3f);
                pU.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                pU.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // Width/2 is integer division on the bitmap width, so the arrow sits on column 10
                // for a canvas 20 or 21 wide. It rises from 4 pixels above the bottom to y=0,
                // where the head is.
                graphics.DrawLine(pU, resultImage.Width / 2, keyHeight - 4, resultImage.Width / 2, 0);
                pU.Dispose();
                break;
            case Keys.Down:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var pD = new Pen(brushColor, 3f);
                pD.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                pD.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // The down arrow reverses Up: it runs from y=4 to y=keyHeight, with the head at
                // the bottom edge.
                graphics.DrawLine(pD, resultImage.Width / 2, 4, resultImage.Width / 2, keyHeight);
                pD.Dispose();
                break;

            case Keys.Multiply:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("*", ft, brush, ptPos);

                break;

            case Keys.Return:
                // Enter needs a 4×keyHeight canvas. The word fills the left part, and a bent arrow
                // fills the strip from 3×keyHeight to the right edge.
                resultImage = new Bitmap((int)(keyHeight * 4), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // 文字列をキャンバスへ描画
                graphics.DrawString("Enter", ft, brush, ptPos);

                // 折れ線を描画する
                var p_Enter = new Pen(brushColor, 1f);
                p_Enter.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                p_Enter.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // keyWidthShort is where the arrowhead ends. With keyHeight 20 the horizontal
                // stroke runs from (76,10) to (60,10).
                int keyWidthShort = (int)(keyHeight * 3);
                graphics.DrawLine(p_Enter, resultImage.Width - 4, keyHeight / 2, keyWidthShort, keyHeight / 2);
                // ↑部分（描画が終了する座標に追加描画する）
                p_Enter.Width = 3;
                // As in the Back case, a widened redraw of the last 5 pixels, from x=65 to 60 in
                // the example, enlarges the head.
                graphics.DrawLine(p_Enter, (keyWidthShort + 5), keyHeight / 2, keyWidthShort, keyHeight / 2);
                // ----
                p_Enter.Width = 1;
                // Resetting the end cap to Square keeps the final stroke plain. That stroke rises
                // 4 pixels from the arrow's right end, (76,10) to (76,6) in the example, and forms
                // the bend of the return symbol.
                p_Enter.EndCap = System.Drawing.Drawing2D.LineCap.Square;
                graphics.DrawLine(p_Enter, resultImage.Width - 4, keyHeight / 2, resultImage.Width - 4, keyHeight / 2 - 4);
                p_Enter.Dispose();
                break;

            case Keys.LWin:
                // The label comes from the enum name, so it reads "LWin". The canvas is widened by
                // keyHeight to make room for the logo square before the text.
                string LWin = Enum.GetName(typeof(Keys), Keys.LWin);
                textSize = gra.MeasureString(LWin, ft);
                resultImage = new Bitmap((int)(keyHeight + textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The logo fills the leftmost keyHeight×keyHeight square, and the text is drawn
                // right after it, shifted by keyHeight.
                DrawWinLogo(graphics, new PointF(0, 0), keyHeight, brushColor, Color.Black);
                graphics.DrawString(LWin, ft, brush, new PointF(ptPos.X + keyHeight, ptPos.Y));
                break;

            case Keys.RWin:
                // RWin repeats the LWin layout with its own enum name.
                string RWin = Enum.GetName(typeof(Keys), Keys.RWin);
                textSize = gra.MeasureString(RWin, ft);
                resultImage = new Bitmap((int)(keyHeight + textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                DrawWinLogo(graphics, new PointF(0, 0), keyHeight, brushColor, Color.Black);
                graphics.DrawString(RWin, ft, brush, new PointF(ptPos.X + keyHeight, ptPos.Y));
                break;

            case Keys.Subtract:
                resultImage = new Bitmap((int)keyHeight, (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString("-", ft, brush, ptPos);
                break;

            case Keys.Tab:
                // Tab uses the same 4×keyHeight canvas as Enter, with its two-arrow symbol
                // starting at 2×keyHeight.
                resultImage = new Bitmap((int)(keyHeight * 4), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // 文字列をキャンバスへ描画
                graphics.DrawString("Tab", smallFont, brush, ptPos);

                // 折れ線を描画する
                var p_Tab = new Pen(brushColor, 1f);
                p_Tab.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                p_Tab.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                int keyTabTab = (int)(keyHeight * 2);
                // The upper arrow points left. With keyHeight 20 it runs along y=12 from x=76 to
                // 40, and the head lands at keyTabTab.
                graphics.DrawLine(p_Tab, resultImage.Width - 4, keyHeight - 8, keyTabTab, keyHeight - 8);
                // ↑部分（描画が終了する座標に追加描画する）
                p_Tab.Width = 3;
                // As in Enter, the last 5 pixels are redrawn with a 3-pixel pen to enlarge the
                // head.
                graphics.DrawLine(p_Tab, keyTabTab + 5, keyHeight - 8, keyTabTab, keyHeight - 8);
                // ----
                p_Tab.Width = 1;
                // The pen still has the ArrowAnchor end cap, so this thin lower stroke, along y=16
                // from x=40 to 76 in the example, gets its head at the right end.
                graphics.DrawLine(p_Tab, keyTabTab, keyHeight - 4, resultImage.Width - 4, keyHeight - 4);
                p_Tab.Width = 3;
                // The 3-pixel redraw of the last 5 pixels, ending at width-4, enlarges that
                // right-pointing head.
                graphics.DrawLine(p_Tab, resultImage.Width - 9, keyHeight - 4, resultImage.Width - 4, keyHeight - 4);
                p_Tab.Dispose();
                break;

            default:
                // Any key without its own case shows its enum name, for example Keys.F5 as "F5" or
                // Keys.A as "A", on a canvas as wide as the measured text.
                string keynameStr = Enum.GetName(typeof(Keys), key);
                textSize = gra.MeasureString(keynameStr, ft);
                // キャンバス生成
                resultImage = new Bitmap((int)(textSize.Width), (int)keyHeight);
                graphics = Graphics.FromImage(resultImage);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // キャンバスに描画
                graphics.DrawString(keynameStr, ft, brush, ptPos);
                break;
            }

            // Disposing the Graphics releases the drawing surface but keeps the pixels in
            // resultImage. The bitmap is returned undisposed and belongs to the caller.
            if (graphics != null)
                graphics.Dispose();
            smallFont.Dispose();
            brush.Dispose();
            return resultImage;
        }

        // Windowsロゴを描画する
        private static void DrawWinLogo(Graphics g, PointF ptPos, float keyHeight, Color brushColor, Color backColor)
        {
            // The outline is a four-sided shape inside a keyHeight square at ptPos. Its left edge
            // spans only from keyHeight/4 to 3/4 of the height, while the right edge spans the
            // full height. With keyHeight 20 the corners are (0,5), (20,0), (20,20) and (0,15).
            System.Drawing.Drawing2D.GraphicsPath gpath = new System.Drawing.Drawing2D.GraphicsPath();
            gpath.StartFigure();
            gpath.AddLine(ptPos.X, ptPos.Y + keyHeight / 4,
                ptPos.X + keyHeight, ptPos.Y);
            gpath.AddLine(ptPos.X + keyHeight, ptPos.Y,
                ptPos.X + keyHeight, ptPos.Y + keyHeight);
            gpath.AddLine(ptPos.X + keyHeight, ptPos.Y + keyHeight,
                ptPos.X, ptPos.Y + keyHeight - keyHeight / 4);
            // CloseFigure adds the left edge back to the start point, so the path encloses an area
            // that FillPath can paint.
            gpath.CloseFigure();
            using (SolidBrush fillBrush = new SolidBrush(brushColor))
            {
                g.FillPath(fillBrush, gpath);
            }
            gpath.Dispose();

            // The two backColor lines cross at the square's center and split the filled shape into
            // four panes. With keyHeight 20 they run along y=10 and x=10. Both shown callers pass
            // Color.Black.
            Pen linePen = new Pen(backColor, 2);
            g.DrawLine(linePen, ptPos.X, ptPos.Y + keyHeight / 2, ptPos.X + keyHeight, ptPos.Y + keyHeight / 2);
            g.DrawLine(linePen, ptPos.X + keyHeight / 2, ptPos.Y, ptPos.X + keyHeight / 2, ptPos.Y + keyHeight);
            linePen.Dispose();
        }
    }
}
