using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FileGroupByTime
{
    public partial class Form1
    {
        private IContainer components = null;
        private Button button_SelectFolder;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox com_timeformat_select;
        private TextBox textBox_ContrainStr;
        private RadioButton radioButton_ContrainStr;
        private RadioButton radioButton_All;
        private Label label2;
        private Button button_ChangeTime;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private Button button_Group;
        private Label label3;
        private Panel panel1;
        private RadioButton radioButtonDay;
        private RadioButton radioButtonMonth;
        private RadioButton radioButtonYear;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            button_SelectFolder = new Button();
            groupBox1 = new GroupBox();
            label3 = new Label();
            panel1 = new Panel();
            radioButtonDay = new RadioButton();
            radioButtonMonth = new RadioButton();
            radioButtonYear = new RadioButton();
            button_Group = new Button();
            button_ChangeTime = new Button();
            textBox_ContrainStr = new TextBox();
            radioButton_ContrainStr = new RadioButton();
            radioButton_All = new RadioButton();
            label2 = new Label();
            label1 = new Label();
            com_timeformat_select = new ComboBox();
            statusStrip1 = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            groupBox1.SuspendLayout();
            panel1.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            button_SelectFolder.Location = new Point(370, 135);
            button_SelectFolder.Margin = new Padding(3, 4, 3, 4);
            button_SelectFolder.Name = "button_SelectFolder";
            button_SelectFolder.Size = new Size(90, 32);
            button_SelectFolder.TabIndex = 0;
            button_SelectFolder.Text = "Select Path";
            button_SelectFolder.UseVisualStyleBackColor = true;
            button_SelectFolder.Click += button_SelectFolder_Click;
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(panel1);
            groupBox1.Controls.Add(button_Group);
            groupBox1.Controls.Add(button_ChangeTime);
            groupBox1.Controls.Add(textBox_ContrainStr);
            groupBox1.Controls.Add(button_SelectFolder);
            groupBox1.Controls.Add(radioButton_ContrainStr);
            groupBox1.Controls.Add(radioButton_All);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(com_timeformat_select);
            groupBox1.Font = new Font("Microsoft YaHei", 9.5f);
            groupBox1.Location = new Point(15, 19);
            groupBox1.Margin = new Padding(3, 4, 3, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(3, 4, 3, 4);
            groupBox1.Size = new Size(482, 313);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Select";
            label3.AutoSize = true;
            label3.Location = new Point(27, 245);
            label3.Name = "label3";
            label3.Size = new Size(165, 19);
            label3.TabIndex = 9;
            label3.Text = "Time Format Extract";
            panel1.Controls.Add(radioButtonDay);
            panel1.Controls.Add(radioButtonMonth);
            panel1.Controls.Add(radioButtonYear);
            panel1.Location = new Point(200, 234);
            panel1.Name = "panel1";
            panel1.Size = new Size(164, 40);
            panel1.TabIndex = 8;
            radioButtonDay.AutoSize = true;
            radioButtonDay.Location = new Point(111, 9);
            radioButtonDay.Name = "radioButtonDay";
            radioButtonDay.Size = new Size(40, 23);
            radioButtonDay.TabIndex = 2;
            radioButtonDay.TabStop = true;
            radioButtonDay.Text = "Day";
            radioButtonDay.UseVisualStyleBackColor = true;
            radioButtonMonth.AutoSize = true;
            radioButtonMonth.Location = new Point(60, 9);
            radioButtonMonth.Name = "radioButtonMonth";
            radioButtonMonth.Size = new Size(40, 23);
            radioButtonMonth.TabIndex = 1;
            radioButtonMonth.TabStop = true;
            radioButtonMonth.Text = "Month";
            radioButtonMonth.UseVisualStyleBackColor = true;
            radioButtonYear.AutoSize = true;
            radioButtonYear.Location = new Point(9, 9);
            radioButtonYear.Name = "radioButtonYear";
            radioButtonYear.Size = new Size(40, 23);
            radioButtonYear.TabIndex = 0;
            radioButtonYear.TabStop = true;
            radioButtonYear.Text = "Year";
            radioButtonYear.UseVisualStyleBackColor = true;
            button_Group.Location = new Point(370, 238);
            button_Group.Margin = new Padding(3, 4, 3, 4);
            button_Group.Name = "button_Group";
            button_Group.Size = new Size(90, 32);
            button_Group.TabIndex = 7;
            button_Group.Text = "Group";
            button_Group.UseVisualStyleBackColor = true;
            button_Group.Click += button_Group_Click;
            button_ChangeTime.Location = new Point(370, 187);
            button_ChangeTime.Margin = new Padding(3, 4, 3, 4);
            button_ChangeTime.Name = "button_ChangeTime";
            button_ChangeTime.Size = new Size(90, 32);
            button_ChangeTime.TabIndex = 6;
            button_ChangeTime.Text = "Rename";
            button_ChangeTime.UseVisualStyleBackColor = true;
            button_ChangeTime.Click += button_ChangeTime_Click;
            textBox_ContrainStr.Location = new Point(30, 193);
            textBox_ContrainStr.Name = "textBox_ContrainStr";
            textBox_ContrainStr.Size = new Size(196, 24);
            textBox_ContrainStr.TabIndex = 5;
            textBox_ContrainStr.Text = "";
            radioButton_ContrainStr.AutoSize = true;
            radioButton_ContrainStr.Location = new Point(30, 159);
            radioButton_ContrainStr.Name = "radioButton_ContrainStr";
            radioButton_ContrainStr.Size = new Size(196, 23);
            radioButton_ContrainStr.TabIndex = 4;
            radioButton_ContrainStr.TabStop = true;
            radioButton_ContrainStr.Text = "CustominStr";
            radioButton_ContrainStr.UseVisualStyleBackColor = true;
            radioButton_All.AutoSize = true;
            radioButton_All.Location = new Point(30, 122);
            radioButton_All.Name = "radioButton_All";
            radioButton_All.Size = new Size(196, 23);
            radioButton_All.TabIndex = 3;
            radioButton_All.TabStop = true;
            radioButton_All.Text = "All";
            radioButton_All.UseVisualStyleBackColor = true;
            radioButton_All.CheckedChanged += radioButton_All_CheckedChanged;
            label2.AutoSize = true;
            label2.Location = new Point(26, 83);
            label2.Name = "label2";
            label2.Size = new Size(152, 19);
            label2.TabIndex = 2;
            label2.Text = "Select Custom string";
            label1.AutoSize = true;
            label1.Location = new Point(26, 40);
            label1.Name = "label1";
            label1.Size = new Size(165, 19);
            label1.TabIndex = 1;
            label1.Text = "Select The time format";
            com_timeformat_select.DropDownStyle = ComboBoxStyle.DropDownList;
            com_timeformat_select.FormattingEnabled = true;
            com_timeformat_select.Items.AddRange(new object[]
            {
                "年月日",
                "年月",
                "年",
                "年月日时",
                "年月日时分",
                "年-月-日",
                "年/月/日",
                "年_月_日",
                "年月_日",
                "年月日"
            });
            com_timeformat_select.Location = new Point(198, 37);
            com_timeformat_select.Margin = new Padding(3, 4, 3, 4);
            com_timeformat_select.Name = "com_timeformat_select";
            com_timeformat_select.Size = new Size(262, 27);
            com_timeformat_select.TabIndex = 0;
            com_timeformat_select.SelectedIndexChanged += com_timeformat_select_SelectedIndexChanged;
            statusStrip1.Items.AddRange(new ToolStripItem[] { statusLabel });
            statusStrip1.Location = new Point(0, 348);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(510, 24);
            statusStrip1.TabIndex = 2;
            statusStrip1.Text = "statusStrip1";
            statusLabel.BackColor = SystemColors.Control;
            statusLabel.Font = new Font("Microsoft YaHei", 9.5f);
            statusLabel.ForeColor = Color.DimGray;
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(80, 19);
            statusLabel.Text = "Start";
            statusLabel.TextDirection = ToolStripTextDirection.Horizontal;
            AutoScaleDimensions = new SizeF(8f, 19f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(510, 372);
            Controls.Add(statusStrip1);
            Controls.Add(groupBox1);
            Font = new Font("Microsoft YaHei", 10f);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "File Group By Time";
            Load += Form1_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
