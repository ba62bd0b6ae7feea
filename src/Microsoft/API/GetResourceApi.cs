using System;
using System.Runtime.InteropServices;

namespace Microsoft.API
{
	/// <summary>
	/// Resource type ids passed as integers in place of type-name strings.
	/// </summary>
	public enum ResourceTypes
	{
		/// <summary>
		/// Hardware-dependent icon resource.
		/// </summary>
		RT_ICON = 3,
		/// <summary>
		/// Hardware-independent icon resource.
		/// </summary>
		RT_GROUP_ICON = 14,
	}

    /// <summary>
    /// Flags for LoadLibraryEx. Values can be combined with bitwise OR.
    /// </summary>
    [Flags]
    public enum LoadLibraryExFlags
    {
        /// <summary>
        /// If this value is used, and the executable module is a DLL, 
        /// the system does not call DllMain for process and thread initialization and termination. 
        /// Also, the system does not load additional executable modules that are referenced by the specified module.
        /// </summary>
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
        /// <summary>
        /// If this value is used, the system maps the file into the calling process's virtual address space 
        /// as if it were a data file. Nothing is done to execute or prepare to execute the mapped file. 
        /// Therefore, you cannot call functions like GetModuleFileName, GetModuleHandle or GetProcAddress 
        /// with this DLL. Using this value causes writes to read-only memory to raise an access violation. 
        /// Use this flag when you want to load a DLL only to extract messages or resources from it.
        /// This value can be used with LOAD_LIBRARY_AS_IMAGE_RESOURCE.
        /// </summary>
        LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        /// <summary>
        /// If this value is used, the system uses the altered search path when loading the module. 
        /// The altered search path is described in the Remarks section.
        /// If this value is used, the application strongly recommends that CreateProcess can be 
        /// called with an absolute directory name for the lpApplicationName parameter to prevent 
        /// an unnecessary search of the current directory.
        /// </summary>
        LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
    }

	/// <summary>
	/// The callback signature passed to EnumResourceNames. Returning false stops the enumeration.
	/// lpszName is either an integer id or a pointer to a string.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Auto)]
	public delegate bool EnumResNameProc(IntPtr hModule, ResourceTypes lpszType, IntPtr lpszName, IntPtr lParam);

	/// <summary>
	/// The GetLastError codes that resource loading checks for. 1813 means the module has no
	/// resource of the requested type.
	/// </summary>
	public enum GetLastErrorResult
	{
		ERROR_SUCCESS = 0,
		ERROR_FILE_NOT_FOUND = 2,
		ERROR_BAD_EXE_FORMAT = 193,
		ERROR_RESOURCE_TYPE_NOT_FOUND = 1813,
	}

	/// <summary>
	/// Image kinds for LoadImage.
	/// </summary>
	public enum LoadImageTypes
	{
		IMAGE_BITMAP = 0,
		IMAGE_ICON = 1,
		IMAGE_CURSOR = 2,
	}

	/// <summary>
	/// Colour flags for LookupIconIdFromDirectoryEx.
	/// </summary>
	public enum LookupIconIdFromDirectoryExFlags
	{
		LR_DEFAULTCOLOR = 0,
		LR_MONOCHROME = 1,
	}
}
