using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.API;

namespace Microsoft.API
{
    [Flags]
    public enum SHGetFileInfoFlags
    {
        /// <summary>
        /// Retrieve the handle (HICON type) to the icon for the file being tested. The handle is copied to the hIcon member of the structure specified by the psfi parameter. The calling application must destroy this icon using DestroyIcon when it is no longer needed. When this value is set, the function returns NOERROR if it succeeds, or E_FAIL otherwise. The icon returned is the large icon by default unless the <see cref="SmallIcon">SmallIcon</see> value is also specified. For information about changing the large icon size, see <see href="http://msdn.microsoft.com/library/en-us/shellcc/platform/shell/reference/shellstructs/systemimagelistinf.asp">System Image List Info</see> or <see href="http://msdn.microsoft.com/library/en-us/shellcc/platform/shell/reference/shellstructs/setsyscolorchangeparams.asp">SetSysColorChangeParams</see>.
        /// </summary>
        Icon = 0x000000100,
        /// <summary>
        /// Retrieve the display name for the file, which is the name as it appears in Windows Explorer. The name is copied to the szDisplayName member of the structure specified by psfi. The returned display name uses the long file name, if there is one, rather than the 8.3 form of the file name. Note that the display name can be affected by settings such as whether extensions are shown.
        /// </summary>
        DisplayName = 0x000000200,
        /// <summary>
        /// Retrieve the string that describes the file's type. The string is copied to the szTypeName member of the structure specified by psfi.
        /// </summary>
        TypeName = 0x000000400,
        /// <summary>
        /// Retrieve the item attributes. The attributes are copied to the dwAttributes member of the structure specified by the psfi parameter. These are the same attributes that are obtained from IShellFolder::GetAttributesOf.
        /// </summary>
        Attributes = 0x000000800,
        /// <summary>
        /// Retrieve the name of the file that contains the icon representing the file specified by pszPath, as returned by the IExtractIcon::GetIconLocation method of the file's icon handler. Also retrieve the icon index within that file. The name of the file containing the icon is copied to the szDisplayName member of the structure specified by psfi. The icon's index is copied to that structure's iIcon member.
        /// </summary>
        IconLocation = 0x000001000,
        /// <summary>
        /// Return the type of executable file if pszPath identifies an executable file. The information is packed into the return value. Use the standard Windows macros defined in Winbase.h, such as IMAGE_DOS_SIGNATURE, to parse the return value. Note that Win32-based applications should set Flags to SHGFI_EXETYPE and dwFileAttributes to zero.<p/>Windows Me/98/95:  If pszPath does not identify an executable file, the return value is zero.<p/>Windows XP/2000/NT/98/95:  If pszPath identifies an executable file, the return value specifies the type of the executable, and is not zero, as follows.<table>
        ///                       Value<td>NE_FFLAGS_LIBMODULE<td>NE_FFLAGS_SELFLOAD<td>NE_OSFLAGS_WINDOWS<td>16-bit</td><td>NE_FFLAGS_LIBMODULE<td>NE_FFLAGS_SELFLOAD<td>NE_OSFLAGS_WINDOWS<td>32-bit
        ///                       0x4550<td>no<td>no<td>no<td></td><td>no<td>no<td>no<td>Yes
        ///                       0x454E<td>no<td>yes<td>yes<td></td><td>no<td>yes<td>yes<td>Yes
        /// </table>
        /// <p/>Windows NT/2000/XP:  Always fails, and the return value is zero.
        /// </summary>
        ExeType = 0x000002000,
        /// <summary>
        /// Retrieve the index of a system image list icon. If successful, the index is copied to the iIcon member of psfi. The return value is a handle to the system image list. Only those images whose indices are successfully copied to iIcon are valid.
        /// </summary>
        SysIconIndex = 0x000004000,
        /// <summary>
        /// Add the link overlay to the file's icon. The Specifies that the item is a shortcut should be returned.
        /// </summary>
        LinkOverlay = 0x000008000,
        /// <summary>
        /// Blend the file's icon with the system highlight color. The value is the equivalent of ILD_BLEND50.
        /// </summary>
        Selected = 0x000010000,
        /// <summary>
        /// Modify Attributes to indicate which attributes are being requested. This flag cannot be specified with the SHGFI_ICON flag.
        /// </summary>
        AttrSpecified = 0x000020000,
        /// <summary>
        /// Retrieve the large icon, which is typically 32x32 pixels in size. You can determine the size of a large icon by retrieving it from the system image list with a call to ImageList_GetIconSize. By default, the handle for the large icon is returned in the hIcon member of the structure pointed to by psfi. The SHGFI_SMALLICON and SHGFI_ICON flags are used to specify small and large icons, respectively.
        /// </summary>
        LargeIcon = 0, // 0x000000000
        /// <summary>
        /// Retrieve the small icon, which is typically 16x16 pixels in size. You can determine the size of a small icon by retrieving it from the system image list with a call to ImageList_GetIconSize. See ImageList_Add for information on adding icons to the system image list.
        /// <p/>By default, the handle for the large icon is returned in the hIcon member of the structure pointed to by psfi. The SHGFI_SMALLICON and SHGFI_ICON flags are used to specify small and large icons, respectively.
        /// </summary>
        SmallIcon = 1, // 0x000000001
        /// <summary>
        /// Indicate that the function should retrieve the open icon. Do not use. Reserved for future use.
        /// </summary>
        OpenIcon = 2, // 0x000000002
        /// <summary>
        /// Indicate that the function should retrieve a shell-sized icon. If this flag is not specified the function sizes the icon according to the system metric values.
        /// </summary>
        ShellIconSize = 4, // 0x000000004
        /// <summary>
        /// Indicate that Pidl is the alternate file location parameter, containing an PIDL to the item.
        /// </summary>
        PIDL = 8, // 0x000000008
        /// <summary>
        /// Indicate that the function should not attempt to access the file specified by the pszPath parameter. Rather, it should act as if the file specified by pszPath exists with the file attributes passed in dwFileAttributes. This flag cannot be combined with the <see cref="SHGetFileInfoFlags.Attributes">Attributes</see>, <see cref="SHGetFileInfoFlags.ExeType">ExeType</see>, or <see cref="SHGetFileInfoFlags.PIDL">PIDL</see> flags.
        /// </summary>
        UseFileAttributes = 0x000000010,
    }   

    //contains information that the shell uses
    public struct SHFILEINFO
    {
        public IntPtr hIcon;         //out: icon
        /// <summary>
        /// The native field is a 32-bit int on every platform.
        /// </summary>
        public int iIcon;         //out: icon index
        public uint dwAttributes;  //out: SFGAO_ flags
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName; //out: display name (or path)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;     //out: type name
    };
}
