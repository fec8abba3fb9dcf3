/*
 * Runs a borderless slideshow window with optional scrolling banner text above and below the
 * picture. On load it colours the banners from a global setting and fills in their messages,
 * collapsing any row whose message is shorter than two characters. It then gathers the .jpg, .jpeg
 * and .bmp files from the Image folder beside the program and shows the first one. From then on
 * timerSlide advances the picture through slideImage, wrapping at the end, while timerScroll
 * slides both labels left one pixel per tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Salon
{
    public class SecondDisplayGrid
    {
        public string Qty { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
    }
    public partial class frmSecondScreen : Form
    {
        #region Properties
        private String[] imageFiles;            // contain the files from a selected folder

        /// <summary>
        /// Index into imageFiles of the picture now shown; load resets it to 0 and slideImage keeps
        /// it in range.
        /// </summary>
        private int Current;                    // the current image

        #endregion Properties

        #region Overrides
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds the WS_EX_COMPOSITED extended style, so Windows paints the form and its
                // child controls together with double buffering and the constantly moving labels
                // do not flicker.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        #endregion Overrides
        
        #region Constructors
        bool boCenter = false;

        /// <summary>
        /// Initializes the form when an object is created.
        /// </summary>
        public frmSecondScreen()
        {
            this.InitializeComponent();                  // initialize the form
        }

        /// <summary>
        /// Display the image to the picture box.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pic"></param>
        private void displayImage(string path, PictureBox pic)
        {
            // Image.FromFile keeps the file open until the image is disposed, so the previous
            // image is released, but only after the new one is assigned, so the picture box never
            // paints a freed image.
            Image img = Image.FromFile(path); // Display the image

            Image old = pic.Image;
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            pic.Image = img;
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>
        /// Function for slide image
        /// </summary>
        private void slideImage()
        {
            // Wraps to the first image after the last one, so Current stays within
            // 0..imageFiles.Length - 1.
            if (this.Current == imageFiles.Length - 1)
            {
                this.Current = 0;

                this.displayImage(imageFiles[this.Current], this.picSlide);
            }
            else
            {
                this.Current += 1;

                this.displayImage(imageFiles[this.Current], this.picSlide);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Shows the next image of the slideshow.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerSlide_Tick(object sender, EventArgs e)
        {
            this.slideImage();
        }

        /// <summary>
        /// Set to false when loading starts and to true just before the form closes itself on a
        /// load failure, so whoever showed the form can check it.
        /// </summary>
        public bool Error { get; set; }

        private void frmSecondScreen_Load(object sender, EventArgs e)
        {

            try
            {
                Error = false;

                if (SalonDB.Global.TextColor2ndDisp == "Black")
                {
                        lTop.ForeColor = Color.Black;
                        plLabelTop.BackColor = Color.White;
                        lBottom.ForeColor = Color.Black;
                        plLabelBottom.BackColor = Color.White;
                }
                else
                {
                    lTop.ForeColor = Color.White;
                    plLabelTop.BackColor = Color.Black;
                    lBottom.ForeColor = Color.White;
                    plLabelBottom.BackColor = Color.Black;
                }
                        // Labels treat a single & as a mnemonic marker and hide it, so each one is
                        // doubled: "Cut & Color" becomes "Cut && Color" and shows one ampersand.
                        lTop.Text = SalonDB.Global.TopMessage2ndDisp.Replace("&", "&&");
                        lBottom.Text = SalonDB.Global.BottomMessage2ndDisp.Replace("&", "&&"); 

                // A message shorter than two characters counts as absent, and its row gets 0
                // percent height; with both messages present, the designer's auto-sized banner
                // rows stay in effect. An empty top message and bottom "Sale" give rows of 0, 92
                // and 8 percent.
                if (SalonDB.Global.TopMessage2ndDisp.Length < 2 && SalonDB.Global.BottomMessage2ndDisp.Length < 2)
                {
                    tlSecondScreen.RowStyles[0].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[0].Height = 0;

                    tlSecondScreen.RowStyles[1].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[1].Height = 100;

                    tlSecondScreen.RowStyles[2].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[2].Height = 0;
                }
                else if (SalonDB.Global.TopMessage2ndDisp.Length < 2)
                {
                    tlSecondScreen.RowStyles[0].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[0].Height = 0;


                    tlSecondScreen.RowStyles[2].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[2].Height = 8;

                    tlSecondScreen.RowStyles[1].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[1].Height = 92;
                }
                else if (SalonDB.Global.BottomMessage2ndDisp.Length < 2)
                {

                    tlSecondScreen.RowStyles[0].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[0].Height = 8;

                    tlSecondScreen.RowStyles[1].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[1].Height = 94;

                    tlSecondScreen.RowStyles[2].SizeType = SizeType.Percent;
                    tlSecondScreen.RowStyles[2].Height = 0;
                }

                string[] jpg = null;
                string[] jpeg = null;
                string[] bmp = null;

                jpg = Directory.GetFiles(Application.StartupPath + @"\Image", "*.jpg");
                jpeg = Directory.GetFiles(Application.StartupPath + @"\Image", "*.jpeg");
                bmp = Directory.GetFiles(Application.StartupPath + @"\Image", "*.bmp");

                // Files are joined jpg first, then jpeg, then bmp, which sets the slide order.
                imageFiles = new string[jpg.Length + jpeg.Length + bmp.Length];

                Array.Copy(jpg, 0, imageFiles, 0, jpg.Length);
                Array.Copy(jpeg, 0, imageFiles, jpg.Length, jpeg.Length);
                Array.Copy(bmp, 0, imageFiles, (jpg.Length + jpeg.Length), bmp.Length);


                this.Current = 0;

                // An empty folder leaves imageFiles with no entries, so this index throws and the
                // catch closes the form; a missing folder already fails in Directory.GetFiles.
                this.displayImage(imageFiles[this.Current], this.picSlide);

                // timerScroll stays off until here, so the labels begin moving only after the
                // first image is shown.
                timerScroll.Enabled = true;

                timerScroll.Interval = 10;

            }
            catch (System.Exception ex)
            {
                // timerSlide is enabled in the designer and already running, so it is stopped here
                // to keep it from indexing imageFiles after a failed load.
                timerSlide.Stop();
                timerScroll.Stop();
                // Error is set before Close so it reads true once the form is gone.
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : Please check image folder.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Error = true;
                this.Close();
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void timerScroll_Tick(object sender, EventArgs e)
        {
            // A label counts as gone once its left edge is further left than its own width, and it
            // then restarts at the form's right edge: a 455-pixel label moves from 0 down to -456
            // and then jumps to this.Width, such as 1024.
            if (lTop.Left < 0 && Math.Abs(lTop.Left) > lTop.Width) //The-Left-Side-Of-AdLabel1-Is-Out-Of-The-Screens-Area
            {
                lTop.Left = this.Width;
            }
            if (lBottom.Left < 0 && Math.Abs(lBottom.Left) > lBottom.Width)
            {
                lBottom.Left = this.Width;
            }
            lTop.Left -= 1;
            lBottom.Left -= 1;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            this.CenterToScreen();
        }
    } 
    #endregion Methods
}
