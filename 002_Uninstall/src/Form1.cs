using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Uninstall
{
	/// <summary>
	/// Zusammenfassung für Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
		}


		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf mit dem Code-Editor nicht geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "Form1";
		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			uninstall("RealTotalCopy");
		}



		private static void uninstall(string program)
		{
			DialogResult doit;

			doit=MessageBox.Show("Do you want to uninstall \""+program+"\" ?","Uninstall",MessageBoxButtons.YesNo);

			if(doit.Equals(DialogResult.Yes))
			{
				//Files

				try
				{
					// Each removal swallows its own exceptions, so a missing or locked item does
					// not stop the later steps.
					Directory.Delete("C:\\"+program+"\\",true);

				}
				catch(Exception) {}
			
				try
				{
					File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"\\"+program+".exe");
				}
				catch(Exception) {}

				try
				{
					File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.SendTo)+"\\"+program+".exe");
				}
				catch(Exception) {}

				try
				{
					File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"\\RealTotalCopyClientsSpeed.exe");
				}
				catch(Exception) {}


				//Registry
				// The script goes to the temp folder: unlike the drive root, a standard user can write there.
				StreamWriter reg=new StreamWriter(Path.GetTempPath()+program+".reg",false);
				// Regedit requires this header on the first line to accept the file as a registry
				// script.
				reg.WriteLine("REGEDIT4");
				reg.WriteLine();
				// A leading minus inside the brackets tells regedit to delete that key and all its
				// subkeys rather than create it.
				reg.WriteLine("[-HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\*\\shell\\edit."+program+"]");
				reg.WriteLine();
				reg.WriteLine("[-HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\Folder\\shell\\edit."+program+"]");
				reg.WriteLine();
				reg.WriteLine("[-HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\"+program+".exe]");

				// Closing flushes the file so regedit reads the complete script.
				reg.Close();

				try
				{
					Process start=Process.Start("regedit.exe","/s \""+Path.GetTempPath()+program+".reg\"");
					start.WaitForExit();
				}
				catch(Exception mess)
				{
					MessageBox.Show(mess.Message,"Regedit Error");
				}

				// This deletion comes after the wait for regedit to exit, because regedit reads
				// this file until then.
				File.Delete(Path.GetTempPath()+program+".reg");

				MessageBox.Show("Uninstall complete!");


			}
		}
	}
}
