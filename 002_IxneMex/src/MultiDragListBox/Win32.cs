/*
 * P/Invoke declarations for drawing lines straight onto a window's device context in GDI's R2_NOT
 * mode. Because that mode inverts pixels, drawing the same line a second time restores the screen.
 */
using System;
using System.Runtime.InteropServices;

namespace IxneMex.MultiDragListBox
{
    internal static class Win32
    {
        /// <summary>
        /// A GDI raster operation code that sets the output pixel to the inverse of the screen color.
        /// </summary>
        public const int R2_NOT = 6;

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetROP2(IntPtr hdc, int fnDrawMode);

        /// <summary>
        /// A DC obtained here must be released with ReleaseDC on the same window handle.
        /// </summary>
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// lpPoint can be IntPtr.Zero when the previous position isn't needed.
        /// </summary>
        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint);

        /// <summary>
        /// This draws from the current position up to, but not including, (x,y), and then moves the
        /// current position there.
        /// </summary>
        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool LineTo(IntPtr hdc, int x, int y);
    }
}
