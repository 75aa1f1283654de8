using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelectWordsFromTrain.Tests
{
    /// <summary>
    /// Drives the form as a user would, from the test's thread: it is created behind the start-up
    /// authorization, as Program.Main does once the launcher's value is accepted.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public readonly frmSelWordsFromTrain Form;

        public FormDriver()
        {
            // As the start command does: Mono's WebBrowser runs on the browser stand-in.
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form = new frmSelWordsFromTrain();
            Form.Show();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(frmSelWordsFromTrain).GetField(name, Private).GetValue(Form);
        }

        /// <summary>
        /// Raises the control's Click event, as a click on it does.
        /// </summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", Private).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Waits for the browser's page, then clicks 登录成功后点击我.
        /// </summary>
        public void SignIn()
        {
            WebBrowser browser = Get<WebBrowser>("weblogin");
            Assert.True(WaitFor(() => browser.Document != null && browser.Document.Body.InnerText.Contains("账号")));
            Click(Get<Button>("btnLogin"));
        }

        /// <summary>
        /// Clicks 查询 and waits for 查询完成！.
        /// </summary>
        public void Query()
        {
            Label info = Get<Label>("lblInfo");
            info.Text = "";
            Click(Get<PictureBox>("picStart"));
            Assert.True(WaitFor(() => info.Text == "查询完成！"));
        }

        public List<string[]> Rows()
        {
            return Get<DataGridView>("dgvWords").Rows.Cast<DataGridViewRow>()
                .Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)).ToArray()).ToList();
        }

        public static List<string> Items(ComboBox box)
        {
            return box.Items.Cast<object>().Select(box.GetItemText).ToList();
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds or ten seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Runs the action and answers every message box that it shows with its first button (OK,
        /// Yes), returning their texts. A file dialog gets saveAs typed as the file name and its
        /// Save button clicked, or is cancelled where saveAs is null; its title joins the texts.
        /// Clicks are posted, since a timer doesn't tick again while its handler runs.
        /// </summary>
        public static List<string> MessagesOf(Action action, string saveAs = null)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList())
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add((string)Field(open, "msgbox_text"));
                        open.BeginInvoke((MethodInvoker)((Button[])Field(open, "buttons"))[0].PerformClick);
                    }
                    else if (open.GetType().Name == "DialogForm")
                    {
                        FileDialog dialog = (FileDialog)Field(open, "owner");
                        texts.Add(dialog.Title);
                        if (saveAs == null)
                        {
                            open.Close();
                            continue;
                        }
                        ((ComboBox)Field(dialog, "fileNameComboBox")).Text = saveAs;
                        open.BeginInvoke((MethodInvoker)((Button)Field(dialog, "openSaveButton")).PerformClick);
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Private);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
