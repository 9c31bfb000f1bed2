/*
 * Entry point that runs FrmMain as the application's message loop.
 */
using System;
using System.Windows.Forms;

namespace Mosatsu
{
	internal static class Program
	{
		[MTAThread]
		private static void Main()
		{
		   Application.Run(new FrmMain());
		}
	}
}
