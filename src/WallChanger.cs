/*
 * Keeps a list of image paths and, on each tick of a Windows Forms timer, sets one of them as the
 * desktop wallpaper through a WallpaperChanger. The next image is either drawn at random, never
 * repeating the last one, or taken in list order. Clock, wallJudg_Check and WallChange all share
 * the index wallJudg. For Side and Vertical placement, WallChange scales the image to the primary
 * screen, saves a temporary JPEG, sets it centred and deletes it. Thumbnails in imageList1 are
 * rebuilt from the path list, and thumnailIn reorders that list before rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace Wall
{
    /// <summary>
    /// The image list, random generator and timer are marked NonSerialized, so they are left out
    /// when an instance is serialized.
    /// </summary>
    [Serializable()]
    public class WallChanger                                        //壁紙クラス
    {
        /// <summary>
        /// Index into IntFileName. In order mode it points at the next file to show; in random mode
        /// it holds the file just shown.
        /// </summary>
        private int wallJudg;                                       //壁紙判定変数
        private int timeM;                                          //M時間
        private int timeS;                                          //S時間
        private WallpaperLocation Location;                         //壁紙のパスを入れとく
        /// <summary>
        /// The image paths, in the order used by order mode, matching imageList1 image for image
        /// after thumnail runs.
        /// </summary>
        public List<string> IntFileName = new List<string>();       //ファイル名纏めるところ
        [NonSerialized]
        public System.Windows.Forms.ImageList imageList1 = new System.Windows.Forms.ImageList();         //リスト
        [NonSerialized]
        Random rand = new Random();                                 //乱数生成 
        [NonSerialized]
        public System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();                  //タイマー
        /// <summary>
        /// True draws a random file on each tick, false steps through the list in order.
        /// </summary>
        private bool rand_arbCheck = true;                         //ランダム切り替えの確認
        WallpaperChanger Change = new WallpaperChanger();           //壁紙設定

        //コンストラクタ
        public WallChanger()
        {
            // Each tick runs Clock; this class never starts the timer or sets its interval.
            timer.Tick += new EventHandler(Clock);                  //初期設定
            imageList1.ImageSize = new Size(80, 64);
        }

        //タイマー処理
        public void Clock(object sender, EventArgs e)
        {
            //もし取ってきたファイル名の数が0以外なら、壁紙処理
            if (IntFileName.Count() != 0)
            {
                //もしランダムがチェックされてるなら、判定関数を通して、数値を返して壁紙処理
                if (rand_arbCheck)
                {
                    // The previous index is kept so the random draw can avoid showing the same
                    // file twice in a row.
                    int wallCheck = wallJudg;
                    // With one file the redraw is skipped, because rand.Next(1) always returns 0
                    // and the loop would never end; that file is index 0.
                    if (IntFileName.Count() != 1)
                    {
                        wallJudg_Check(wallCheck);
                    }
                    else
                    {
                        wallJudg = 0;
                    }
                    // Center, Fill and Stretch go straight to SetWallpaper; Side and Vertical need
                    // a resized copy, which WallChange builds from IntFileName[wallJudg].
                    if (Location != WallpaperLocation.Side && Location != WallpaperLocation.Vertical)
                    {
                        Change.SetWallpaper(IntFileName[wallJudg], Location);
                    }
                    else
                    {
                        WallChange();
                    }
                }
                else //   ランダムじゃ無かったら、壁紙処理
                {
                    // Wraps back to the first file, e.g. with 3 files the ticks show 0, 1, 2, then
                    // wallJudg is 3 and resets to 0.
                    if (wallJudg == IntFileName.Count())
                    {
                        wallJudg = 0;
                    }
                    if (Location != WallpaperLocation.Side && Location != WallpaperLocation.Vertical)
                    {
                        Change.SetWallpaper(IntFileName[wallJudg], Location); //判定処理
                    }
                    else
                    { 
                        WallChange(); 
                    }
                    // Advanced after showing, so it points at the file for the next tick.
                    wallJudg++;
                }
            }
        }
        //壁紙判定
        public void wallJudg_Check(int wallCheck)
        {
            // Draws an index from 0 to Count minus 1 and draws again until it differs from
            // wallCheck, so at least two files are needed, which Clock checks; with two files each
            // draw repeats with a one-in-two chance.
            wallJudg = rand.Next(IntFileName.Count());

            if (wallCheck == wallJudg)
            {
                wallJudg_Check(wallCheck);
            }
        }
        //ラジオボタンを返す
        public bool buttonChecked()
        {
            if (rand_arbCheck)
            {
                return true;
            }
            return false;
        }
        //ラジオボタンをセット
        public void buttonCheck(bool f)
        {
            if (f)
            {
                rand_arbCheck = true;
            }
            else
            {
                rand_arbCheck = false;
            }
        }
        //初期化
        public void timeInterval_In(string s, string m)
        {
            // Int32.Parse throws FormatException on text that is not a number and
            // OverflowException outside int range; note s fills timeS and m fills timeM.
            timeS = System.Int32.Parse(s);
            timeM = System.Int32.Parse(m);
        }
        //timeS
        public int timeInterval_S()
        {
            return timeS;
        }
        //timeM
        public int timeInterval_M()
        {
            return timeM;
        }
        //壁紙判定番号リセット
        public void Int_wallJudg()
        {
            // Setting it back to 0 makes order mode start again from the first file on the next
            // tick.
            wallJudg = 0;
        }
        public int showCheck()
        {
            // Maps the placement to codes 0 to 4, the reverse of WallChangerLocation; any other
            // placement gives 0.
            switch(Location)
            {
                case WallpaperLocation.Center: return 0;
                case WallpaperLocation.Fill: return 1;
                case WallpaperLocation.Stretch: return 2;
                case WallpaperLocation.Side: return 3;
                case WallpaperLocation.Vertical: return 4;
            }
            return 0;
        }
        public void data_Copy(int time_S, int time_M, int showCheck)
        {
            timeS = time_S;
            timeM = time_M;
            WallChangerLocation(showCheck);
        }
        //WallChangerLocationの初期化
        public void WallChangerLocation(int n)
        {
            // A code outside 0 to 4 leaves Location unchanged.
            switch (n)
            {
                case 0: Location = WallpaperLocation.Center; break;
                case 1: Location = WallpaperLocation.Fill; break;
                case 2: Location = WallpaperLocation.Stretch; break;
                case 3: Location = WallpaperLocation.Side; break;
                case 4: Location = WallpaperLocation.Vertical; break;
            }
        }

        //代替処理
        private void WallChange()
        {
            // Scales to the screen width and keeps the aspect ratio, e.g. a 1000x500 image on a
            // 1920-wide screen gives scale 1.92 and a 1920x960 copy; the int casts drop fractions.
            if (Location == WallpaperLocation.Side)
            {
                double scale = 0;
                Bitmap bmp = new Bitmap(IntFileName[wallJudg]);                                        //指定したイメージを取得
                Rectangle rec = Screen.PrimaryScreen.Bounds;                                           //スクリーンの幅を取得
                scale = (double)rec.Width / bmp.Width;                                                 //スクリーン幅と画像幅の割合を取得
                Bitmap newImg = new Bitmap(bmp, (int)(bmp.Width * scale), (int)(bmp.Height * scale));  //割合を元に画像サイズを変更
                // The copy always goes to pic.jpg in the startup folder, replacing any earlier
                // one.
                newImg.Save(Application.StartupPath + "\\pic.jpg", System.Drawing.Imaging.ImageFormat.Jpeg); //画像を保存
                bmp.Dispose();                                                                         //画像を解放
                newImg.Dispose();
                string file = Application.StartupPath + "\\pic.jpg";                                   //保存したところを代入
                Change.SetWallpaper(file, WallpaperLocation.Center);                                   //中央配置で設定
                // The temporary file is removed as soon as SetWallpaper returns.
                System.IO.File.Delete(Application.StartupPath + "\\pic.jpg");                          //保存したファイルを消去
            }
            else if (Location == WallpaperLocation.Vertical)
            {
                double scale = 0;
                Bitmap bmp = new Bitmap(IntFileName[wallJudg]);                                        //指定したイメージを取得
                Rectangle rec = Screen.PrimaryScreen.Bounds;                                           //スクリーンの高さを取得
                // Scales to the screen height instead, e.g. an 800x600 image on a 1080-high screen
                // gives scale 1.8 and a 1440x1080 copy.
                scale = (double)rec.Height / bmp.Height;                                               //スクリーン高さと画像高さの割合を取得
                Bitmap newImg = new Bitmap(bmp, (int)(bmp.Width * scale), (int)(bmp.Height * scale));  //割合を元に画像サイズを変更
                newImg.Save(Application.StartupPath + "\\pic.jpg", System.Drawing.Imaging.ImageFormat.Jpeg); //画像を保存
                bmp.Dispose();                                                                         //画像を解放
                newImg.Dispose();
                string file = Application.StartupPath + "\\pic.jpg";                                   //保存したところを代入
                Change.SetWallpaper(file, WallpaperLocation.Center);                                   //中央配置で設定
                System.IO.File.Delete(Application.StartupPath + "\\pic.jpg");                          //保存したファイルを消去
            }
        }

        //ドラッグ＆ドロップ受け取り
        public void GetAllFiles(string folder, string searchPattern, List<string> files)
        {
            // Only files directly in the folder are matched, not in subfolders, and they are added
            // to the given list with no check for duplicates.
            string[] f = Directory.GetFiles(folder, searchPattern);

            foreach (string file in f)
            {
                files.Add(file);
            }
        }

        //listView処理
        public void thumnail()
        {
            // A missing file gets a blank image, so image i stays IntFileName[i]'s.
            imageList1.Images.Clear();
            // Images are added in path order, so ListView item i can use image i.
            for (int i = 0; i < IntFileName.Count(); i++)
            {
                if (File.Exists(IntFileName[i]))
                {
                    // A thumbnail-sized copy is kept, so the file is released.
                    using (Image image = System.Drawing.Image.FromFile(IntFileName[i]))
                    {
                        imageList1.Images.Add(new Bitmap(image, imageList1.ImageSize));
                    }
                }
                else
                {
                    imageList1.Images.Add(new Bitmap(1, 1));
                }
            }
        }

        //listView要素入れ替え
        public void thumnailIn(int n, ListViewItem item)
        {
            // A copy goes in at n first. If n is after the old index, the original is still at
            // item.Index. If n is before it, the original has moved one place right. Example:
            // A,B,C moving C from 2 to 0 gives C,A,B,C, and removing index 3 leaves C,A,B. When n
            // equals the index, removing item.Index leaves the list unchanged.
            IntFileName.Insert(n, IntFileName[item.Index]);
            if (n > item.Index)
            {
                IntFileName.RemoveAt(item.Index);
            }
            else if (n < item.Index)
            {
                IntFileName.RemoveAt(item.Index + 1);
            }
            else //nとitem.Indexが同じという解釈
            {
                IntFileName.RemoveAt(item.Index);
            }
            imageList1.Images.Clear();
            thumnail();
        }

        public void saveloadThumbneil()
        {

        }
    }
}
