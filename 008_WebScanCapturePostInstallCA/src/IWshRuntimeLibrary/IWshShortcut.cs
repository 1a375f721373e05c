/*
 * Declares the COM interface for a shell shortcut object. Managed code reads and writes its fields
 * through dispatch IDs, with strings marshalled as BSTRs, and calls go straight to the COM object.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
  /// <summary>
  /// TypeIdentifier with ComImport lets this embedded copy match other definitions by its Guid. The
  /// default member mirrors the DispId 0 property.
  /// </summary>
  [TypeIdentifier]
  [DefaultMember("FullName")]
  [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
  [ComImport]
  public interface IWshShortcut
  {
    /// <summary>
    /// DispId 0 marks FullName as the default dispatch value, and it has no setter here.
    /// </summary>
    [DispId(0)]
    string FullName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(1000)]
    string Arguments { [DispId(1000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1000), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(1001)]
    string Description { [DispId(1001), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1001), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(1003)]
    string IconLocation { [DispId(1003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1003), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(1005)]
    string TargetPath { [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(2001)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Save();
  }
}
