/*
 * Builds a 620x420 transparent panel that shows base/base/Time.png from the startup folder behind
 * 24 radio buttons named "0" to "23". The buttons sit in two columns of twelve, and button 0
 * starts checked. All of them are in one container, so checking one unchecks the rest.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Wall
{
    public class WallTime
    {
        public Panel wallTime = new Panel();                            //パネル
        public RadioButton[] timeButton = new RadioButton[24];          //ラジオボタン
        //パネル初期化
        public WallTime()
        {
            IntWallTime_groupBox();
        }
        //パネル初期化
        private void IntWallTime_groupBox()
        {
            for (int i = 0; i < timeButton.Length; i++)
            {
                timeButton[i] = new RadioButton();
                timeButton[i].Name = i.ToString();
                timeButton[i].Size = new Size(15, 15);
                if (i < 12)
                {
                    // Rows are 29 pixels apart from y 61, with 0 to 11 at x 53 and 12 to 23 at x
                    // 190, e.g. button 13 at (190, 90).
                    timeButton[i].Location = new Point(53, 61 + 29 * i);
                }
                else
                {
                    timeButton[i].Location = new Point(190, 61 + 29 * (i - 12));
                }
                timeButton[i].Visible = true;
                wallTime.Controls.Add(timeButton[i]);
            }
            timeButton[0].Checked = true;
            wallTime.Size = new Size(620, 420);
            wallTime.Location = new Point(0, 0);
            wallTime.BackColor = System.Drawing.Color.Transparent;
            // Image.FromFile throws if the file is missing.
            wallTime.BackgroundImage = Image.FromFile(Application.StartupPath + "/base/base/Time.png");
            wallTime.Visible = true;
        }
    }
}
