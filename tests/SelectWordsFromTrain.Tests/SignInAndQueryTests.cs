using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelectWordsFromTrain.Tests
{
    public class SignInAndQueryTests
    {
        [Fact]
        public void SignInTakesTheBrowsersCookieAndTokenThenOpensQueryAndExport()
        {
            using (new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            {
                driver.SignIn();

                Assert.Matches("^cookie2=[0-9a-f]{32}$", driver.Get<string>("cookie"));
                Assert.Matches("^[0-9a-f]{32}$", driver.Get<string>("token"));
                Assert.False(driver.Get<Button>("btnLogin").Visible);
                Assert.False(driver.Get<WebBrowser>("weblogin").Visible);
                Assert.True(driver.Get<PictureBox>("picStart").Enabled);
                Assert.True(driver.Get<PictureBox>("picExport").Visible);
            }
        }

        [Fact]
        public void SignInBeforeThePlatformsPageLoadsAsksToWaitAndChangesNothing()
        {
            using (FormDriver driver = new FormDriver())
            {
                WebBrowser browser = driver.Get<WebBrowser>("weblogin");
                Assert.True(FormDriver.WaitFor(() => browser.Document != null));

                var texts = FormDriver.MessagesOf(() => FormDriver.Click(driver.Get<Button>("btnLogin")));

                Assert.Equal(new[] { "页面加载需要一点时间，请耐心等候！若未登陆请登陆后再操作，谢谢！" }, texts);
                Assert.True(driver.Get<Button>("btnLogin").Visible);
                Assert.False(driver.Get<PictureBox>("picStart").Enabled);
                Assert.Equal("", driver.Get<string>("token"));
            }
        }

        [Fact]
        public void QueryFillsTheGridWithPcOrWirelessFiguresOfKnownKeywords()
        {
            using (new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            {
                driver.SignIn();
                var texts = FormDriver.MessagesOf(() => FormDriver.Click(driver.Get<PictureBox>("picStart")));
                // Starting before a category is chosen gives one message and no grid rows.
                Assert.Equal(new[] { "请先选择类目！" }, texts);

                driver.Get<ComboBox>("cbOne").SelectedIndex = 0;
                driver.Query();
                Assert.Equal(new[] { new[] { "雪纺长裙", "15230", "812", "5.3%", "1.3%", "46", "￥15.87" } }, driver.Rows());

                driver.Get<RadioButton>("rbWx").Checked = true;
                driver.Get<ComboBox>("cbOne").SelectedIndex = 0;
                driver.Query();
                // With rbWx checked the last six numbers are used instead, so 708, 256 and 590
                // become 7.1%, 2.6% and ￥5.90.
                Assert.Equal(new[] { new[] { "手机壳", "88012", "6230", "7.1%", "2.6%", "188", "￥5.90" } }, driver.Rows());
            }
        }

        [Fact]
        public void TimeRangeAsksForTheDatesOfYesterdayTheDayBeforeOrThePastWeek()
        {
            using (PlatformStandIn platform = new PlatformStandIn())
            using (FormDriver driver = new FormDriver())
            {
                driver.SignIn();
                driver.Get<ComboBox>("cbOne").SelectedIndex = 0;
                foreach (var range in new[] { Tuple.Create("昨天", -1, -1), Tuple.Create("前天", -2, -2), Tuple.Create("过去一周", -7, -1) })
                {
                    driver.Get<ComboBox>("cbTime").SelectedItem = range.Item1;
                    driver.Query();
                    string asked = "&startDate=" + DateTime.Now.AddDays(range.Item2).ToString("yyyy-MM-dd")
                        + "&endDate=" + DateTime.Now.AddDays(range.Item3).ToString("yyyy-MM-dd") + "&perspectiveType=2";
                    Assert.Contains(asked, platform.Log.ToString().Split('\n').Last(line => line.Contains("getNetworkPerspective")));
                }
            }
        }
    }
}
