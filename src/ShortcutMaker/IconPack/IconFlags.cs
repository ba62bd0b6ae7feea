using System.Drawing;

namespace ShortcutMaker.IconPack
{
    //flags for SHGetFileInfo
    public enum IconFlags
    {
        Icon = 0x000000100,     // get icon
        LinkOverlay = 0x000008000,     // put a link overlay on icon
        Selected = 0x000010000,     // show icon in selected state
        /// <summary>
        /// LargeIcon is zero, so it is the default whenever SmallIcon is not set.
        /// </summary>
        LargeIcon = 0x00000000,     // get large icon
        SmallIcon = 0x000000001,     // get small icon
        OpenIcon = 0x000000002,     // get open icon
        ShellIconSize = 0x000000004,     // get shell size icon
    }   
}
