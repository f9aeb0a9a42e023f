/*
 * Builds a fixed-size About dialog with an icon, two labels and one OK button that closes it; the
 * icon image is taken from frmMain's static snakeIcon in the Load handler.
 */
namespace n3310_snake {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The About box: the snake icon, the program's name and the author line. frmMain creates it
    /// before it loads its icon, so the picture is taken when the dialog loads.
    /// </summary>
    public class frmAbout: Form {
        /// <summary>
        /// Stretched to fill its 32x32 box, whatever size snakeIcon is.
        /// </summary>
        private PictureBox pbIcon;
        private Label lName;
        private Label lAuthor;
        /// <summary>
        /// Set as both AcceptButton and CancelButton, so Enter and Esc close the dialog like a
        /// click.
        /// </summary>
        private Button btOK;

        public frmAbout() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            this.pbIcon = new PictureBox();
            this.lName = new Label();
            this.lAuthor = new Label();
            this.btOK = new Button();
            SuspendLayout();
            pbIcon.Location = new System.Drawing.Point(16, 16);
            pbIcon.Name = "pbIcon";
            pbIcon.Size = new Size(32, 32);
            pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            pbIcon.TabStop = false;
            lName.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Bold, GraphicsUnit.Point, (System.Byte)(238));
            lName.Location = new System.Drawing.Point(64, 16);
            lName.Name = "lName";
            lName.Size = new Size(216, 24);
            lName.Text = "n3310_snake";
            lAuthor.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            lAuthor.Location = new System.Drawing.Point(64, 48);
            lAuthor.Name = "lAuthor";
            lAuthor.Size = new Size(216, 24);
            lAuthor.Text = "Marek Nowak, 2004";
            btOK.DialogResult = DialogResult.OK;
            btOK.Location = new System.Drawing.Point(168, 88);
            btOK.Name = "btOK";
            btOK.Size = new Size(112, 48);
            btOK.TabIndex = 0;
            btOK.Text = "OK";
            AcceptButton = btOK;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = btOK;
            ClientSize = new Size(296, 152);
            Controls.Add(btOK);
            Controls.Add(lAuthor);
            Controls.Add(lName);
            Controls.Add(pbIcon);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmAbout";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About";
            Load += new System.EventHandler(frmAbout_Load);
            ResumeLayout(false);
        }

        private void frmAbout_Load(object sender, System.EventArgs e) {
            pbIcon.Image = frmMain.snakeIcon;
        }
    }
}
