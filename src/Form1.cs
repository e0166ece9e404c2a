/*
 * Works on the files that sit directly inside one chosen folder, in one of two ways. Rename finds
 * a run of digits in each file name, reads it as a Unix timestamp and puts the formatted date in
 * its place. Group finds a date written in each name and copies the file into a Static folder
 * under the program's base directory, in a subfolder per year, month or day. Both handlers filter
 * and collect the files on the UI thread, disable the inputs, do the file work in a background
 * task, and use Invoke to send status text and a finish routine back to the UI. The handlers share
 * two fields: the folder path, set by the folder dialog, and the format string, set by the combo
 * box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FileGroupByTime
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Stays empty until the folder dialog returns OK, and both action handlers refuse to run
        /// while it is empty.
        /// </summary>
        private string selectFolderPath;
        /// <summary>
        /// Set only by the combo box handler. Rename uses it twice: to pick the digit pattern and
        /// timestamp unit, and as the DateTime format string for the new part of the name.
        /// </summary>
        private string timeFormat;

        public Form1()
        {
            // Both fields are set before InitializeComponent, so the Equals check and the Contains
            // call never meet a null.
            selectFolderPath = "";
            timeFormat = "";
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            InitUI();
        }

        private void InitUI()
        {
            // Setting SelectedIndex raises SelectedIndexChanged, and that is the only place
            // timeFormat gets its first value. Index 5 maps to "yyyyMMdd".
            com_timeformat_select.SelectedIndex = 5;
            // The three radio buttons share panel1, so checking Month here leaves exactly one
            // grouping unit selected at start.
            radioButtonMonth.Checked = true;
            radioButton_All.Checked = true;
            // The action buttons stay off until a folder is chosen, and the folder dialog handler
            // turns them back on.
            button_ChangeTime.Enabled = false;
            button_Group.Enabled = false;
        }

        private void radioButton_All_CheckedChanged(object sender, EventArgs e)
        {
            // Only this radio button has a handler. Because it shares a group box with the
            // custom-string button, choosing the other button unchecks this one and also fires
            // this handler, which enables the text box.
            if (radioButton_All.Checked)
            {
                textBox_ContrainStr.Enabled = false;
            }
            else
            {
                textBox_ContrainStr.Enabled = true;
            }
        }

        private void button_SelectFolder_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "Please select a file path";
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // The action buttons are enabled only after the dialog succeeds. A cancelled
                    // dialog keeps the previous path and button states.
                    selectFolderPath = folderBrowserDialog.SelectedPath;
                    button_ChangeTime.Enabled = true;
                    button_Group.Enabled = true;
                    MessageBox.Show("Please note that the selected folder path is " + selectFolderPath, "Tips", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Change failed, the details is " + ex.Message);
            }
        }

        private async void button_ChangeTime_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectFolderPath.Equals(""))
                {
                    MessageBox.Show("Please select a folder first!");
                    return;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(selectFolderPath);
                // GetFiles lists only the top level of the folder, so files in subfolders are
                // neither renamed nor counted.
                FileInfo[] files = directoryInfo.GetFiles();
                if (files.Length == 0)
                {
                    MessageBox.Show("There are no file in files folder!");
                    return;
                }

                statusLabel.Text = "Start";
                List<FileInfo> meetcond_filelist = new List<FileInfo>();
                List<Match> meetcond_matchlist = new List<Match>();
                // It stays empty in All mode. Since every string contains the empty string, the
                // filter below then lets every file through.
                string containStr = string.Empty;
                if (radioButton_ContrainStr.Checked)
                {
                    containStr = textBox_ContrainStr.Text.Trim();
                }

                foreach (FileInfo fileInfo in files)
                {
                    string name = fileInfo.Name;
                    if (!name.Contains(containStr))
                    {
                        continue;
                    }

                    string pattern;
                    // The format decides the pattern. A format containing "DD" takes 13 digits as
                    // milliseconds; any other takes 10 digits as seconds.
                    if (timeFormat.Contains("DD"))
                    {
                        pattern = "\\d{13}";
                    }
                    else
                    {
                        pattern = "\\d{10}";
                    }

                    // Only the first match is kept. In a longer run of digits that is the leftmost
                    // 10 (or 13), and the rest of the run stays in the suffix.
                    Match match = new Regex(pattern).Match(name);
                    if (!match.Success)
                    {
                        continue;
                    }

                    // The two lists are filled in step, so the same index gives a file and its
                    // match in the loop below.
                    meetcond_filelist.Add(fileInfo);
                    meetcond_matchlist.Add(match);
                }

                // The count is shown before anything is disabled. With no matches the handler
                // returns here with the controls untouched.
                MessageBox.Show("Total files: " + files.Length + ", matched files: " + meetcond_filelist.Count + ".");
                if (meetcond_filelist.Count == 0)
                {
                    return;
                }

                button_ChangeTime.Enabled = false;
                button_SelectFolder.Enabled = false;
                com_timeformat_select.Enabled = false;
                radioButton_All.Enabled = false;
                radioButton_ContrainStr.Enabled = false;
                textBox_ContrainStr.Enabled = false;
                button_Group.Enabled = false;
                // The epoch is worked out once on the UI thread and captured by the task.
                DateTime Epoch1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // The task is awaited, so an exception thrown inside it reaches the catch below,
                // which shows it and re-enables the controls disabled above.
                await Task.Factory.StartNew(delegate
                {
                    int Index = 0;
                    while (Index < meetcond_filelist.Count)
                    {
                        Match match = meetcond_matchlist[Index];
                        string name = meetcond_filelist[Index].Name;
                        // Example: "IMG_1600000000.jpg" splits into prefix "IMG_", digits
                        // "1600000000" and suffix ".jpg". With "yyyyMMdd" it becomes IMG_ plus a
                        // September 2020 date, then ".jpg".
                        string digits = name.Substring(match.Index, match.Length);
                        string prefix = name.Substring(0, match.Index);
                        string suffix = name.Substring(match.Index + match.Length);
                        // At most 13 decimal digits are parsed, so the value always fits in a
                        // long.
                        long timestamp = long.Parse(digits);
                        DateTime dateTime;
                        if (timeFormat.Contains("DD"))
                        {
                            dateTime = Epoch1970.AddMilliseconds(timestamp);
                        }
                        else
                        {
                            dateTime = Epoch1970.AddSeconds(timestamp);
                        }

                        string newValue = dateTime.ToString(timeFormat);
                        string newName = prefix + newValue + suffix;
                        string newFileName = Path.Combine(meetcond_filelist[Index].DirectoryName, newName);
                        // The file is renamed in place in its own directory. If the new name
                        // already exists, MoveTo throws. The catch then reports the error and
                        // re-enables the controls, and files already renamed keep their new names.
                        meetcond_filelist[Index].MoveTo(newFileName);

                        // The label updates at indexes 0, 50, 100 and so on. Invoke blocks until
                        // the UI thread runs the delegate, so the captured Index still holds the
                        // value being reported.
                        if (Index % 50 == 0)
                        {
                            Invoke(new Action(delegate
                            {
                                statusLabel.Text = "Count " + Index + " / " + meetcond_filelist.Count;
                            }));
                        }

                        // The last file always shows the full total, even when its index is not a
                        // multiple of 50.
                        if (Index == meetcond_filelist.Count - 1)
                        {
                            Invoke(new Action(delegate
                            {
                                statusLabel.Text = "Count " + meetcond_filelist.Count + " / " + meetcond_filelist.Count;
                            }));
                        }

                        Index++;
                    }

                    // RenameFinished runs on the UI thread while the task is still running. It
                    // shows the message and restores the controls that were disabled before the
                    // task started.
                    Invoke(new Action(RenameFinished));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Change failed, the details is " + ex.Message);
                button_ChangeTime.Enabled = true;
                button_SelectFolder.Enabled = true;
                com_timeformat_select.Enabled = true;
                radioButton_All.Enabled = true;
                radioButton_ContrainStr.Enabled = true;
                textBox_ContrainStr.Enabled = true;
                button_Group.Enabled = true;
            }
        }

        private void com_timeformat_select_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each case sets the format string used to write the new date. Index 5, chosen by
            // InitUI, gives "yyyyMMdd".
            switch (com_timeformat_select.SelectedIndex)
            {
                case 3:
                    timeFormat = "yyyyMM";
                    break;
                case 5:
                    timeFormat = "yyyyMMdd";
                    break;
                case 9:
                    timeFormat = "yyyyMMddHHmm";
                    break;
                case 2:
                    timeFormat = "yyyy";
                    break;
                case 7:
                    timeFormat = "yyyyMMdd";
                    break;
                case 6:
                    // A file name cannot hold '/', so the slash item writes dashes.
                    timeFormat = "yyyy-MM-dd";
                    break;
                case 4:
                    timeFormat = "yyyy_MM_dd";
                    break;
                case 0:
                    timeFormat = "yyyyMM_dd";
                    break;
                case 8:
                    timeFormat = "yyyy年MM月dd日";
                    break;
                case 1:
                    timeFormat = "yyMMdd";
                    break;
            }
        }

        private async void button_Group_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectFolderPath.Equals(""))
                {
                    MessageBox.Show("Please select a folder first!");
                    return;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(selectFolderPath);
                FileInfo[] files = directoryInfo.GetFiles();
                if (files.Length == 0)
                {
                    MessageBox.Show("There are no file in files folder!");
                    return;
                }

                statusLabel.Text = "Start";
                List<FileInfo> meetcond_filelist = new List<FileInfo>();
                List<string> meetcond_yyyyMMddlist = new List<string>();
                // Three date forms are tried in a fixed order: dashed first, then dotted, then
                // eight plain digits. A name holding more than one form uses the first that
                // matches in that order.
                Regex dashedRegex = new Regex("\\d{4}-\\d{2}-\\d{2}");
                Regex dottedRegex = new Regex("\\d{4}\\.\\d{2}\\.\\d{2}");
                Regex digitsRegex = new Regex("\\d{8}");
                string containStr = string.Empty;
                if (radioButton_ContrainStr.Checked)
                {
                    containStr = textBox_ContrainStr.Text.Trim();
                }

                foreach (FileInfo fileInfo in files)
                {
                    string name = fileInfo.Name;
                    if (!name.Contains(containStr))
                    {
                        continue;
                    }

                    // All three regexes run on every name, even though only the first success is
                    // used.
                    Match dashedMatch = dashedRegex.Match(name);
                    Match dottedMatch = dottedRegex.Match(name);
                    Match digitsMatch = digitsRegex.Match(name);
                    string dateText;
                    if (dashedMatch.Success)
                    {
                        dateText = name.Substring(dashedMatch.Index, dashedMatch.Length);
                    }
                    else if (dottedMatch.Success)
                    {
                        dateText = name.Substring(dottedMatch.Index, dottedMatch.Length);
                    }
                    else if (digitsMatch.Success)
                    {
                        dateText = name.Substring(digitsMatch.Index, digitsMatch.Length);
                    }
                    else
                    {
                        continue;
                    }

                    // Only the plain-digit match has length 8. It is turned into dashed form
                    // before parsing, so "20210304" becomes "2021-03-04".
                    if (dateText.Length == 8)
                    {
                        dateText = dateText.Substring(0, 4) + "-" + dateText.Substring(4, 2) + "-" + dateText.Substring(6, 2);
                    }

                    DateTime date;
                    // Parsing drops impossible dates: "20211399" becomes "2021-13-99" and is
                    // skipped. The dotted form goes to TryParse as it is, so parsing follows the
                    // current culture.
                    if (!DateTime.TryParse(dateText, out date))
                    {
                        continue;
                    }

                    meetcond_filelist.Add(fileInfo);
                    // Every accepted date is stored as an eight-character yyyyMMdd key, and the
                    // folder names below are cut from these keys.
                    meetcond_yyyyMMddlist.Add(date.ToString("yyyyMMdd"));
                }

                MessageBox.Show("Total files: " + files.Length + ", matched files: " + meetcond_filelist.Count + ".");
                if (meetcond_filelist.Count == 0)
                {
                    return;
                }

                button_ChangeTime.Enabled = false;
                button_SelectFolder.Enabled = false;
                com_timeformat_select.Enabled = false;
                radioButton_All.Enabled = false;
                radioButton_ContrainStr.Enabled = false;
                textBox_ContrainStr.Enabled = false;
                button_Group.Enabled = false;
                radioButtonYear.Enabled = false;
                radioButtonMonth.Enabled = false;
                radioButtonDay.Enabled = false;

                // The three checks run one after another, and the radio buttons share a panel, so
                // at most one applies. If none were checked, the name would stay empty and copies
                // would go straight into Static.
                string folderFormat = "";
                if (radioButtonYear.Checked)
                {
                    folderFormat = "yyyy";
                }

                if (radioButtonMonth.Checked)
                {
                    folderFormat = "yyyyMM";
                }

                if (radioButtonDay.Checked)
                {
                    folderFormat = "yyyyMMdd";
                }

                await Task.Factory.StartNew(delegate
                {
                    string staticFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Static");
                    // MessageBox.Show runs on the UI thread, and Invoke waits for it to return.
                    // Copying therefore does not start until the user closes the box that shows
                    // the Static path.
                    Invoke(new Action(delegate
                    {
                        MessageBox.Show(staticFolder);
                    }));
                    if (!Directory.Exists(staticFolder))
                    {
                        Directory.CreateDirectory(staticFolder);
                    }

                    List<string> folderList = new List<string>();
                    // This gathers the distinct day keys. Several days can give the same year or
                    // month folder, and the Exists check below skips those already made.
                    for (int i = 0; i < meetcond_yyyyMMddlist.Count; i++)
                    {
                        if (!folderList.Contains(meetcond_yyyyMMddlist[i]))
                        {
                            folderList.Add(meetcond_yyyyMMddlist[i]);
                        }
                    }

                    for (int j = 0; j < folderList.Count; j++)
                    {
                        string folderName = "";
                        if (folderFormat.Equals("yyyy"))
                        {
                            // A prefix of the key gives the folder: for "20210304", Year gives
                            // "2021", Month gives "202103" and Day gives "20210304".
                            folderName = folderList[j].Substring(0, 4);
                        }

                        if (folderFormat.Equals("yyyyMM"))
                        {
                            folderName = folderList[j].Substring(0, 6);
                        }

                        if (folderFormat.Equals("yyyyMMdd"))
                        {
                            folderName = folderList[j].Substring(0, 8);
                        }

                        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Static", folderName);
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }

                    int Index = 0;
                    while (Index < meetcond_filelist.Count)
                    {
                        string dateText = meetcond_yyyyMMddlist[Index];
                        string fileName = meetcond_filelist[Index].Name;
                        string folderName = "";
                        if (folderFormat.Equals("yyyy"))
                        {
                            folderName = dateText.Substring(0, 4);
                        }

                        if (folderFormat.Equals("yyyyMM"))
                        {
                            folderName = dateText.Substring(0, 6);
                        }

                        if (folderFormat.Equals("yyyyMMdd"))
                        {
                            folderName = dateText.Substring(0, 8);
                        }

                        // The folder name is worked out again per file, with the same prefix rule
                        // used when the folders were made, so every destination already exists.
                        string destFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Static", folderName) + Path.DirectorySeparatorChar + fileName;
                        // Files are copied, not moved, so the originals stay in the chosen folder.
                        // The overwrite flag replaces any same-named file left in that subfolder
                        // by an earlier run.
                        meetcond_filelist[Index].CopyTo(destFileName, true);

                        if (Index % 50 == 0)
                        {
                            Invoke(new Action(delegate
                            {
                                statusLabel.Text = "Count " + Index + " / " + meetcond_filelist.Count;
                            }));
                        }

                        if (Index == meetcond_filelist.Count - 1)
                        {
                            Invoke(new Action(delegate
                            {
                                statusLabel.Text = "Count " + meetcond_filelist.Count + " / " + meetcond_filelist.Count;
                            }));
                        }

                        Index++;
                    }

                    // GroupFinished is sent to the UI thread to report the result, open the Static
                    // folder and re-enable the controls.
                    Invoke(new Action(GroupFinished));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Change failed, the details is " + ex.Message);
                button_ChangeTime.Enabled = true;
                button_SelectFolder.Enabled = true;
                com_timeformat_select.Enabled = true;
                radioButton_All.Enabled = true;
                radioButton_ContrainStr.Enabled = true;
                textBox_ContrainStr.Enabled = true;
                button_Group.Enabled = true;
                radioButtonYear.Enabled = true;
                radioButtonMonth.Enabled = true;
                radioButtonDay.Enabled = true;
            }
        }

        private void RenameFinished()
        {
            // This re-enables the same seven controls that the Rename handler disabled. The
            // grouping radio buttons were never disabled by Rename, so they are not touched here.
            MessageBox.Show("Rename finished!");
            button_ChangeTime.Enabled = true;
            button_SelectFolder.Enabled = true;
            com_timeformat_select.Enabled = true;
            radioButton_All.Enabled = true;
            radioButton_ContrainStr.Enabled = true;
            textBox_ContrainStr.Enabled = true;
            button_Group.Enabled = true;
        }

        private void GroupFinished()
        {
            MessageBox.Show("Finish,the result is adding to folder Static");
            // This path is built the same way as in the Group task, so the folder opened is the
            // one the copies went to.
            string staticFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Static");
            // Windows opens a folder through its shell; elsewhere (Mono) xdg-open hands it to the desktop.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Process.Start(staticFolder);
            }
            else
            {
                Process.Start("xdg-open", "\"" + staticFolder + "\"");
            }

            // This restores all ten controls that the Group handler disabled before its task
            // started.
            button_ChangeTime.Enabled = true;
            button_SelectFolder.Enabled = true;
            com_timeformat_select.Enabled = true;
            radioButton_All.Enabled = true;
            radioButton_ContrainStr.Enabled = true;
            textBox_ContrainStr.Enabled = true;
            button_Group.Enabled = true;
            radioButtonYear.Enabled = true;
            radioButtonMonth.Enabled = true;
            radioButtonDay.Enabled = true;
        }
    }
}
