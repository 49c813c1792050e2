/*
 * Exercises Form1 through reflection on its private fields, inside a fresh temporary folder made
 * the current directory so that ADwinClass finds the boot and process files written there. Pump
 * runs the message loop, which lets Form1's timer tick and the closer timer dismiss error boxes.
 * Dispose restores the old directory before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using bas_dmo1;
using Xunit;
using Timer = System.Windows.Forms.Timer;

// Drives Form1 as a user would, each test in its own folder holding the files the stand-in reads.
// The current folder is process-wide: the tests of this one class run one after another.
public class Form1Tests : IDisposable
{
	const string Process = "ADwin/ADbasic/samples_ADwin/BAS_DMO1.t91";
	readonly string home = Directory.GetCurrentDirectory();
	/// <summary>
	/// A random name gives each test a folder of its own, since xUnit builds a new class instance
	/// for every test.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	readonly List<string> errors = new List<string>();
	/// <summary>
	/// Ticks only while a message loop runs, in Pump or inside a modal box, every 50 ms.
	/// </summary>
	readonly Timer closer = new Timer { Interval = 50 };
	Form1 form;

	public Form1Tests()
	{
		Directory.CreateDirectory(Path.Combine(dir, "ADwin/ADbasic/samples_ADwin"));
		Directory.SetCurrentDirectory(dir);
		// Closes each error box that opens, and keeps its text.
		closer.Tick += delegate
		{
			foreach (Form box in Application.OpenForms)
				if (box.Text == "ADwin-Error")
				{
					// The message comes from the box's private field msgbox_text, in the form
					// "ADwin-Error No.: n - text".
					errors.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
					box.Close();
					// Closing a form changes Application.OpenForms, so enumeration stops after one
					// box; any further box waits for the next tick.
					break;
				}
		};
		closer.Start();
	}

	public void Dispose()
	{
		closer.Dispose();
		form?.Dispose();
		Directory.SetCurrentDirectory(home);
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Skipping the boot file makes Boot set error 1. A null process skips the process file, so
	/// Load_Process sets error 3. The default empty text leaves every parameter at 0.
	/// </summary>
	void Open(bool boot = true, string process = "")
	{
		if (boot)
			File.WriteAllText("ADwin/adwin9.btl", "");
		if (process != null)
			File.WriteAllText(Process, process);
		form = new Form1();
		form.Show();
		Pump(200);
	}

	T Get<T>(string name)
	{
		return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	string Status => Get<Label>("Linfo").Text;

	static void Pump(int ms, Func<bool> until = null)
	{
		var watch = Stopwatch.StartNew();
		// Stops at the time limit or as soon as until returns true, whichever comes first.
		while (watch.ElapsedMilliseconds < ms && (until == null || !until()))
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	void Shows(string min, string max)
	{
		// Waits up to 3 s for the timer to show both values, then asserts so a timeout reports the
		// actual text.
		Pump(3000, () => Get<TextBox>("TBmin").Text == min && Get<TextBox>("TBmax").Text == max);
		Assert.Equal(min, Get<TextBox>("TBmin").Text);
		Assert.Equal(max, Get<TextBox>("TBmax").Text);
	}

	[Fact]
	public void StartUp_BootsAndLoadsTheProcess()
	{
		Open();
		Assert.Equal("Boot and load process successfully", Status);
		Assert.True(Get<Button>("BStart").Enabled);
		Assert.False(Get<Button>("BStop").Enabled);
		Assert.Empty(errors);
	}

	[Fact]
	public void Start_RunsTheProcessAndTheTimer()
	{
		Open();
		Get<Button>("BStart").PerformClick();
		Assert.Equal("Process started succesfully", Status);
		Assert.True(Get<Button>("BStop").Enabled);
		Assert.False(Get<Button>("BStart").Enabled);
		Assert.True(Get<Timer>("Timer1").Enabled);
	}

	[Fact]
	public void Timer_ShowsPar1AndPar2WhilePar10Is1()
	{
		Open(process: "1 -120\n2 3400\n10 1\n");
		Get<Button>("BStart").PerformClick();
		Shows("-120", "3400");
		File.WriteAllText(Process, "1 5\n2 6\n10 1\n");
		Shows("5", "6");
		// Par_10 becomes 0, so after 500 ms the boxes must still hold the previous values.
		File.WriteAllText(Process, "1 7\n2 8\n10 0\n");
		Pump(500);
		Shows("5", "6");
		Assert.Empty(errors);
	}

	[Fact]
	public void Stop_HaltsTheProcessAndTheTimer()
	{
		Open();
		Get<Button>("BStart").PerformClick();
		Get<Button>("BStop").PerformClick();
		Assert.Equal("Process stopped succesfully", Status);
		Assert.True(Get<Button>("BStart").Enabled);
		Assert.False(Get<Button>("BStop").Enabled);
		Assert.False(Get<Timer>("Timer1").Enabled);
	}

	[Fact]
	public void Quit_ClosesTheWindow()
	{
		Open();
		Get<Button>("BQuit").PerformClick();
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void StartUp_ReportsAMissingBootOrProcessFile()
	{
		Open(boot: false, process: null);
		Assert.Equal(new[] { "ADwin-Error No.: 1 - Boot file not found" }, errors);
		Assert.Equal(" Boot ADwin System failed!", Status);
		Assert.False(Get<Button>("BStart").Enabled);

		form.Dispose();
		errors.Clear();
		// The boot file now exists, so Boot succeeds and only Load_Process fails.
		Open(process: null);
		Assert.Equal(new[] { "ADwin-Error No.: 3 - Process file not found" }, errors);
		Assert.Equal("Error!", Status);
		Assert.False(Get<Button>("BStart").Enabled);
	}

	[Fact]
	public void Tick_ReportsALostProcessFileOnceAndClearsTheError()
	{
		Open(process: "10 1\n");
		Get<Button>("BStart").PerformClick();
		// Without the file, File.ReadAllLines throws in Get_Par_All, which sets Last_Error to 5.
		File.Delete(Process);
		Pump(3000, () => errors.Count > 0);
		// The extra wait checks that no second box follows the first.
		Pump(500);
		Assert.Equal(new[] { "ADwin-Error No.: 5 - Process file can't be read" }, errors);
		Assert.False(Get<Timer>("Timer1").Enabled);
		// Stop_Process needs only a loaded path, not the file itself.
		Get<Button>("BStop").PerformClick();
		Assert.Equal("Process stopped succesfully", Status);
	}
}
