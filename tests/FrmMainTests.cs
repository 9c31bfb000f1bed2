/*
 * These xUnit tests drive the main form from outside by reflection. They read its private fields
 * by name, call the protected mouse handlers directly, and catch message boxes with a timer that
 * looks through the open forms. Tests that need files write model folders (two JPEGs each) or a
 * language file next to the assembly. Their finally blocks delete those files or put the original
 * Models folder back, so later tests see the usual setup. Colours are compared with a tolerance
 * because the pictures are saved as JPEG.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace Mosatsu.Tests
{
	/// <summary>
	/// Drives FrmMain as Program creates it: Show() runs FrmMain_Load, and mouse events go through
	/// the PictureBox's own OnMouse* methods so the designer's wiring runs.
	/// </summary>
	public class FrmMainTests
	{
		/// <summary>
		/// The Models and Langs folders are looked up relative to the directory of the assembly
		/// that holds FrmMain.
		/// </summary>
		static readonly string AppPath = Path.GetDirectoryName(typeof(FrmMain).Assembly.Location);
		/// <summary>
		/// These are the expected colours of the default top picture and of what a tear uncovers;
		/// they are only compared with Near.
		/// </summary>
		static readonly Color DefaultColor = Color.FromArgb(0x30, 0x60, 0xa0);
		static readonly Color Default2Color = Color.FromArgb(0xa0, 0x30, 0x30);

		static T Get<T>(FrmMain form, string name)
		{
			// GetField returns null for an unknown name, so a misspelt field shows up here as a
			// NullReferenceException rather than a failed assertion.
			return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static void Mouse(PictureBox pic, string method, int x, int y)
		{
			// The OnMouse* methods are protected, so they are invoked by reflection; this raises
			// the events the designer wired. The click is the left button, one click, no wheel
			// delta.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(pic, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		/// <summary>
		/// Runs the action and returns the caption and text of the message box it shows, closing
		/// it from a timer so the modal loop ends; null when none is shown.
		/// </summary>
		static string[] MessageOf(Action action)
		{
			string[] shown = null;
			// This is the Windows Forms timer, so Tick runs on the UI thread. The modal message
			// box pumps that thread, so Tick still fires while action() is blocked inside the box.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms)
				{
					// The box is found by its type name; box.Text is the caption, and the body
					// text comes from a private field of that form.
					if (box.GetType().Name != "MessageBoxForm") continue;
					shown = new string[] { box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) };
					box.Close();
					break;
				}
			};
			timer.Start();
			action();
			// Disposing stops the timer, so it cannot close a box that a later test shows.
			timer.Dispose();
			return shown;
		}

		static FrmMain Start()
		{
			FrmMain form = new FrmMain();
			// Show runs the Load handler; a null result means loading showed no message.
			Assert.Null(MessageOf(form.Show));
			return form;
		}

		static bool Near(Color a, Color b)
		{
			// Each channel may differ by up to 11. For example, 0x30 (48) matches 58 but not 60.
			return Math.Abs(a.R - b.R) < 12 && Math.Abs(a.G - b.G) < 12 && Math.Abs(a.B - b.B) < 12;
		}

		static Color TopColor(FrmMain form)
		{
			return ((Bitmap)Get<PictureBox>(form, "picTop").Image).GetPixel(10, 10);
		}

		/// <summary>The top picture fills the screen on one side, keeps its aspect and is centred.</summary>
		static void AssertFitted(FrmMain form, int width, int height)
		{
			PictureBox pic = Get<PictureBox>(form, "picTop");
			Size screen = Screen.PrimaryScreen.Bounds.Size;
			// One side must equal the screen size and the other must fit inside the screen.
			Assert.True(pic.Width == screen.Width && pic.Height <= screen.Height || pic.Height == screen.Height && pic.Width <= screen.Width, pic.Size.ToString());
			// The aspect ratio must be within 2 percent. For 480×640 that is 0.75, so 0.735 to
			// 0.765 passes.
			Assert.InRange((double)pic.Width / pic.Height, 0.98 * width / height, 1.02 * width / height);
			// Integer division, as a centring calculation in whole pixels would give.
			Assert.Equal(new Point((form.Width - pic.Width) / 2, (form.Height - pic.Height) / 2), pic.Location);
		}

		static void WritePicture(string path, int width, int height, Color color)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
				bitmap.Save(path, ImageFormat.Jpeg);
			}
		}

		static void WriteModel(string name, int width, int height, Color color)
		{
			// CreateDirectory also builds nested paths such as "Nest/Wide" and returns a folder
			// that already exists.
			string dir = Directory.CreateDirectory(Path.Combine(AppPath, "Models/" + name)).FullName;
			WritePicture(Path.Combine(dir, "A.jpg"), width, height, color);
			WritePicture(Path.Combine(dir, "B.jpg"), width, height, Color.Black);
		}

		static MenuItem Item(Menu menu, string text)
		{
			// Only direct children are searched; nested menus are reached by chaining calls to
			// Item.
			foreach (MenuItem item in menu.MenuItems) if (item.Text == text) return item;
			throw new Exception("no menu item " + text);
		}

		[Fact]
		public void Start_ShowsDefaultFittedAndCentred()
		{
			using (FrmMain form = Start())
			{
				// The default picture is 480 wide and 640 tall.
				AssertFitted(form, 480, 640);
				Assert.True(Near(DefaultColor, TopColor(form)));
			}
		}

		[Fact]
		public void Tear_ShowsBottomUnderStrokeUntilItRunsOut()
		{
			using (FrmMain form = Start())
			{
				PictureBox top = Get<PictureBox>(form, "picTop");
				Bitmap bottom = (Bitmap)Get<PictureBox>(form, "picBottom").Image;
				// Before any stroke, the bottom picture is white at the point that will be torn.
				Assert.Equal(Color.White.ToArgb(), bottom.GetPixel(100, 100).ToArgb());

				Mouse(top, "OnMouseDown", 100, 100);
				// x runs from 104 to 180 in steps of 4, which is 20 moves along y = 100.
				for (int x = 104; x <= 180; x += 4) Mouse(top, "OnMouseMove", x, 100);
				Assert.True(Near(Default2Color, bottom.GetPixel(100, 100)));
				Assert.True(Near(Default2Color, bottom.GetPixel(140, 100)));

				// About 20 moves use the stroke up; later ones tear nothing.
				for (int y = 104; y <= 300; y += 4) Mouse(top, "OnMouseMove", 180, y);
				Mouse(top, "OnMouseUp", 180, 300);
				// (180, 250) lies on the vertical leg, well after those first 20 moves, so it must
				// still be white.
				Assert.Equal(Color.White.ToArgb(), bottom.GetPixel(180, 250).ToArgb());
			}
		}

		[Fact]
		public void Sound_MenuTurnsTearSoundOffAndOn()
		{
			using (FrmMain form = Start())
			{
				MenuItem sound = Get<MenuItem>(form, "mniSound");
				// The sound item starts checked; each click flips it.
				sound.PerformClick();
				Assert.False(sound.Checked);
				sound.PerformClick();
				Assert.True(sound.Checked);
			}
		}

		[Fact]
		public void Models_ListSortedLoadFittedAndKeepCheckMark()
		{
			WriteModel("Tall", 480, 1280, Color.Lime);
			WriteModel("Nest/Wide", 1280, 480, Color.Yellow);
			// An empty subfolder neither shows the empty-Models message nor disables the menu.
			Directory.CreateDirectory(Path.Combine(AppPath, "Models/Void"));
			try
			{
				using (FrmMain form = Start())
				{
					MenuItem models = Get<MenuItem>(form, "mniModel");
					Assert.True(models.Enabled);
					string[] texts = new string[models.MenuItems.Count];
					for (int i = 0; i < texts.Length; i++) texts[i] = models.MenuItems[i].Text;
					// Names are sorted, "Nest" stands for its own submenu, and "Void" is listed
					// even though it has no pictures. Sample is a folder already in Models.
					Assert.Equal(new string[] { "Nest", "Sample", "Tall", "Void" }, texts);

					MenuItem sample = Item(models, "Sample");
					sample.PerformClick();
					Assert.True(sample.Checked);
					using (Bitmap a = new Bitmap(Path.Combine(AppPath, "Models/Sample/A.jpg")))
						Assert.True(Near(a.GetPixel(0, 0), TopColor(form)));

					// A wide model, then a tall one: each fits the screen.
					MenuItem wide = Item(Item(models, "Nest"), "Wide");
					wide.PerformClick();
					AssertFitted(form, 1280, 480);
					Assert.True(Near(Color.Yellow, TopColor(form)));
					Assert.True(wide.Checked && !sample.Checked);
					MenuItem tall = Item(models, "Tall");
					tall.PerformClick();
					AssertFitted(form, 480, 1280);
					Assert.True(tall.Checked && !wide.Checked);

					// A folder without pictures keeps the model shown; the shown one stays checked.
					Item(models, "Void").PerformClick();
					Assert.True(Near(Color.Lime, TopColor(form)));
					Assert.True(tall.Checked);
					tall.PerformClick();
					Assert.True(tall.Checked);
				}
			}
			finally
			{
				// A recursive delete of Nest also removes Nest/Wide.
				foreach (string name in new string[] { "Tall", "Nest", "Void" }) Directory.Delete(Path.Combine(AppPath, "Models/" + name), true);
			}
		}

		[Fact]
		public void Models_MissingOrEmptyFolderShowsMessage()
		{
			string models = Path.Combine(AppPath, "Models");
			// Models is moved aside rather than deleted, and the finally block restores it.
			Directory.Move(models, models + ".saved");
			try
			{
				FrmMain form = new FrmMain();
				// Index 1 is the box text; index 0 is the caption.
				Assert.Equal("folder \"Models\" not found.", MessageOf(form.Show)[1]);
				form.Dispose();

				Directory.CreateDirectory(models);
				form = new FrmMain();
				Assert.Equal("folder \"Models\" is empty.", MessageOf(form.Show)[1]);
				Assert.False(Get<MenuItem>(form, "mniModel").Enabled);
				form.Dispose();
			}
			finally
			{
				// The empty Models folder made above must go before the saved one can be moved
				// back.
				if (Directory.Exists(models)) Directory.Delete(models, true);
				Directory.Move(models + ".saved", models);
			}
		}

		[Fact]
		public void Language_FileGivesMenuTextsAndModelsStillLoad()
		{
			string langs = Directory.CreateDirectory(Path.Combine(AppPath, "Langs")).FullName;
			// The file is named after the UI culture's LCID. Its 3rd, 4th and 9th lines become the
			// Models, Sound and Fill texts.
			File.WriteAllLines(Path.Combine(langs, CultureInfo.CurrentUICulture.LCID + ".txt"), new string[]
				{ "Ordner fehlt.", "Ordner leer.", "Modelle", "Ton", "Über", "Beenden", "Lage", "Einpassen", "Füllen" });
			try
			{
				using (FrmMain form = Start())
				{
					MenuItem models = Get<MenuItem>(form, "mniModel");
					Assert.Equal("Modelle", models.Text);
					Assert.Equal("Ton", Get<MenuItem>(form, "mniSound").Text);
					Assert.Equal("Füllen", Get<MenuItem>(form, "mniPosFill").Text);

					MenuItem sample = Item(models, "Sample");
					sample.PerformClick();
					// Translated menus must not stop models from loading by folder name.
					Assert.True(sample.Checked);
				}
			}
			finally
			{
				Directory.Delete(langs, true);
			}
		}

		[Fact]
		public void About_ShowsLcid()
		{
			using (FrmMain form = Start())
			{
				// PerformClick is passed as the action, so the About box is caught and closed.
				string[] shown = MessageOf(Get<MenuItem>(form, "mniAbout").PerformClick);
				Assert.Equal("About", shown[0]);
				Assert.Contains("LCID:" + CultureInfo.CurrentUICulture.LCID, shown[1]);
			}
		}

		[Fact]
		public void Exit_ClosesTheForm()
		{
			FrmMain form = Start();
			Get<MenuItem>(form, "mniExit").PerformClick();
			// Either outcome counts, a disposed form or a hidden one.
			Assert.True(form.IsDisposed || !form.Visible);
		}
	}
}
