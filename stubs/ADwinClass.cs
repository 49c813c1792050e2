// Stand-in for the ADwin ActiveX control (ADWINCONTROLLib.ADwinClass) and the real-time device
// behind it, which can't be had here. It has only the members Form1 calls. A Windows path such
// as c:\ADwin\adwin9.btl is read relative to the current folder (ADwin/adwin9.btl). Boot needs
// the boot file, Load_Process a booted system and the process file, Start_Process and
// Stop_Process a loaded process. It can't run a compiled process: while the process runs,
// Get_Par_All reads the process file anew, one "n value" line per parameter (Par_1 .. Par_80,
// 0 where no line names it). A failed call sets Last_Error, which only the caller clears.
using System;
using System.IO;

namespace ADWINCONTROLLib
{
	public class ADwinClass
	{
		public int DeviceNo;
		public int Show_Errors;
		public int Last_Error;
		private bool booted, running;
		private string process;
		private int[] pars = new int[80];

		private static string Local_Path(string file)
		{
			return file.Substring(file.IndexOf(':') + 1).Replace('\\', '/').TrimStart('/');
		}

		public void Boot(string file)
		{
			booted = File.Exists(Local_Path(file));
			if (!booted)
				Last_Error = 1;
		}

		public void Load_Process(string file)
		{
			string path = Local_Path(file);
			if (!booted)
				Last_Error = 2;
			else if (!File.Exists(path))
				Last_Error = 3;
			else
				process = path;
		}

		public void Start_Process(int n)
		{
			if (process == null)
				Last_Error = 4;
			else
				running = true;
		}

		public void Stop_Process(int n)
		{
			if (process == null)
				Last_Error = 4;
			else
				running = false;
		}

		public unsafe void Get_Par_All(out int first)
		{
			first = 0;
			try
			{
				if (running)
				{
					int[] read = new int[80];
					foreach (string line in File.ReadAllLines(process))
					{
						string[] pair = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
						if (pair.Length == 2)
							read[int.Parse(pair[0]) - 1] = int.Parse(pair[1]);
					}
					pars = read;
				}
			}
			catch (Exception)
			{
				Last_Error = 5;
				return;
			}
			fixed (int* p = &first)
				for (int i = 0; i < 80; i++)
					p[i] = pars[i];
		}

		public string Get_Last_Error_Text(int n)
		{
			switch (n)
			{
				case 1: return "Boot file not found";
				case 2: return "System not booted";
				case 3: return "Process file not found";
				case 4: return "No process loaded";
				case 5: return "Process file can't be read";
				default: return "Unknown error";
			}
		}
	}
}
