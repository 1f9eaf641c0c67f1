/*
 * Entry point that passes an InitTaskParam, five image file names and an InitTaskSetTask as first
 * task to GV.GameStart.
 */
using System;
using System.IO;
using Jalvirix;

namespace RendaVia
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			InitTaskParam initParam = new InitTaskParam(0, 4, 5, 7, 12, 22, 23, 28, 29, 30, 33);
			// Relative image names then resolve against the executable's folder.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			string[] images = new string[5];
			images[0] = "cr0.png";
			images[1] = "Map.png";
			images[2] = "cr1.png";
			images[3] = "ending.png";
			images[4] = "cr2.png";
			InitTaskSetTask firstTask = new InitTaskSetTask();
			GV.GameStart(640, 480, true, initParam, images, firstTask, 1, null, true, "はぐれどりのマホウ");
		}
	}
}
