using System;
using System.Runtime.InteropServices;

namespace SQLServerTask
{
	/// <summary>
	/// MsgBox が使う Win32 API の宣言（Mono では SQLServerTask.exe.config の dllmap で stubs/user32 につながる）
	/// </summary>
	public class WinAPI
	{
		public enum GWL_STYLE
		{
			GWL_HINSTANCE = -6
		}

		public enum HookType
		{
			WH_CBT = 5,
			/// <summary>
			/// HCBT_ACTIVATE has the same value 5 as WH_CBT. WH_CBT is a hook id for
			/// SetWindowsHookEx, while HCBT_ACTIVATE is a code that the hook procedure receives in
			/// nCode.
			/// </summary>
			HCBT_ACTIVATE = 5
		}

		/// <summary>
		/// A delegate passed to SetWindowsHookEx must stay referenced until UnhookWindowsHookEx, or
		/// the garbage collector may reclaim it while native code still calls it.
		/// </summary>
		public delegate IntPtr HOOKPROC(int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Sequential layout keeps the four ints in the order GetWindowRect fills them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GetCurrentThreadId();

		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowsHookEx(int idHook, HOOKPROC lpfn, IntPtr hInstance, IntPtr threadId);

		[DllImport("user32.dll")]
		public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
	}
}
