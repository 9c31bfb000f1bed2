/*
 * Runs a full-screen scratch-off effect: a top picture lies over a bottom picture, and dragging on
 * the top one paints the bottom picture through in a shrinking tear while a looping sound plays.
 * FrmMain_Load sets up shared state, localized texts, the sound, a Models menu built from the
 * folder tree, and the default pictures. Choosing a model rebuilds its folder path from the menu
 * chain and loads A.jpg and B.jpg through LoadPicture. LoadPicture scales both pictures to the
 * screen and rebuilds the graphics and brushes that the mouse handlers draw with, so it must run
 * before any mouse input.
 */
using System;
using System.IO;
using System.Media;
using System.Drawing;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using Mosatsu.Properties;

namespace Mosatsu
{
	public partial class FrmMain : Form
	{
		public FrmMain()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

		/* Vars */
		System.Drawing.Point[] op;
		/// <summary>
		/// op and opb are six-point hulls joining the previous and current squares; p1/p1b hold the
		/// inner and outer squares around the previous mouse point, and p2/p2b hold the ones around
		/// the current point, with corners ordered top-left, top-right, bottom-right, bottom-left.
		/// </summary>
		System.Drawing.Point[] opb;
		/// <summary>
		/// Stroke width: set to 21 on mouse down and lowered by one on each drag move.
		/// </summary>
		int dw;
		Random rnd;
		System.Drawing.Point[] p1;
		System.Drawing.Point[] p1b;
		System.Drawing.Point[] p2;
		System.Drawing.Point[] p2b;
		/// <summary>
		/// topGraphics paints on picTop's screen surface, not into its Image, while bottomGraphics
		/// paints into the bottom bitmap; LoadPicture recreates both for each picture pair.
		/// </summary>
		Graphics topGraphics;
		Graphics bottomGraphics;
		TextureBrush bottomBrush;
		SoundPlayer Sound;
		/// <summary>
		/// [0] is the model item being shown or tried, and [1] is the one before it, so a folder
		/// without both pictures can fall back.
		/// </summary>
		MenuItem[] curModel = new MenuItem[2];
		Size screen_size;

		string AppPath;
		/// <summary>
		/// Indexes: 0 folder missing, 1 folder empty, 2 Models, 3 Sound, 4 About, 5 Exit, 6
		/// Position, 7 Fit, 8 Fill; index 2 also marks the menu root in FindRoot.
		/// </summary>
		string[] LangStr = new String[9];

		/* Form Event */
		void FrmMain_Load(object sender, EventArgs e)
		{
			rnd = new Random();
			op = new System.Drawing.Point[6];
			opb = new System.Drawing.Point[6];
			p1 = new System.Drawing.Point[4];
			p2 = new System.Drawing.Point[4];
			p1b = new System.Drawing.Point[4];
			p2b = new System.Drawing.Point[4];
			Sound = new SoundPlayer();

			// The form and both picture boxes take the primary screen's size, which Zoom later
			// fits each picture to.
			screen_size = Screen.PrimaryScreen.Bounds.Size;
			this.Size = picBottom.Size = picTop.Size = screen_size;
			AppPath=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Texts load before the menu is listed, because ListMenuItem's messages read LangStr.
			LoadLocalization(CultureInfo.CurrentUICulture.LCID);

			Sound.Stream = new MemoryStream(Resources.rip);
			ListMenuItem(this.mniModel, new DirectoryInfo(AppPath + "/Models/"));
			// The defaults load last; this creates the graphics and brushes that the mouse
			// handlers need.
			LoadPicture(Resources.Default, Resources.Default2);
		}

		/// <summary>
		/// Fills the fallback texts first, so the defaults stay in place when no language file
		/// exists. The file is looked up by numeric LCID, for example Langs/2052.txt, and must hold
		/// nine lines in the order of LangStr.
		/// </summary>
		void LoadLocalization(int LangId)
		{
			LangStr[0] = "folder \"Models\" not found.";
			LangStr[1] = "folder \"Models\" is empty.";
			LangStr[2] = "Models";
			LangStr[4] = "About";
			string Lang = AppPath + "/Langs/" + LangId + ".txt";
			if (!File.Exists(Lang)) return;

			StreamReader srLang = new StreamReader(Lang, System.Text.Encoding.UTF8);
			for (int i = 0; i < LangStr.Length; i++) LangStr[i] = srLang.ReadLine().ToString();
			srLang.Close();

			// Menu texts change only after a file was read; otherwise the designer texts stay.
			mniModel.Text = LangStr[2];
			mniSound.Text = LangStr[3];
			mniAbout.Text = LangStr[4];
			mniExit.Text = LangStr[5];
			mniPosition.Text = LangStr[6];
			mniPosFit.Text = LangStr[7];
			mniPosFill.Text = LangStr[8];
		}

		/// <summary>
		/// Adds one submenu item per folder, sorted by name, recursing into each; plain files get
		/// no visible item.
		/// </summary>
		void ListMenuItem(MenuItem menuItem, FileSystemInfo info)
		{
			if (!info.Exists) { MessageBox.Show(LangStr[0]); return; }
			DirectoryInfo dir = info as DirectoryInfo;

			FileSystemInfo[] fileSystemInfos = dir.GetFileSystemInfos();
			// Only an empty Models folder itself is reported; an empty subfolder just has no submenu.
			if (fileSystemInfos.Length == 0) { if (menuItem == mniModel) { MessageBox.Show(LangStr[1]); mniModel.Enabled = false; } return; }

			Array.Sort(fileSystemInfos, delegate(FileSystemInfo a, FileSystemInfo b) { return a.Name.CompareTo(b.Name); });//sort

			MenuItem[] ChildItem = new MenuItem[fileSystemInfos.Length];
			for (int i = 0; i < fileSystemInfos.Length; i++)
			{
				FileInfo file = fileSystemInfos[i] as FileInfo;
				ChildItem[i] = new MenuItem();
				ChildItem[i].Click += new EventHandler(ModelsMenuItem_Click);

				if (file == null)//folder
				{
					ChildItem[i].Text = fileSystemInfos[i].Name;
					menuItem.MenuItems.Add(ChildItem[i]);
					ListMenuItem(ChildItem[i], fileSystemInfos[i]);//深度优先
				}
			}

		}

		/// <summary>
		/// Walks up the menu chain, prepending each parent's text to path until it reaches the
		/// Models root. Example: clicking B under A calls FindRoot(A, "B"), then FindRoot(Models,
		/// "A/B"), which looks in Models/A/B/. If either picture is missing, curModel[0] reverts to
		/// the previous item and the check marks stay as they were.
		/// </summary>
		void FindRoot(MenuItem item, string path)
		{
			if (item.Text == LangStr[2])/*Models*/
			{
				string filePath = AppPath + "/Models/" + path + "/";
				if (File.Exists(filePath + "A.jpg") && File.Exists(filePath + "B.jpg"))
				{
					if (curModel[1] != null) curModel[1].Checked = false;
					curModel[0].Checked = true;
					// The file-backed bitmaps are disposed once Zoom has drawn them into new
					// bitmaps.
					using (Bitmap imageTop = new Bitmap(filePath + "A.jpg"), imageBottom = new Bitmap(filePath + "B.jpg"))
						LoadPicture(imageTop, imageBottom);
				}
				else curModel[0] = curModel[1];
			}
			else FindRoot((MenuItem)item.Parent, item.Text + "/" + path);
		}

		void ModelsMenuItem_Click(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// The current item is kept as previous before it is replaced, so FindRoot can uncheck
			// it or fall back to it.
			if (curModel[0] != null) curModel[1] = this.curModel[0];
			curModel[0] = item;
			FindRoot((MenuItem)item.Parent, item.Text);
		}

		void picTop_MouseDown(object sender, MouseEventArgs e)
		{
			// Each stroke starts at width 21 and shrinks by one per mouse move in DrawStroke, so a
			// tear lasts about 20 moves.
			this.dw = 21;
			// With dw at 21, the inner half side comes to 10 + (-2..1), giving 8 to 11. The outer one
			// comes to 10 + (2..4), giving 12 to 14, so the outer square is always larger.
			int inner = this.dw / 2 + (this.rnd.Next(0, 4) - 2);
			int outer = this.dw / 2 + this.rnd.Next(2, 5);
			// Inner square around the press point; p1b below is the outer one.
			this.p1[0].X = e.X - inner;
			this.p1[0].Y = e.Y - inner;
			this.p1[1].X = e.X + inner;
			this.p1[1].Y = e.Y - inner;
			this.p1[2].X = e.X + inner;
			this.p1[2].Y = e.Y + inner;
			this.p1[3].X = e.X - inner;
			this.p1[3].Y = e.Y + inner;
			this.p1b[0].X = e.X - outer;
			this.p1b[0].Y = e.Y - outer;
			this.p1b[1].X = e.X + outer;
			this.p1b[1].Y = e.Y - outer;
			this.p1b[2].X = e.X + outer;
			this.p1b[2].Y = e.Y + outer;
			this.p1b[3].X = e.X - outer;
			this.p1b[3].Y = e.Y + outer;

			this.DrawDot(e.X, e.Y);
			// Playback loops until mouse up or until DrawStroke's width runs out.
			if (mniSound.Checked) Sound.PlayLooping();
		}

		void picTop_MouseMove(object sender, MouseEventArgs e)
		{
			// Only a held button tears; a bare move after the release does not.
			if (e.Button != MouseButtons.None) this.DrawStroke(e.X, e.Y);
		}

		void picTop_MouseUp(object sender, MouseEventArgs e) { Sound.Stop(); }

		Image Zoom(Image curImage, PictureBox curPic, int Pos)
		{
			// Each picture is fitted to the screen, not to the box the previous one left.
			curPic.Size = screen_size;
			// Both factors are rounded to two decimals, and the smaller one wins so the picture
			// keeps its aspect. Example: a 480x640 screen and a 960x1000 image give 0.50 and 0.64,
			// so the size becomes 480 wide by 1000*0.50 = 500 high.
			decimal xFactor = Math.Round((decimal)curPic.Size.Width / curImage.Size.Width, 2);
			decimal yFactor = Math.Round((decimal)curPic.Size.Height / curImage.Size.Height, 2);
			Size newSize = new Size();
			if (xFactor > yFactor) newSize = new Size((int)(curImage.Size.Width * yFactor), curPic.Size.Height);
			else if (xFactor < yFactor) newSize = new Size(curPic.Size.Width, (int)(curImage.Size.Height * xFactor));
			else if (xFactor == yFactor) newSize = new Size(curPic.Size.Width, curPic.Size.Height);
			Bitmap newImage = new Bitmap(newSize.Width, newSize.Height);
			Graphics newGraph = Graphics.FromImage(newImage);

			curPic.Size = newSize;//将Image的大小设置为与缩小后的图片相同
			curPic.Location = new Point((this.Width - curPic.Width) / 2, (this.Height - curPic.Height) / 2);//使之居中
			newGraph.DrawImage(curImage, new Rectangle(0, 0, curPic.Width, curPic.Height),
				new Rectangle(0, 0, curImage.Width, curImage.Height), GraphicsUnit.Pixel);//按照所给区域填充缩放，可能会切除图片部分
			newGraph.Dispose();
			return newImage;
		}

		/// <summary>
		/// With no model chosen, the defaults reload; otherwise FindRoot reloads the item's files
		/// under the new Fit/Fill setting.
		/// </summary>
		void LoadPicture(MenuItem item)
		{
			if (item == null)
			{
				LoadPicture(Resources.Default, Resources.Default2);
				return;
			}
			FindRoot((MenuItem)item.Parent, item.Text);
		}

		void LoadPicture(Image imageTop, Image imageBottom)
		{
			// Fit maps to 0 and Fill to 1.
			int Pos = mniPosFit.Checked ? 0 : 1;
			LoadPicture(imageTop, imageBottom, Pos);
		}

		void LoadPicture(Image imageTop, Image imageBottom, int Pos)
		{
			// The old pictures stay displayed until the new ones are assigned.
			Image oldTop = picTop.Image, oldBottom = picBottom.Image;
			picTop.Image = Zoom(imageTop, picTop, Pos);
			picBottom.Image = Zoom(imageBottom, picBottom, Pos);

			// The graphics and brush are tied to the replaced images, so they are rebuilt; an old
			// bottomGraphics would draw into a bitmap that is disposed below.
			if (this.topGraphics != null) this.topGraphics.Dispose();
			topGraphics = this.picTop.CreateGraphics();
			if (this.bottomBrush != null) this.bottomBrush.Dispose();
			bottomBrush = new TextureBrush(this.picBottom.Image);
			if (this.bottomGraphics != null) this.bottomGraphics.Dispose();
			bottomGraphics = Graphics.FromImage(this.picBottom.Image);
			// bottomGraphics draws into the bottom bitmap itself, so this overlay and every later
			// tear are baked into it.
			bottomGraphics.DrawImage(Resources.zzz, 0,0);
			// The replaced pictures are released once nothing draws with them.
			if (oldTop != null) oldTop.Dispose();
			if (oldBottom != null) oldBottom.Dispose();
		}

		void DrawStroke(int x, int y)
		{
			this.dw--;
			// Starting at 21, moves draw at widths 20 down to 2; once dw reaches 1, the sound
			// stops and nothing more draws until the next press.
			if (this.dw <= 1) { Sound.Stop(); return; }  //rip

			int inner = this.dw / 2 + (this.rnd.Next(0, 4) - 2);
			// Here the outer square is 2 to 4 larger than the inner one, e.g. dw 20 gives an inner
			// half side of 8 to 11.
			int outer = inner + this.rnd.Next(2, 5);
			this.p2[0].X = x - inner;
			this.p2[0].Y = y - inner;
			this.p2[1].X = x + inner;
			this.p2[1].Y = y - inner;
			this.p2[2].X = x + inner;
			this.p2[2].Y = y + inner;
			this.p2[3].X = x - inner;
			this.p2[3].Y = y + inner;
			this.p2b[0].X = x - outer;
			this.p2b[0].Y = y - outer;
			this.p2b[1].X = x + outer;
			this.p2b[1].Y = y - outer;
			this.p2b[2].X = x + outer;
			this.p2b[2].Y = y + outer;
			this.p2b[3].X = x - outer;
			this.p2b[3].Y = y + outer;
			// The branch is chosen by where the previous top-left corner lies against the current
			// one, so the hull wraps both squares and the gap between them. Example: previous
			// centred at (100,100) and current at (110,120), both with half side 10, gives the
			// first branch and the hull (90,90),(110,90),(120,110),(120,130),(100,130),(90,110).
			if (this.p1[0].X < this.p2[0].X)
			{
				if (this.p1[0].Y < this.p2[0].Y)
				{
					this.op[0] = this.p1[0]; this.op[1] = this.p1[1]; this.op[2] = this.p2[1];
					this.op[3] = this.p2[2]; this.op[4] = this.p2[3]; this.op[5] = this.p1[3];
					this.opb[0] = this.p1b[0]; this.opb[1] = this.p1b[1]; this.opb[2] = this.p2b[1];
					this.opb[3] = this.p2b[2]; this.opb[4] = this.p2b[3]; this.opb[5] = this.p1b[3];
				}
				else
				{
					this.op[0] = this.p1[0]; this.op[1] = this.p2[0]; this.op[2] = this.p2[1];
					this.op[3] = this.p2[2]; this.op[4] = this.p1[2]; this.op[5] = this.p1[3];
					this.opb[0] = this.p1b[0]; this.opb[1] = this.p2b[0]; this.opb[2] = this.p2b[1];
					this.opb[3] = this.p2b[2]; this.opb[4] = this.p1b[2]; this.opb[5] = this.p1b[3];
				}
			}
			else if (this.p1[0].Y < this.p2[0].Y)
			{
				this.op[0] = this.p1[0]; this.op[1] = this.p1[1]; this.op[2] = this.p1[2];
				this.op[3] = this.p2[2]; this.op[4] = this.p2[3]; this.op[5] = this.p2[0];
				this.opb[0] = this.p1b[0]; this.opb[1] = this.p1b[1]; this.opb[2] = this.p1b[2];
				this.opb[3] = this.p2b[2]; this.opb[4] = this.p2b[3]; this.opb[5] = this.p2b[0];
			}
			else
			{
				this.op[0] = this.p1[1]; this.op[1] = this.p1[2]; this.op[2] = this.p1[3];
				this.op[3] = this.p2[3]; this.op[4] = this.p2[0]; this.op[5] = this.p2[1];
				this.opb[0] = this.p1b[1]; this.opb[1] = this.p1b[2]; this.opb[2] = this.p1b[3];
				this.opb[3] = this.p2b[3]; this.opb[4] = this.p2b[0]; this.opb[5] = this.p2b[1];
			}

			// The inner hull is filled into the bottom bitmap, then the larger outer hull is
			// filled on screen.
			this.bottomGraphics.FillPolygon(bottomBrush, this.op);
			// A fresh brush is taken from the bottom image, which bottomGraphics has just changed.
			TextureBrush screenBrush = new TextureBrush(this.picBottom.Image);
			this.topGraphics.FillPolygon(screenBrush, this.opb);
			screenBrush.Dispose();

			// The current squares become the previous ones for the next move.
			this.p1[0].X = x - inner; this.p1[0].Y = y - inner; this.p1[1].X = x + inner;
			this.p1[1].Y = y - inner; this.p1[2].X = x + inner; this.p1[2].Y = y + inner;
			this.p1[3].X = x - inner; this.p1[3].Y = y + inner;
			this.p1b[0].X = x - outer; this.p1b[0].Y = y - outer; this.p1b[1].X = x + outer;
			this.p1b[1].Y = y - outer; this.p1b[2].X = x + outer; this.p1b[2].Y = y + outer;
			this.p1b[3].X = x - outer; this.p1b[3].Y = y + outer;
		}

		void DrawDot(int x, int y)
		{
			// Centres a dw-wide circle on the point; the screen circle extends 3 pixels further on
			// each side, e.g. 27 wide at dw 21.
			x -= this.dw / 2;
			y -= this.dw / 2;
			this.bottomGraphics.FillEllipse(this.bottomBrush, new Rectangle(x, y, this.dw, this.dw));
			TextureBrush screenBrush = new TextureBrush(this.picBottom.Image);
			this.topGraphics.FillEllipse(screenBrush, new Rectangle(x - 3, y - 3, dw + 6, dw + 6));
			screenBrush.Dispose();
		}

		/* Menu */
		void mniExit_Click(object sender, EventArgs e) { Application.Exit(); }

		void mniSound_Click(object sender, EventArgs e)
		{
			if (mniSound.Checked) mniSound.Checked = false;
			else mniSound.Checked = true;
		}

		void mniAbout_Click(object sender, EventArgs e)
		{
			// The LCID shown names the Langs file to add for this UI language.
			MessageBox.Show("Created By author@mail.example \n\n  LCID:" + CultureInfo.CurrentUICulture.LCID + "\n\tthanks for all!", LangStr[4]);
		}

		void mniPosFill_Click(object sender, EventArgs e)
		{
			// A click on the mode already chosen does nothing. The checks change before the reload
			// because LoadPicture reads mniPosFit.Checked.
			if (mniPosFill.Checked) return;
			mniPosFit.Checked = false;
			mniPosFill.Checked = true;
			LoadPicture(curModel[0]);
		}

		void mniPosFit_Click(object sender, EventArgs e)
		{
			if (mniPosFit.Checked) return;
			mniPosFill.Checked = false;
			mniPosFit.Checked = true;
			LoadPicture(curModel[0]);
		}
	}//FrmMain
}//Mosatsu namespace
