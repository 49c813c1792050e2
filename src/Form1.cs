/*
 * Windows form that boots an ADwin system, loads one process and lets the user start and stop it
 * as process 1, while a timer shows two of its parameters. Form1_Load must pass both boot and load
 * before Start is enabled. After that, Start and Stop switch each other and the timer on and off.
 * Every call to the axADwin1 control is followed by ADwin_Error_Check, which reports and clears
 * the control's last error and halts polling.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bas_dmo1
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Indices into the array filled in Timer1_Tick; the value at INDEX_PAR_10 must equal 1
		/// before the other two are shown.
		/// </summary>
		const int INDEX_PAR_MIN = 1;
		const int INDEX_PAR_MAX = 2;
		const int INDEX_PAR_10 = 10;
		const string btlfile = "c:\\ADwin\\adwin9.btl";
		const string process = "C:\\ADwin\\ADbasic\\samples_ADwin\\BAS_DMO1.t91";
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label Lmin;
		private System.Windows.Forms.Label Lmax;
		private System.Windows.Forms.TextBox TBmin;
		private System.Windows.Forms.TextBox TBmax;
		private System.Windows.Forms.Button BStart;
		private System.Windows.Forms.Button BStop;
		private System.Windows.Forms.Button BQuit;
		private System.Windows.Forms.Label Linfo;
		public ADWINCONTROLLib.ADwinClass axADwin1;
		private System.Windows.Forms.Timer Timer1;
		private System.ComponentModel.IContainer components;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.panel1 = new System.Windows.Forms.Panel();
			this.TBmax = new System.Windows.Forms.TextBox();
			this.TBmin = new System.Windows.Forms.TextBox();
			this.Lmax = new System.Windows.Forms.Label();
			this.Lmin = new System.Windows.Forms.Label();
			this.BStart = new System.Windows.Forms.Button();
			this.BStop = new System.Windows.Forms.Button();
			this.BQuit = new System.Windows.Forms.Button();
			this.Linfo = new System.Windows.Forms.Label();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// panel1
			//
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.TBmax);
			this.panel1.Controls.Add(this.TBmin);
			this.panel1.Controls.Add(this.Lmax);
			this.panel1.Controls.Add(this.Lmin);
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(233, 81);
			this.panel1.TabIndex = 1;
			//
			// TBmax
			//
			this.TBmax.BackColor = System.Drawing.Color.Yellow;
			this.TBmax.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TBmax.ForeColor = System.Drawing.Color.Red;
			this.TBmax.Location = new System.Drawing.Point(135, 32);
			this.TBmax.Name = "TBmax";
			this.TBmax.ReadOnly = true;
			this.TBmax.Size = new System.Drawing.Size(81, 29);
			this.TBmax.TabIndex = 3;
			this.TBmax.Text = "";
			this.TBmax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// TBmin
			//
			this.TBmin.BackColor = System.Drawing.Color.Yellow;
			this.TBmin.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TBmin.ForeColor = System.Drawing.Color.Red;
			this.TBmin.Location = new System.Drawing.Point(11, 32);
			this.TBmin.Name = "TBmin";
			this.TBmin.ReadOnly = true;
			this.TBmin.Size = new System.Drawing.Size(81, 29);
			this.TBmin.TabIndex = 2;
			this.TBmin.Text = "";
			this.TBmin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// Lmax
			//
			this.Lmax.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Lmax.Location = new System.Drawing.Point(143, 8);
			this.Lmax.Name = "Lmax";
			this.Lmax.Size = new System.Drawing.Size(64, 19);
			this.Lmax.TabIndex = 1;
			this.Lmax.Text = "Maxvalue";
			this.Lmax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// Lmin
			//
			this.Lmin.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Lmin.Location = new System.Drawing.Point(21, 8);
			this.Lmin.Name = "Lmin";
			this.Lmin.Size = new System.Drawing.Size(60, 19);
			this.Lmin.TabIndex = 0;
			this.Lmin.Text = "Minvalue";
			this.Lmin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// BStart
			//
			this.BStart.Enabled = false;
			this.BStart.Image = ((System.Drawing.Image)(resources.GetObject("BStart.Image")));
			this.BStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BStart.Location = new System.Drawing.Point(8, 96);
			this.BStart.Name = "BStart";
			this.BStart.Size = new System.Drawing.Size(75, 25);
			this.BStart.TabIndex = 2;
			this.BStart.Text = "Start";
			this.BStart.Click += new System.EventHandler(this.BStart_Click);
			//
			// BStop
			//
			this.BStop.Enabled = false;
			this.BStop.Image = ((System.Drawing.Image)(resources.GetObject("BStop.Image")));
			this.BStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BStop.Location = new System.Drawing.Point(88, 96);
			this.BStop.Name = "BStop";
			this.BStop.Size = new System.Drawing.Size(75, 25);
			this.BStop.TabIndex = 3;
			this.BStop.Text = "Stop";
			this.BStop.Click += new System.EventHandler(this.BStop_Click);
			//
			// BQuit
			//
			this.BQuit.Image = ((System.Drawing.Image)(resources.GetObject("BQuit.Image")));
			this.BQuit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BQuit.Location = new System.Drawing.Point(168, 96);
			this.BQuit.Name = "BQuit";
			this.BQuit.Size = new System.Drawing.Size(75, 25);
			this.BQuit.TabIndex = 4;
			this.BQuit.Text = "Quit";
			this.BQuit.Click += new System.EventHandler(this.BQuit_Click);
			//
			// Linfo
			//
			this.Linfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Linfo.Location = new System.Drawing.Point(8, 128);
			this.Linfo.Name = "Linfo";
			this.Linfo.Size = new System.Drawing.Size(233, 18);
			this.Linfo.TabIndex = 5;
			this.Linfo.Text = "Created with C#.Net; .Net Framework 1.1";
			//
			// Timer1
			//
			this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
			//
			// Form1
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(251, 146);
			this.Controls.Add(this.Linfo);
			this.Controls.Add(this.BQuit);
			this.Controls.Add(this.BStop);
			this.Controls.Add(this.BStart);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Form1";
			this.Text = "ADwin - Bas_dmo1 - V1.0";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void BStart_Click(object sender, System.EventArgs e)
		{
			BStop.Enabled = true;
			BStart.Enabled = false;
			axADwin1.Start_Process(1);
			if (ADwin_Error_Check() == false)
			{
				Timer1.Enabled = true;
				Linfo.ForeColor = System.Drawing.Color.Black;
				Linfo.Text = "Process started succesfully";									
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			axADwin1 = new ADWINCONTROLLib.ADwinClass();
			axADwin1.DeviceNo = 336;
			// Errors are picked up instead by ADwin_Error_Check, which reads Last_Error after each
			// call.
			axADwin1.Show_Errors = 0;
			axADwin1.Boot(btlfile);
			if (ADwin_Error_Check() == true)
			{
				Linfo.ForeColor = System.Drawing.Color.Red;
				Linfo.Text = " Boot ADwin System failed!";
			}
			else
			{
				// Runs only after a successful boot, and Start is enabled only when both steps
				// pass, so any failure here leaves Start disabled.
				axADwin1.Load_Process(process);
				if (ADwin_Error_Check() == false)
				{
					Linfo.ForeColor = System.Drawing.Color.Black;
					Linfo.Text = "Boot and load process successfully";
					BStart.Enabled = true;
				}
			}
		}

		private void BStop_Click(object sender, System.EventArgs e)
		{
			BStop.Enabled = false;
			BStart.Enabled = true;
			axADwin1.Stop_Process(1);
			if (ADwin_Error_Check() == false)
			{
				Linfo.ForeColor = System.Drawing.Color.Black;
				Linfo.Text = "Process stopped succesfully";
			}
			// Polling stops whether or not Stop_Process reported an error.
			Timer1.Enabled = false;
		}

		private void BQuit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void Timer1_Tick(object sender, System.EventArgs e)
		{
			int[] data = new int[81]; 
			// The control receives data[1] by reference, so values are read by parameter number
			// from 1 and index 0 goes unused; the text boxes change only when no error occurred
			// and index 10 holds 1.
			axADwin1.Get_Par_All(out data[1]);
			if (ADwin_Error_Check() == false && data[INDEX_PAR_10] == 1)
			{
				TBmin.Text = data[INDEX_PAR_MIN].ToString();
				TBmax.Text = data[INDEX_PAR_MAX].ToString();

			}
		}

		/// <summary>
		/// Returns true when the control holds a nonzero last error; it then stops the timer, shows
		/// the number with its text, and resets Last_Error to 0 so the next check does not report
		/// it again.
		/// </summary>
		private bool ADwin_Error_Check()
		{
			int ADwin_Error = axADwin1.Last_Error;
			if (ADwin_Error != 0)
			{
				Timer1.Enabled = false;
				MessageBox.Show("ADwin-Error No.: " + ADwin_Error.ToString()
					+ " - " + axADwin1.Get_Last_Error_Text(ADwin_Error),
					 "ADwin-Error", 
						 MessageBoxButtons.OK, MessageBoxIcon.Error);
				axADwin1.Last_Error = 0;
				Linfo.ForeColor = System.Drawing.Color.Red;
				Linfo.Text = "Error!";
				return true;
			}
			return false;
		}
	}
}
