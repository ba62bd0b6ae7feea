using System.Collections.Generic;

namespace ShortcutMaker
{
    /// <summary>
    /// One shortcut set: entries of the form "input=output" and the path of the application it
    /// belongs to, or "Global".
    /// </summary>
    public class ShortcutData
    {
        public List<string> data = new List<string>();
        public string appPath = "Global";

        public ShortcutData()
        {
        }

        public ShortcutData(string[] data, string appPath)
        {
            this.data.AddRange(data);
            this.appPath = appPath;
        }

        /// <summary>
        /// A copy whose entry list is its own, so the original may change while the copy is read.
        /// </summary>
        public ShortcutData Clone()
        {
            return new ShortcutData(data.ToArray(), appPath);
        }
    }
}
