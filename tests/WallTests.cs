/*
 * Exercises MainClass through its public controls and handlers, with a fresh temporary folder of
 * generated images for each test. Drops are made by calling ListDrop directly, and wallpaper
 * changes are driven by calling the changer's Clock directly instead of waiting on the timer. Each
 * test then checks the wallpaper by comparing the bytes of the desktop file with the source image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Wall;
using Xunit;

// The main window as a user drives it; the desktop stand-in copies each wallpaper to WALL_DESKTOP.
public class WallTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps the image folders of separate tests apart.
    /// </summary>
    string dir = Path.Combine(Path.GetTempPath(), "wall" + Guid.NewGuid().ToString("N"));
    string desktop;
    MainClass main;

    public WallTests()
    {
        Directory.CreateDirectory(dir);
        desktop = Path.Combine(dir, "desktop");
        Environment.SetEnvironmentVariable("WALL_DESKTOP", desktop);
        // A Wall.dat left by another test would be loaded by the constructor, so each test starts
        // from an empty list.
        File.Delete(Path.Combine(Application.StartupPath, "Wall.dat"));
        // Under dotnet test the startup folder is the test host's, so the art is copied there.
        Directory.CreateDirectory(Application.StartupPath + "/base/base");
        File.Copy(AppDomain.CurrentDomain.BaseDirectory + "/base/base/Time.png", Application.StartupPath + "/base/base/Time.png", true);
        main = new MainClass();
        // Showing the form creates the list's handle and layout, which item Bounds and
        // PointToScreen need.
        main.Show();
    }

    public void Dispose()
    {
        main.Dispose();
        // Wall.dat is deleted again so this test's saved state does not reach the next one.
        File.Delete(Path.Combine(Application.StartupPath, "Wall.dat"));
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Writes a solid-colour bitmap of the given size and returns its path, so each file's content
    /// can be told apart by colour.
    /// </summary>
    string Picture(string name, Color color, int width = 40, int height = 30)
    {
        string path = Path.Combine(dir, name);
        using (Bitmap bmp = new Bitmap(width, height))
        {
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
            bmp.Save(path);
        }
        return path;
    }

    void Drop(IDataObject data, Point screen)
    {
        // ListDrop takes screen coordinates, as a real drag would supply; Point.Empty is enough
        // for file drops, which ignore the position.
        main.ListDrop(main.listView, new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move));
    }

    string[] DropThree()
    {
        string[] files = { Picture("a.jpg", Color.Red), Picture("b.png", Color.Green), Picture("c.bmp", Color.Blue) };
        // Dropping the folder is expected to yield the files in the same order as this array, jpg
        // then png then bmp, matching the pattern loop in ListDrop.
        Drop(new DataObject(DataFormats.FileDrop, new[] { dir }), Point.Empty);
        return files;
    }

    [Fact]
    public void HourPageShowsWallTimeAndChecksOneHour()
    {
        Assert.Contains(main.wallTime.wallTime, main.tab.TabPages[1].Controls.Cast<Control>());
        Assert.True(main.wallTime.timeButton[0].Checked);
        main.wallTime.timeButton[5].Checked = true;
        // Picking button 5 is expected to leave it as the only checked button, identified by its
        // name.
        Assert.Equal(new[] { "5" }, main.wallTime.timeButton.Where(b => b.Checked).Select(b => b.Name));
    }

    [Fact]
    public void DropAddsFolderImagesAndImageFilesOnly()
    {
        Picture("notes.txt", Color.Black);
        string other = Path.Combine(dir, "more");
        Directory.CreateDirectory(other);
        File.Move(Picture("d.png", Color.Yellow), Path.Combine(other, "d.png"));
        string[] files = DropThree();
        // d.png appears once in the expected list, from this drop of the file itself, so the
        // earlier folder drop is expected not to take it from the subfolder; notes.txt is expected
        // to be skipped.
        Drop(new DataObject(DataFormats.FileDrop, new[] { Path.Combine(other, "d.png"), Path.Combine(dir, "notes.txt") }), Point.Empty);
        Assert.Equal(files.Concat(new[] { Path.Combine(other, "d.png") }), main.wall.IntFileName);
        Assert.Equal(new[] { "a.jpg", "b.png", "c.bmp", "d.png" }, main.listView.Items.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Equal(new[] { 0, 1, 2, 3 }, main.listView.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
        Assert.Equal(4, main.wall.imageList1.Images.Count);
    }

    [Fact]
    public void DraggingAThumbnailOntoAnotherMovesIt()
    {
        string[] files = DropThree();
        // Lets the list lay out its items so that Bounds holds their real positions.
        Application.DoEvents();
        Rectangle last = main.listView.Items[2].Bounds;
        // Dragging item 0 onto the middle of item 2 is expected to give b, a, c.
        Drop(new DataObject(main.listView.Items[0]), main.listView.PointToScreen(new Point(last.X + last.Width / 2, last.Y + last.Height / 2)));
        Assert.Equal(new[] { files[1], files[0], files[2] }, main.wall.IntFileName);
        Assert.Equal(new[] { "b.png", "a.jpg", "c.bmp" }, main.listView.Items.Cast<ListViewItem>().Select(i => i.Text));
        // Dropped on empty space, nothing moves.
        Drop(new DataObject(main.listView.Items[0]), main.listView.PointToScreen(new Point(main.listView.Width - 10, main.listView.Height - 10)));
        Assert.Equal(new[] { files[1], files[0], files[2] }, main.wall.IntFileName);
    }

    [Fact]
    public void StartInOrderGoesThroughTheListAndWrapsUntilStopped()
    {
        string[] files = DropThree();
        main.orderButton.Checked = true;
        main.minutes.Text = "1";
        main.seconds.Text = "5";
        main.startButton.PerformClick();
        Assert.True(main.wall.timer.Enabled);
        Assert.Equal(65000, main.wall.timer.Interval);
        // Four ticks in order run a, b, c and then a again, showing the wrap after the last file.
        foreach (string file in files.Concat(files.Take(1)))
        {
            main.wall.Clock(null, EventArgs.Empty);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(desktop));
        }
        main.stopButton.PerformClick();
        Assert.False(main.wall.timer.Enabled);
    }

    [Fact]
    public void RandomNeverShowsTheSameFileTwiceInARow()
    {
        // One file, shown in order and then at random, is shown again.
        Directory.CreateDirectory(Path.Combine(dir, "one"));
        string one = Picture("one/d.jpg", Color.Black);
        Drop(new DataObject(DataFormats.FileDrop, new[] { one }), Point.Empty);
        main.orderButton.Checked = true;
        main.wall.Clock(null, EventArgs.Empty);
        main.randomButton.Checked = true;
        main.wall.Clock(null, EventArgs.Empty);
        Assert.Equal(File.ReadAllBytes(one), File.ReadAllBytes(desktop));
        DropThree();
        Assert.True(main.randomButton.Checked);
        byte[] previous = null;
        for (int i = 0; i < 20; i++)
        {
            main.wall.Clock(null, EventArgs.Empty);
            byte[] shown = File.ReadAllBytes(desktop);
            // previous starts as null, so the first tick passes, and each later tick must show a
            // file different from the one before it.
            Assert.NotEqual(previous, shown);
            previous = shown;
        }
    }

    [Fact]
    public void SideAndVerticalFitTheScreen()
    {
        Picture("a.jpg", Color.Red, 200, 100);
        Drop(new DataObject(DataFormats.FileDrop, new[] { dir }), Point.Empty);
        Rectangle screen = Screen.PrimaryScreen.Bounds;
        main.showButton[3].Checked = true;
        main.wall.Clock(null, EventArgs.Empty);
        // A 200 x 100 image placed as Side must come out as wide as the primary screen, and as
        // Vertical as tall.
        using (Image shown = Image.FromFile(desktop)) Assert.Equal(screen.Width, shown.Width);
        main.showButton[4].Checked = true;
        main.wall.Clock(null, EventArgs.Empty);
        using (Image shown = Image.FromFile(desktop)) Assert.Equal(screen.Height, shown.Height);
    }

    [Fact]
    public void StartRejectsBadIntervalsWithAMessage()
    {
        int shown = 0;
        Timer closer = new Timer { Interval = 100 };
        // MessageBox.Show blocks PerformClick, so this timer, ticking inside the message box's
        // loop, is what closes each box and counts it.
        closer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != main).ToList())
            {
                shown++;
                box.Close();
            }
        };
        closer.Start();
        // One case is text that is not a number, the other a zero interval; each should give one
        // message and no running timer.
        foreach (string[] interval in new[] { new[] { "x", "5" }, new[] { "0", "0" } })
        {
            main.minutes.Text = interval[0];
            main.seconds.Text = interval[1];
            main.startButton.PerformClick();
            Assert.False(main.wall.timer.Enabled);
        }
        closer.Stop();
        Assert.Equal(2, shown);
    }

    [Fact]
    public void ClosingKeepsTheListAndSettingsForTheNextStart()
    {
        string[] files = DropThree();
        main.orderButton.Checked = true;
        main.showButton[4].Checked = true;
        main.minutes.Text = "1";
        main.seconds.Text = "5";
        main.startButton.PerformClick();
        // Closing raises FormClosed, which writes Wall.dat for the new MainClass below to read.
        main.Close();
        // A file deleted since keeps its place, with a blank thumbnail.
        File.Delete(files[1]);
        main = new MainClass();
        Assert.Equal(files, main.wall.IntFileName);
        Assert.Equal(3, main.listView.Items.Count);
        Assert.True(main.orderButton.Checked);
        Assert.True(main.showButton[4].Checked);
        Assert.Equal("1", main.minutes.Text);
        Assert.Equal("5", main.seconds.Text);
        Assert.Equal(3, main.wall.imageList1.Images.Count);
        // The third thumbnail is expected to still show the blue image, so the blank one for the
        // deleted file did not shift it.
        using (Bitmap last = new Bitmap(main.wall.imageList1.Images[2])) Assert.Equal(Color.Blue.ToArgb(), last.GetPixel(40, 32).ToArgb());
    }
}
