/*
 * A Windows Forms dialog that lists three rows, each pairing an editable name text box with a
 * right-aligned score label, under a bold caption. Callers set the public controls' text, and the
 * OK button closes the dialog.
 */
namespace n3310_snake {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class frmTopScore: Form {
        public Panel Scores;
        public Label label1;
        public Label label2;
        public Label label3;
        public Panel Names;
        public Label Cap;
        private Button btOK;
        public TextBox textBox1;
        public TextBox textBox2;
        public TextBox textBox3;
        private Container components = null;

        public frmTopScore() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.Scores = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.Names = new Panel();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.btOK = new Button();
            this.Cap = new Label();
            Scores.SuspendLayout();
            Names.SuspendLayout();
            SuspendLayout();
            Scores.Controls.Add(label1);
            Scores.Controls.Add(label2);
            Scores.Controls.Add(label3);
            Scores.Location = new System.Drawing.Point(216, 72);
            Scores.Name = "Scores";
            Scores.Size = new Size(112, 128);
            Scores.TabIndex = 0;
            label1.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            label1.Location = new System.Drawing.Point(16, 8);
            label1.Name = "label1";
            label1.Size = new Size(88, 32);
            label1.TabIndex = 0;
            label1.Text = "label1";
            label1.TextAlign = ContentAlignment.TopRight;
            label2.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            label2.Location = new System.Drawing.Point(16, 48);
            label2.Name = "label2";
            label2.Size = new Size(88, 32);
            label2.TabIndex = 1;
            label2.Text = "label2";
            label2.TextAlign = ContentAlignment.TopRight;
            label3.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            label3.Location = new System.Drawing.Point(16, 88);
            label3.Name = "label3";
            label3.Size = new Size(88, 32);
            label3.TabIndex = 2;
            label3.Text = "label3";
            label3.TextAlign = ContentAlignment.TopRight;
            Names.Controls.Add(textBox1);
            Names.Controls.Add(textBox2);
            Names.Controls.Add(textBox3);
            Names.Location = new System.Drawing.Point(32, 72);
            Names.Name = "Names";
            Names.Size = new Size(184, 128);
            Names.TabIndex = 1;
            textBox1.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            textBox1.Location = new System.Drawing.Point(8, 8);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(168, 26);
            textBox1.TabIndex = 0;
            textBox1.Text = "textBox1";
            textBox2.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            textBox2.Location = new System.Drawing.Point(8, 48);
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(168, 26);
            textBox2.TabIndex = 1;
            textBox2.Text = "textBox2";
            textBox3.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(238));
            textBox3.Location = new System.Drawing.Point(8, 88);
            textBox3.Name = "textBox3";
            textBox3.Size = new Size(168, 26);
            textBox3.TabIndex = 2;
            textBox3.Text = "textBox3";
            btOK.DialogResult = DialogResult.Cancel;
            btOK.Location = new System.Drawing.Point(232, 208);
            btOK.Name = "btOK";
            btOK.Size = new Size(112, 48);
            btOK.TabIndex = 2;
            btOK.Text = "OK";
            btOK.Click += new System.EventHandler(btOK_Click);
            Cap.Font = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Bold, GraphicsUnit.Point, (System.Byte)(238));
            Cap.ForeColor = SystemColors.Highlight;
            Cap.Location = new System.Drawing.Point(16, 8);
            Cap.Name = "Cap";
            Cap.Size = new Size(328, 56);
            Cap.TabIndex = 3;
            Cap.Text = "label4";
            AcceptButton = btOK;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = btOK;
            ClientSize = new Size(354, 264);
            Controls.Add(Cap);
            Controls.Add(btOK);
            Controls.Add(Names);
            Controls.Add(Scores);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmTopScore";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Top Scores";
            Load += new System.EventHandler(frmTopScore_Load);
            Scores.ResumeLayout(false);
            Names.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void frmTopScore_Load(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// btOK is both AcceptButton and CancelButton with DialogResult Cancel, so Enter, Esc and a
        /// click all close the dialog with Cancel.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e) {
            Close();
        }
    }
}
