namespace Mosatsu
{
	partial class FrmMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.picBottom = new System.Windows.Forms.PictureBox();
			this.picTop = new System.Windows.Forms.PictureBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mniModel = new System.Windows.Forms.MenuItem();
			this.mniPosition = new System.Windows.Forms.MenuItem();
			this.mniPosFit = new System.Windows.Forms.MenuItem();
			this.mniPosFill = new System.Windows.Forms.MenuItem();
			this.mniSound = new System.Windows.Forms.MenuItem();
			this.mniAbout = new System.Windows.Forms.MenuItem();
			this.mniExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// picBottom
			// 
			this.picBottom.Location = new System.Drawing.Point(0, 0);
			this.picBottom.Name = "picBottom";
			this.picBottom.Size = new System.Drawing.Size(304, 508);
			this.picBottom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// picTop
			// 
			this.picTop.ContextMenu = this.contextMenu1;
			this.picTop.Location = new System.Drawing.Point(0, 0);
			this.picTop.Name = "picTop";
			this.picTop.Size = new System.Drawing.Size(370, 525);
			this.picTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picTop_MouseMove);
			this.picTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTop_MouseDown);
			this.picTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picTop_MouseUp);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.mniModel);
			this.contextMenu1.MenuItems.Add(this.mniPosition);
			this.contextMenu1.MenuItems.Add(this.mniSound);
			this.contextMenu1.MenuItems.Add(this.mniAbout);
			this.contextMenu1.MenuItems.Add(this.mniExit);
			// 
			// mniModel
			// 
			this.mniModel.Text = "Models";
			// 
			// mniPosition
			// 
			this.mniPosition.MenuItems.Add(this.mniPosFit);
			this.mniPosition.MenuItems.Add(this.mniPosFill);
			this.mniPosition.Text = "Position";
			this.mniPosition.Enabled = false;
			// 
			// mniPosFit
			// 
			this.mniPosFit.Text = "Fit";
			this.mniPosFit.Checked = true;
			this.mniPosFit.Click += new System.EventHandler(this.mniPosFit_Click);
			// 
			// mniPosFill
			// 
			this.mniPosFill.Text = "Fill";
			this.mniPosFill.Click += new System.EventHandler(this.mniPosFill_Click);
			// 
			// mniSound
			// 
			this.mniSound.Checked = true;
			this.mniSound.Text = "Sound";
			this.mniSound.Click += new System.EventHandler(this.mniSound_Click);
			// 
			// mniAbout
			// 
			this.mniAbout.Text = "About";
			this.mniAbout.Click += new System.EventHandler(this.mniAbout_Click);
			// 
			// mniExit
			// 
			this.mniExit.Text = "Exit";
			this.mniExit.Click += new System.EventHandler(this.mniExit_Click);
			// 
			// FrmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(480, 640);
			this.ControlBox = false;
			this.Controls.Add(this.picTop);
			this.Controls.Add(this.picBottom);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmMain";
			this.Text = "Mosatsu for .net";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.PictureBox picBottom;
		private System.Windows.Forms.PictureBox picTop;

		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mniExit;
		private System.Windows.Forms.MenuItem mniModel;
		private System.Windows.Forms.MenuItem mniSound;
		private System.Windows.Forms.MenuItem mniAbout;
		private System.Windows.Forms.MenuItem mniPosition;
		private System.Windows.Forms.MenuItem mniPosFill;
		private System.Windows.Forms.MenuItem mniPosFit;
		#endregion
	}
}
