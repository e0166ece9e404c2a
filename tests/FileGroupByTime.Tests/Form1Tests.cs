using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FileGroupByTime.Tests
{
    /// <summary>
    /// Each test gets its own temporary source folder and a fresh Form1. Group always writes under
    /// the shared Static folder, which is therefore removed before each test.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private readonly string folder;
        private readonly string staticFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Static");
        private readonly RunningForm app;

        public Form1Tests()
        {
            // A new Guid per test keeps repeated or overlapping runs from sharing files.
            folder = Path.Combine(Path.GetTempPath(), "FileGroupByTime.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // With no desktop set, xdg-open (which Group calls) hands Static to $BROWSER; start none.
            Environment.SetEnvironmentVariable("BROWSER", "true");
            if (Directory.Exists(staticFolder))
            {
                Directory.Delete(staticFolder, true);
            }

            app = new RunningForm();
        }

        public void Dispose()
        {
            app.Dispose();
            Directory.Delete(folder, true);
        }

        private void AddFiles(params string[] names)
        {
            foreach (string name in names)
            {
                File.WriteAllText(Path.Combine(folder, name), name);
            }
        }

        private string[] Names()
        {
            // Ordinal order keeps the arrays compared in the tests independent of the current
            // culture.
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Builds the epoch the same way Form1 does, so the expected names hold in any time zone.
        /// </summary>
        private static string LocalDate(long seconds, string format = "yyyyMMdd")
        {
            return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(seconds).ToString(format);
        }

        private void AssertControlsEnabled()
        {
            string[] names = { "button_SelectFolder", "button_ChangeTime", "button_Group", "com_timeformat_select", "radioButton_All", "radioButtonYear", "radioButtonMonth", "radioButtonDay" };
            // The closed message box hands back to the code after it a moment later.
            DateTime deadline = DateTime.Now.AddSeconds(10);
            string disabled;
            // Enabled is read on the UI thread through Ui, and polling repeats until every control
            // is on or ten seconds pass.
            while ((disabled = app.Ui(() => names.FirstOrDefault(n => !app.Find<Control>(n).Enabled))) != null && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }

            Assert.True(disabled == null, disabled + " stays disabled");
        }

        [Fact]
        public void Start_ShowsDefaults()
        {
            Assert.Equal("File Group By Time", app.Ui(() => app.Form.Text));
            Assert.NotNull(app.Ui(() => app.Form.Icon));
            Assert.Equal("年-月-日", app.Ui(() => app.Find<ComboBox>("com_timeformat_select").SelectedItem));
            Assert.True(app.Ui(() => app.Find<RadioButton>("radioButton_All").Checked));
            Assert.True(app.Ui(() => app.Find<RadioButton>("radioButtonMonth").Checked));
            Assert.False(app.Ui(() => app.Find<TextBox>("textBox_ContrainStr").Enabled));
            Assert.False(app.Ui(() => app.Find<Button>("button_ChangeTime").Enabled));
            Assert.False(app.Ui(() => app.Find<Button>("button_Group").Enabled));
        }

        [Fact]
        public void SelectPath_OkEnablesRenameAndGroup()
        {
            app.Click("button_SelectFolder");
            Assert.Equal("Please select a file path", app.AcceptFolderDialog());
            Assert.StartsWith("Please note that the selected folder path is ", app.CloseMessage());
            Assert.True(app.Ui(() => app.Find<Button>("button_ChangeTime").Enabled));
            Assert.True(app.Ui(() => app.Find<Button>("button_Group").Enabled));
        }

        [Fact]
        public void Rename_ReplacesUnixTimeWithLocalDate()
        {
            // With no "DD" in the default format, the 13-digit name is matched on its first ten
            // digits, so "123" stays after the date.
            AddFiles("IMG_1684310400_x.jpg", "VID_1684310400123.mp4", "readme.txt");
            app.SetFolder(folder);

            app.Click("button_ChangeTime");
            Assert.Equal("Total files: 3, matched files: 2.", app.CloseMessage());
            Assert.Equal("Rename finished!", app.CloseMessage());

            string date = LocalDate(1684310400);
            Assert.Equal(new[] { "IMG_" + date + "_x.jpg", "VID_" + date + "123.mp4", "readme.txt" }, Names());
            Assert.Equal("Count 2 / 2", app.Ui(() => ((ToolStripStatusLabel)app.Find<StatusStrip>("statusStrip1").Items[0]).Text));
            AssertControlsEnabled();

            // "年/月/日" must give a file name, not a path into subfolders.
            app.Ui(() => app.Find<ComboBox>("com_timeformat_select").SelectedIndex = 6);
            Array.ForEach(Directory.GetFiles(folder), File.Delete);
            AddFiles("DOC_1684310400.txt");
            app.Click("button_ChangeTime");
            Assert.Equal("Total files: 1, matched files: 1.", app.CloseMessage());
            Assert.Equal("Rename finished!", app.CloseMessage());
            Assert.Equal(new[] { "DOC_" + LocalDate(1684310400, "yyyy-MM-dd") + ".txt" }, Names());
        }

        [Fact]
        public void Rename_TakenName_ShowsFailureAndEnablesControls()
        {
            // These differ by one second and share the default yyyyMMdd date, so the second move
            // meets a name already taken and the task throws.
            AddFiles("A_1684310400.jpg", "A_1684310401.jpg");
            app.SetFolder(folder);

            app.Click("button_ChangeTime");
            Assert.Equal("Total files: 2, matched files: 2.", app.CloseMessage());
            Assert.StartsWith("Change failed, the details is ", app.CloseMessage());
            AssertControlsEnabled();
            Assert.Equal(2, Names().Length);
        }

        [Fact]
        public void Rename_FiltersByCustominStrAndSkipsNamesWithoutTime()
        {
            AddFiles("IMG_1684310400_a.jpg", "DOC_1684310400_b.txt", "IMG_no_time.jpg");
            app.SetFolder(folder);
            app.Ui(() => app.Find<RadioButton>("radioButton_ContrainStr").Checked = true);
            Assert.True(app.Ui(() => app.Find<TextBox>("textBox_ContrainStr").Enabled));
            // The surrounding spaces are trimmed away, so only the IMG file passes the filter.
            app.Ui(() => app.Find<TextBox>("textBox_ContrainStr").Text = " IMG ");

            app.Click("button_ChangeTime");
            Assert.Equal("Total files: 3, matched files: 1.", app.CloseMessage());
            Assert.Equal("Rename finished!", app.CloseMessage());
            Assert.Equal(new[] { "DOC_1684310400_b.txt", "IMG_" + LocalDate(1684310400) + "_a.jpg", "IMG_no_time.jpg" }, Names());

            // The renamed file now holds only eight digits and the other has none, so the All
            // filter finds no match and nothing changes.
            app.Ui(() => app.Find<RadioButton>("radioButton_All").Checked = true);
            File.Delete(Path.Combine(folder, "DOC_1684310400_b.txt"));
            string[] before = Names();
            app.Click("button_ChangeTime");
            Assert.Equal("Total files: 2, matched files: 0.", app.CloseMessage());
            Assert.Equal(before, Names());
        }

        [Fact]
        public void Group_Month_CopiesDatedFilesIntoStatic()
        {
            // Dashed, dotted and eight-digit dates match. 20220230 fails TryParse and "none.txt"
            // has no date, which leaves three matches.
            AddFiles("IMG_2023-05-17_a.jpg", "scan.2021.12.01.pdf", "note20220228.txt", "photo20220230.png", "none.txt");
            app.SetFolder(folder);

            app.Click("button_Group");
            Assert.Equal("Total files: 5, matched files: 3.", app.CloseMessage());
            // The second message is the Static path shown from inside the task.
            Assert.Equal(staticFolder, app.CloseMessage());
            Assert.Equal("Finish,the result is adding to folder Static", app.CloseMessage());
            AssertControlsEnabled();

            Assert.True(File.Exists(Path.Combine(staticFolder, "202305", "IMG_2023-05-17_a.jpg")));
            Assert.True(File.Exists(Path.Combine(staticFolder, "202112", "scan.2021.12.01.pdf")));
            Assert.True(File.Exists(Path.Combine(staticFolder, "202202", "note20220228.txt")));
            Assert.Equal(3, Directory.GetFiles(staticFolder, "*", SearchOption.AllDirectories).Length);
            // The source folder still holds all five files, because Group copies rather than
            // moves.
            Assert.Equal(5, Names().Length);
        }

        [Fact]
        public void Group_Year_PutsOneYearInOneFolder()
        {
            // Two dates in the same year share one year folder.
            AddFiles("a_2022-01-05.jpg", "b_20221130.jpg");
            app.SetFolder(folder);
            app.Ui(() => app.Find<RadioButton>("radioButtonYear").Checked = true);

            app.Click("button_Group");
            Assert.Equal("Total files: 2, matched files: 2.", app.CloseMessage());
            Assert.Equal(staticFolder, app.CloseMessage());
            Assert.Equal("Finish,the result is adding to folder Static", app.CloseMessage());

            Assert.Equal(new[] { Path.Combine(staticFolder, "2022") }, Directory.GetDirectories(staticFolder));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(staticFolder, "2022")).Length);
        }

        [Fact]
        public void Group_FolderTakenByFile_ShowsFailureAndEnablesControls()
        {
            Directory.CreateDirectory(staticFolder);
            // A file named like the month folder makes Directory.Exists false, so CreateDirectory
            // throws inside the task.
            File.WriteAllText(Path.Combine(staticFolder, "202305"), "");
            AddFiles("IMG_2023-05-17_a.jpg");
            app.SetFolder(folder);

            app.Click("button_Group");
            Assert.Equal("Total files: 1, matched files: 1.", app.CloseMessage());
            Assert.Equal(staticFolder, app.CloseMessage());
            Assert.StartsWith("Change failed, the details is ", app.CloseMessage());
            AssertControlsEnabled();
        }
    }

    /// <summary>
    /// Shows Form1 on an STA thread with a message loop, as Program does, and answers its dialogs. Under Mono
    /// a message box is a form in Application.OpenForms that keeps its text in msgbox_text. The synchronization
    /// context that await resumes on posts to the first thread that used it, and Application.Run(form) does not
    /// always return after the form closes, so one loop on one thread serves every test's form.
    /// </summary>
    internal sealed class RunningForm : IDisposable
    {
        /// <summary>
        /// Static, so every test's form shares one UI thread and one message loop.
        /// </summary>
        private static readonly Control uiThread = StartUiThread();
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private readonly List<Form> answered = new List<Form>();

        public Form1 Form { get; private set; }

        public RunningForm()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            uiThread.BeginInvoke(new Action(() =>
            {
                Form = new Form1();
                Form.Shown += delegate { shown.Set(); };
                Form.FormClosed += delegate { closed.Set(); };
                Form.Show();
            }));
            Assert.True(shown.WaitOne(30000), "Form1 was not shown");
        }

        private static Control StartUiThread()
        {
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(delegate()
            {
                control = new Control();
                // Creating the handle lets BeginInvoke target this thread before any form exists.
                control.CreateControl();
                ready.Set();
                // A loop with no main form keeps running after each test's form closes.
                Application.Run();
            });
            // A background thread does not keep the test process alive once the tests finish.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public T Ui<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        public void SetFolder(string path)
        {
            // Sets the private field directly to skip the folder dialog, then enables the buttons
            // as a chosen folder would.
            typeof(Form1).GetField("selectFolderPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, path);
            Ui(() => Find<Button>("button_ChangeTime").Enabled = Find<Button>("button_Group").Enabled = true);
        }

        public void Click(string name)
        {
            // BeginInvoke, because the click opens modal message boxes. Invoke would block until
            // they close, and only this thread can close them.
            Form.BeginInvoke(new Action(() => Find<Button>(name).PerformClick()));
        }

        public string AcceptFolderDialog()
        {
            return Answer("DialogForm", dialog => dialog.Controls.OfType<Label>().Single().Text);
        }

        public string CloseMessage()
        {
            return Answer("MessageBoxForm", box => (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
        }

        private string Answer(string typeName, Func<Form, string> read)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < deadline)
            {
                string text = Ui(() =>
                {
                    // Boxes already answered are skipped, so one that is clicked but still visible
                    // is not read twice.
                    Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible && !answered.Contains(f));
                    if (open == null)
                    {
                        return null;
                    }

                    answered.Add(open);
                    string shownText = read(open);
                    open.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    return shownText;
                });
                if (text != null)
                {
                    return text;
                }

                Thread.Sleep(100);
            }

            throw new TimeoutException("No " + typeName + " was shown");
        }

        public void Dispose()
        {
            uiThread.BeginInvoke(new Action(() =>
            {
                // Forms are closed newest first, so any open message box goes before Form1.
                foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    open.Close();
                }
            }));
            // Waits up to ten seconds for Form1's FormClosed before the next test starts.
            closed.WaitOne(10000);
        }
    }
}
