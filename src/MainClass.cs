/*
 * Builds the main window around one WallChanger instance, which carries the file list
 * (IntFileName), the thumbnail images (imageList1), the order and placement choices, the interval
 * and the timer. The constructor first restores that instance from Wall.dat when the file exists.
 * It then builds the Wallpaper tab (thumbnail list, order and placement radio buttons, interval
 * boxes, Start and Stop) and the Time tab, whose panel comes from WallTime. A drop on the list
 * either adds image files or reorders thumbnails, and both paths end in ShowList so the items
 * follow IntFileName. Start pushes the typed interval into the changer and starts its timer, and
 * closing the form serializes the changer back to Wall.dat.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;

namespace Wall
{
    public class MainClass : Form                                       //メイン画面
    {
        public WallChanger wall = new WallChanger();                    //壁紙クラス
        public WallTime wallTime = new WallTime();                      //時間パネル
        public TabControl tab = new TabControl();                       //タブ
        public ListView listView = new ListView();                      //サムネイル一覧
        public RadioButton randomButton = new RadioButton();            //ランダム
        public RadioButton orderButton = new RadioButton();             //順番
        public RadioButton[] showButton = new RadioButton[5];           //配置
        public TextBox minutes = new TextBox();                         //分
        public TextBox seconds = new TextBox();                         //秒
        public Button startButton = new Button();                       //開始
        public Button stopButton = new Button();                        //停止
        /// <summary>
        /// Wall.dat lives beside the executable, so every run from the same folder shares one saved
        /// state.
        /// </summary>
        string dataFile = Path.Combine(Application.StartupPath, "Wall.dat");   //保存先

        //画面初期化
        public MainClass()
        {
            // A Wall.dat saved at the last close is copied back first.
            if (File.Exists(dataFile))
            {
                using (FileStream fs = File.OpenRead(dataFile))
                {
                    // Only the loaded object's values are carried over, into the wall instance
                    // that the field already holds, and the deserialized object itself is then
                    // dropped.
                    WallChanger loaded = (WallChanger)new BinaryFormatter().Deserialize(fs);
                    wall.data_Copy(loaded.timeInterval_S(), loaded.timeInterval_M(), loaded.showCheck());
                    wall.buttonCheck(loaded.buttonChecked());
                    wall.IntFileName = loaded.IntFileName;
                }
                // Called only after IntFileName is restored, so the thumbnails are built from the
                // saved list.
                wall.thumnail();
            }
            Text = "Wall";
            ClientSize = new Size(640, 460);
            tab.Dock = DockStyle.Fill;
            TabPage listPage = new TabPage("Wallpaper");
            TabPage timePage = new TabPage("Time");
            tab.TabPages.Add(listPage);
            tab.TabPages.Add(timePage);
            timePage.Controls.Add(wallTime.wallTime);
            Controls.Add(tab);

            listView.View = View.LargeIcon;
            // The list shares the changer's image list, which is why ShowList can set ImageIndex
            // to the item's position.
            listView.LargeImageList = wall.imageList1;
            listView.AllowDrop = true;
            listView.Bounds = new Rectangle(5, 5, 620, 300);
            // The dragged ListViewItem is the drag data, and ListDragOver answers that type with
            // Move.
            listView.ItemDrag += (s, e) => listView.DoDragDrop(e.Item, DragDropEffects.Move);
            // The same handler serves DragEnter and DragOver, so the effect is set on entry and
            // kept updated while the pointer moves.
            listView.DragEnter += new DragEventHandler(ListDragOver);
            listView.DragOver += new DragEventHandler(ListDragOver);
            listView.DragDrop += new DragEventHandler(ListDrop);
            listPage.Controls.Add(listView);
            ShowList();

            GroupBox order = new GroupBox();
            order.Text = "Order";
            order.Bounds = new Rectangle(5, 310, 110, 110);
            randomButton.Text = "Random";
            randomButton.Bounds = new Rectangle(10, 20, 90, 20);
            orderButton.Text = "In order";
            orderButton.Bounds = new Rectangle(10, 45, 90, 20);
            // Both buttons sit in one group box, so checking orderButton unchecks randomButton,
            // and the handler below then passes false to buttonCheck.
            randomButton.Checked = wall.buttonChecked();
            orderButton.Checked = !wall.buttonChecked();
            randomButton.CheckedChanged += (s, e) => wall.buttonCheck(randomButton.Checked);
            order.Controls.Add(randomButton);
            order.Controls.Add(orderButton);
            listPage.Controls.Add(order);

            // The button names hold showCheck's numbers as text.
            GroupBox show = new GroupBox();
            show.Text = "Placement";
            show.Bounds = new Rectangle(120, 310, 300, 110);
            string[] names = { "Center", "Fill", "Stretch", "Side", "Vertical" };
            for (int i = 0; i < showButton.Length; i++)
            {
                showButton[i] = new RadioButton();
                showButton[i].Name = i.ToString();
                showButton[i].Text = names[i];
                // Three buttons per row, 95 px apart: for i = 4, x = 10 + 95 * 1 = 105 and y = 20
                // + 25 * 1 = 45, the second slot of the second row.
                showButton[i].Bounds = new Rectangle(10 + 95 * (i % 3), 20 + 25 * (i / 3), 90, 20);
                showButton[i].Checked = wall.showCheck() == i;
                showButton[i].CheckedChanged += new EventHandler(ShowChanged);
                show.Controls.Add(showButton[i]);
            }
            listPage.Controls.Add(show);

            minutes.Bounds = new Rectangle(430, 320, 40, 20);
            minutes.Text = wall.timeInterval_M().ToString();
            seconds.Bounds = new Rectangle(520, 320, 40, 20);
            seconds.Text = wall.timeInterval_S().ToString();
            Label minLabel = new Label();
            minLabel.Text = "min";
            minLabel.Bounds = new Rectangle(475, 323, 40, 20);
            Label secLabel = new Label();
            secLabel.Text = "sec";
            secLabel.Bounds = new Rectangle(565, 323, 40, 20);
            startButton.Text = "Start";
            startButton.Bounds = new Rectangle(430, 355, 80, 25);
            startButton.Click += new EventHandler(StartClick);
            stopButton.Text = "Stop";
            stopButton.Bounds = new Rectangle(520, 355, 80, 25);
            // Stop only halts the timer; the list, settings and current wallpaper stay as they
            // are.
            stopButton.Click += (s, e) => wall.timer.Stop();
            listPage.Controls.AddRange(new Control[] { minutes, seconds, minLabel, secLabel, startButton, stopButton });

            // The save runs on FormClosed, so the constructor's restore and this save bracket each
            // run of the window.
            FormClosed += new FormClosedEventHandler(SaveData);
        }

        //リスト表示
        public void ShowList()
        {
            // Items are rewritten in place: Mono's ListView still holds the dragged item after a drop.
            for (int i = 0; i < wall.IntFileName.Count; i++)
            {
                // A new blank item is appended only when the list reaches past the existing items,
                // and that item is filled in by the two lines below.
                if (i == listView.Items.Count)
                {
                    listView.Items.Add("");
                }
                listView.Items[i].Text = Path.GetFileName(wall.IntFileName[i]);
                // Item i shows image i of imageList1, so the order of images must match
                // IntFileName.
                listView.Items[i].ImageIndex = i;
            }
        }

        //ドラッグ中の効果
        public void ListDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Anything else, such as text, gets None, which refuses the drop.
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        //ドロップ処理
        public void ListDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // A folder adds its images, an image file is added itself.
                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    // A folder is scanned once per pattern, so its files come in as every .jpg,
                    // then every .png, then every .bmp.
                    foreach (string pattern in new string[] { "*.jpg", "*.png", "*.bmp" })
                    {
                        if (Directory.Exists(path))
                        {
                            wall.GetAllFiles(path, pattern, wall.IntFileName);
                        }
                        else if (path.ToLower().EndsWith(pattern.Substring(1)))
                        {
                            wall.IntFileName.Add(path);
                        }
                    }
                }
                wall.thumnail();
            }
            else //サムネイルの入れ替え
            {
                // The event gives screen coordinates, and GetItemAt needs client coordinates.
                Point p = listView.PointToClient(new Point(e.X, e.Y));
                ListViewItem target = listView.GetItemAt(p.X, p.Y);
                if (target == null)
                {
                    // A drop on empty space returns before ShowList, leaving the list as it was.
                    return;
                }
                // The target's index and the dragged item go to thumnailIn, and ShowList then
                // rewrites the items from the changed IntFileName.
                wall.thumnailIn(target.Index, (ListViewItem)e.Data.GetData(typeof(ListViewItem)));
            }
            ShowList();
        }

        //配置の変更
        public void ShowChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            // Checking one button also unchecks another, and both raise CheckedChanged; only the
            // newly checked button is acted on.
            if (button.Checked)
            {
                // The index is taken back from the name, so "3" gives 3, Side in
                // WallpaperLocation.
                wall.WallChangerLocation(System.Int32.Parse(button.Name));
            }
        }

        //開始
        public void StartClick(object sender, EventArgs e)
        {
            // Text that is not a whole number and an interval of 0 throw; the timer stays stopped.
            wall.timer.Stop();
            try
            {
                wall.timeInterval_In(seconds.Text, minutes.Text);
                wall.Int_wallJudg();
                // Minutes and seconds as stored by the changer, turned into milliseconds: 1 min 5
                // sec gives (60 + 5) * 1000 = 65000.
                wall.timer.Interval = (wall.timeInterval_M() * 60 + wall.timeInterval_S()) * 1000;
                wall.timer.Start();
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown as a message box, and the timer is
                // never started.
                MessageBox.Show(ex.Message, "Wall");
            }
        }

        //終了時に保存
        public void SaveData(object sender, FormClosedEventArgs e)
        {
            // File.Create overwrites the previous Wall.dat.
            using (FileStream fs = File.Create(dataFile))
            {
                // The whole changer is serialized, so the list and every setting read back in the
                // constructor come from this one object.
                new BinaryFormatter().Serialize(fs, wall);
            }
        }
    }
}
