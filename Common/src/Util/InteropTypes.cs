/*
 * Declares Win32 interop shapes for P/Invoke: mouse message identifiers, a hook callback delegate,
 * and structs for app bars, window messages, synthesized input, minimized-window metrics, window
 * size limits and printer data. Sequential layout keeps fields in declaration order, so each
 * struct matches its native counterpart byte for byte; reordering, adding or retyping a field
 * breaks every call that passes it.
 */
using System;
using System.Runtime.InteropServices;

namespace com.bravarex.piwis.Common.Util
{
    #region Enums

    /// <summary>
    /// The values are the Win32 window message identifiers for these mouse events, so they can be
    /// compared directly with a raw message number from a hook or window procedure.
    /// </summary>
    public enum MOUSEMESSAGES
    {
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_MOUSEMOVE = 0x0200,
        WM_MOUSEWHEEL = 0x020A,
        WM_RBUTTONDOWN = 0x0204,
        WM_RBUTTONUP = 0x0205
    }
    #endregion

    #region structs

    /// <summary>
    /// cbSize must hold the struct's marshalled size, as returned by Marshal.SizeOf, before the
    /// struct is passed to the shell.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct APPBARDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public int uCallbackMessage;
        public int uEdge;
        public RECT rc;
        public IntPtr lParam;
    }

    /// <summary>
    /// Callback signature for Windows hooks; a delegate handed to native code must stay referenced
    /// for as long as it is installed, or the garbage collector may free it and the next callback
    /// will fail.
    /// </summary>
    public delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

    [StructLayout(LayoutKind.Sequential)]
    internal struct CWPSTRUCT
    {
        public IntPtr lparam;
        public IntPtr wparam;
        public int message;
        public IntPtr hwnd;
    }

    /// <summary>
    /// All three members start at offset zero and overlay each other like a C union; the struct is
    /// as large as its biggest member, and only the member that matches the input type should be
    /// read.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct InputUnion
    {
        [FieldOffset(0)] internal MOUSEINPUT mi;

        [FieldOffset(0)] internal KEYBDINPUT ki;

        [FieldOffset(0)] internal HARDWAREINPUT hi;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MINIMIZEDMETRICS
    {
        public uint cbSize;
        public int iWidth;
        public int iHorzGap;
        public int iVertGap;
        public int iArrange;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    /// <summary>
    /// LPStr marshals each string as ANSI, so this layout fits only the ANSI variants of the
    /// printer functions; pDevMode and pSecurityDescriptor stay raw pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PRINTER_INFO_2
    {
        [MarshalAs(UnmanagedType.LPStr)] internal string pServerName;

        [MarshalAs(UnmanagedType.LPStr)] internal string pPrinterName;

        [MarshalAs(UnmanagedType.LPStr)] internal string pShareName;

        [MarshalAs(UnmanagedType.LPStr)] internal string pPortName;

        [MarshalAs(UnmanagedType.LPStr)] internal string pDriverName;

        [MarshalAs(UnmanagedType.LPStr)] internal string pComment;

        [MarshalAs(UnmanagedType.LPStr)] internal string pLocation;

        internal IntPtr pDevMode;

        [MarshalAs(UnmanagedType.LPStr)] internal string pSepFile;

        [MarshalAs(UnmanagedType.LPStr)] internal string pPrintProcessor;

        [MarshalAs(UnmanagedType.LPStr)] internal string pDatatype;

        [MarshalAs(UnmanagedType.LPStr)] internal string pParameters;

        internal IntPtr pSecurityDescriptor;

        internal int Attributes;

        internal int Priority;

        internal int DefaultPriority;

        internal int StartTime;

        internal int UntilTime;

        internal int Status;

        internal int cJobs;

        internal int AveragePPM;
    }

    /// <summary>
    /// right and bottom are edge coordinates, not sizes: the width is right minus left, so left 10
    /// and right 110 give a width of 100.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        /// <summary>
        ///  x position of upper left corner
        /// </summary>
        public int left;

        /// <summary>
        /// y position of upper left corner
        /// </summary>
        public int top;

        /// <summary>
        /// x position of lower right corner
        /// </summary>
        public int right;

        /// <summary>
        /// y position of lower right corner
        /// </summary>
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MOUSEINPUT
    {
        public int X;
        public int Y;
        public uint MouseData;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KEYBDINPUT
    {
        public ushort Vk;
        public ushort Scan;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HARDWAREINPUT
    {
        public uint Msg;
        public ushort ParamL;
        public ushort ParamH;
    }

    // Represents the SYSTEM_POWER_STATUS Win32 struct
    public struct SystemPowerStatus
    {
        // BYTE ACLineStatus;
        public byte ACLineStatus;
        // BYTE BatteryFlag;
        public byte BatteryFlag;
        // BYTE BatteryLifePercent;
        public byte BatteryLifePercent;
        // BYTE Reserved1;
        public byte Reserved1;
        //  DWORD BatteryLifeTime;
        public Int32 BatteryLifeTime;
        // DWORD BatteryFullLifeTime;
        public Int32 BatteryFullLifeTime;
    }
    #endregion
}
