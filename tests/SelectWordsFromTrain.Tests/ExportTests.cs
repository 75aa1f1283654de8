/*
 * Drives the form's export picture box through a save dialog and checks the file it writes. Also
 * checks the refusal when another handle holds the file open, and the message shown when the grid
 * is empty.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SelectWordsFromTrain.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportWritesTheHeaderAndTheGridsRowsToTheChosenFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            using (new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            {
                driver.SignIn();
                driver.Get<ComboBox>("cbOne").SelectedIndex = 0;
                driver.Query();

                // The save dialog opens before any message box, so its title comes first in the
                // texts.
                var texts = FormDriver.MessagesOf(() => FormDriver.Click(driver.Get<PictureBox>("picExport")), file);

                Assert.Equal("保存为CSV(逗号分隔)文件", texts[0]);
                Assert.Equal("导出成功!", texts[texts.Count - 1]);
                // The file is read back with the system's default ANSI code page (GetEncoding(0)),
                // the encoding the file is expected to be written in.
                Assert.Equal(new[] { "关键词,展现指数,点击指数,点击率,转化率,竞争度,市场均价", "雪纺长裙,15230,812,5.3%,1.3%,46,￥15.87" },
                    File.ReadAllLines(file, Encoding.GetEncoding(0)));
                File.Delete(file);
            }
        }

        [Fact]
        public void ExportRefusesAFileThatIsHeldOpen()
        {
            string file = Path.GetTempFileName();
            using (new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                driver.SignIn();
                driver.Get<ComboBox>("cbOne").SelectedIndex = 0;
                driver.Query();

                var texts = FormDriver.MessagesOf(() => FormDriver.Click(driver.Get<PictureBox>("picExport")), file);

                Assert.Equal("先关闭重名的文件，再尝试导出数据", texts[texts.Count - 1]);
            }
            // GetTempFileName created the file empty, so a length of 0 shows that nothing was
            // written.
            Assert.Equal(0, new FileInfo(file).Length);
            File.Delete(file);
        }

        [Fact]
        public void ExportOfAnEmptyGridSaysThereIsNothingToExport()
        {
            using (new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            {
                driver.SignIn();

                var texts = FormDriver.MessagesOf(() => FormDriver.Click(driver.Get<PictureBox>("picExport")), "unused.csv");

                // No dialog title appears among the texts, so no save dialog opened.
                Assert.Equal(new[] { "当前没有可导出的数据！" }, texts);
                Assert.False(File.Exists("unused.csv"));
            }
        }
    }
}
