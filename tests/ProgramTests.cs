/*
 * Runs the installer's and uninstaller's own Main methods against a throwaway folder and checks
 * which message boxes they show and what files they leave. The static constructor puts the stubs
 * folder first on PATH, so external tools the programs start resolve there. Each test instance
 * builds its folder with placeholder executables, a C: and a Desktop subfolder, then makes it
 * current. Run polls for open boxes with a timer, answers them and returns their captions for the
 * tests to compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Each test runs a program's own Main in a fresh folder laid out as stubs/start lays out run/,
// answers its message boxes and records their captions in order.
public class ProgramTests
{
	const string program = "RealTotalCopy";
	/// <summary>
	/// xUnit makes a new instance per test, so each test gets its own unique folder.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	static ProgramTests()
	{
		// Climbs four folders above the test output directory; the ':' separator is the Unix PATH
		// form.
		string stubs = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs");
		Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
	}

	public ProgramTests()
	{
		Directory.CreateDirectory(Under("C:", program));
		Directory.CreateDirectory(Under("Desktop"));
		foreach (string file in new[] { program + ".exe", program + "ClientsSpeed.exe" })
			File.WriteAllText(Under(file), "placeholder for " + file);
		// The Desktop subfolder here is the one the tests later inspect for copied executables.
		Environment.CurrentDirectory = dir;
		Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Under("Desktop"));
	}

	// The first box gets the answer, every later one OK.
	static List<string> Run(Type form, DialogResult answer)
	{
		var captions = new List<string>();
		var seen = new List<Form>();
		// A WinForms timer ticks through the message loop a modal MessageBox runs, so it fires
		// while Main is blocked in a box.
		var timer = new Timer { Interval = 50 };
		timer.Tick += delegate
		{
			// A snapshot of OpenForms, so closing boxes can't change the collection during the
			// loop.
			foreach (Form box in new ArrayList(Application.OpenForms))
				if (!seen.Contains(box))
				{
					seen.Add(box);
					captions.Add(box.Text);
					// Setting DialogResult on a modal box closes it; seen keeps a closing box from
					// being counted or answered twice.
					box.DialogResult = seen.Count == 1 ? answer : DialogResult.OK;
				}
		};
		timer.Start();
		// Invoke blocks until Main returns, and finally stops the timer even when Main throws.
		try { form.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
		finally { timer.Dispose(); }
		return captions;
	}

	string Under(params string[] parts) => Path.Combine(dir, Path.Combine(parts));

	[Fact]
	public void InstallYesCopiesTheProgramAndCallsRegedit()
	{
		Assert.Equal(new[] { "Install", "Finish" }, Run(typeof(Install.Form1), DialogResult.Yes));
		Assert.Equal(File.ReadAllBytes(Under(program + ".exe")), File.ReadAllBytes(Under("C:", program, program + ".exe")));
		Assert.True(File.Exists(Under("Desktop", program + ".exe")));
		Assert.True(File.Exists(Under("Desktop", program + "ClientsSpeed.exe")));
		Assert.StartsWith("/s ", File.ReadAllText(Under("regedit.log")));
	}

	[Fact]
	public void InstallNoShowsInfoAndCopiesNothing()
	{
		Assert.Equal(new[] { "Install", "Info" }, Run(typeof(Install.Form1), DialogResult.No));
		Assert.Empty(Directory.GetFiles(Under("C:", program)));
		Assert.Empty(Directory.GetFiles(Under("Desktop")));
	}

	[Fact]
	public void InstallWithoutTheProductShowsError()
	{
		File.Delete(Under(program + ".exe"));
		Assert.Equal(new[] { "Install", "ERROR" }, Run(typeof(Install.Form1), DialogResult.Yes));
	}

	[Fact]
	public void UninstallYesRemovesTheProgramFolderAndCallsRegedit()
	{
		Run(typeof(Install.Form1), DialogResult.Yes);
		File.Delete(Under("regedit.log"));
		// The uninstaller's second box has an empty caption.
		Assert.Equal(new[] { "Uninstall", "" }, Run(typeof(Uninstall.Form1), DialogResult.Yes));
		Assert.False(Directory.Exists(Under("C:", program)));
		Assert.StartsWith("/s ", File.ReadAllText(Under("regedit.log")));
	}

	// chattr +i keeps even root, as the tests run, from writing into the folder standing in for
	// drive C:, as a standard user can't write at the drive root.
	[Fact]
	public void UninstallWithoutWriteAccessToTheDriveRootStillCallsRegedit()
	{
		// WaitForExit makes sure the immutable flag is set before Main runs.
		Process.Start("chattr", "+i " + Under("C:")).WaitForExit();
		try
		{
			Assert.Equal(new[] { "Uninstall", "" }, Run(typeof(Uninstall.Form1), DialogResult.Yes));
			Assert.StartsWith("/s ", File.ReadAllText(Under("regedit.log")));
		}
		finally
		{
			Process.Start("chattr", "-i " + Under("C:")).WaitForExit();
		}
	}

	[Fact]
	public void UninstallNoKeepsTheProgramFolder()
	{
		// Answering No ends the run after the first box.
		Assert.Equal(new[] { "Uninstall" }, Run(typeof(Uninstall.Form1), DialogResult.No));
		Assert.True(Directory.Exists(Under("C:", program)));
	}
}
