using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Install
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "Form1";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Any failure during install is reported in a message box instead of ending the
			// process unhandled.
			try
			{
				install("RealTotalCopy");
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message,"ERROR");
			}
		}
		static void install(string program)
		{
			if (MessageBox.Show("Do you want to install \"" + program + "\" to right click ?", "Install", MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
			{
				// Creating the program directory if it does not exist.
				Directory.CreateDirectory("C:\\"+program+"\\");

				// Sources are resolved against the current directory, so the installer must be
				// started from the folder holding the executables.
				// Overwrite is true, so reinstalling replaces existing copies instead of throwing.
				File.Copy(Directory.GetCurrentDirectory()+"\\"+program+".exe","C:\\"+program+"\\"+program+".exe",true);
				//Copy exe file to desktop and Send To
				File.Copy(Directory.GetCurrentDirectory()+"\\"+program+".exe",System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)+"\\"+program+".exe",true);
				File.Copy(Directory.GetCurrentDirectory()+"\\"+program+".exe",System.Environment.GetFolderPath(System.Environment.SpecialFolder.SendTo)+"\\"+program+".exe",true);

			
				// The .reg file is written into the program folder, so the directory must exist
				// first; it is deleted again after the import.
				StreamWriter sw = new StreamWriter("C:\\"+program+"\\"+program+".reg", false);
				sw.WriteLine("REGEDIT4");
				sw.WriteLine();
				sw.WriteLine(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Classes\*\shell]");
				sw.WriteLine();
				// The same verb key "edit.<program>" is used under * and Folder, so the menu entry
				// appears for both files and folders.
				sw.WriteLine("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\*\\shell\\edit." + program + "]");
				sw.WriteLine("@=\"" + program + "\"");
				sw.WriteLine();
				sw.WriteLine("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\*\\shell\\edit." + program + "\\command]");
				// Each backslash is doubled for the .reg format, and %L is wrapped in escaped
				// quotes so paths with spaces reach the program as one argument.
				sw.WriteLine("@=\"C:\\\\" + program + "\\\\"+program+".exe \\\"%L\\\"\"");
				sw.WriteLine();
				sw.WriteLine("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\Folder\\shell\\edit." + program + "]");
				sw.WriteLine("@=\"" + program + "\"");
				sw.WriteLine();
				sw.WriteLine("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\Folder\\shell\\edit." + program + "\\command]");
				sw.WriteLine("@=\"C:\\\\" + program + "\\\\"+program+".exe \\\"%L\\\"\"");
				sw.WriteLine();
				// App Paths lets the program be started by name from Run without being on PATH.
				sw.WriteLine("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + program + ".exe]");				
				sw.WriteLine("@=\"C:\\\\" + program + "\\\\"+program+".exe\"");
				sw.Close();

				//Make changes in the registry
				// The /s switch imports silently; writing under HKEY_LOCAL_MACHINE only takes
				// effect when regedit runs with administrator rights.
				try
				{
					Process procRC = Process.Start("regedit.exe", "/s C:\\" + program + "\\"+program+".reg");
					// Waiting ensures the import has finished before the .reg file is deleted
					// below.
					procRC.WaitForExit();
				}
				catch (Exception er)
				{
					MessageBox.Show(er.Message,"Regedit Error");
				}
				//Delete reg file
				File.Delete("C:\\" + program + "\\"+program+".reg");
				File.Copy(Directory.GetCurrentDirectory()+"\\RealTotalCopyClientsSpeed.exe",System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)+"\\RealTotalCopyClientsSpeed.exe",true);

				//Info
				MessageBox.Show("Run by right-clicking on a file or a folder and select \"" + program + "\" to copy.\n\nFor multiselection use right-clicking \\ \"Send To\" \\ \""+program+".exe\" or\ndrag-and-drop onto Desktop \\ \""+program+".exe\".\n\n\n\nProgram by Jordan Vale\ntel. 555 0100", "Finish");
			}
			else
			{
				//Info
				MessageBox.Show("My program allows you to copy with speed limit, to stop or resume the copying process.\n\nProgram by Jordan Vale\ntel. 555 0100", "Info");
			}
		}
	}
}
