using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ShortcutMaker.Tests
{
    public class UtilFuncTests
    {
        [Fact]
        public void KeyCapsHaveTheirStatedSizes()
        {
            // The 1 by 1 bitmap only provides a Graphics to draw with.
            using (Bitmap canvas = new Bitmap(1, 1))
            using (Graphics gra = Graphics.FromImage(canvas))
            using (Font ft = new Font(FontFamily.GenericSansSerif, 9f))
            {
                // The height follows the given 20; the width depends on the key: 30, 60 for Back,
                // 80 for Return.
                Assert.Equal(new Size(30, 20), UtilFunc.GetKeysAsBitmap(gra, Keys.D0, ft, 20, Color.White).Size);
                Assert.Equal(new Size(60, 20), UtilFunc.GetKeysAsBitmap(gra, Keys.Back, ft, 20, Color.White).Size);
                Assert.Equal(new Size(80, 20), UtilFunc.GetKeysAsBitmap(gra, Keys.Return, ft, 20, Color.White).Size);
            }
        }
    }
}
