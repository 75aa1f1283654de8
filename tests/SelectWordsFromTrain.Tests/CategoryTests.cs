/*
 * Seeds the words table with five rows, then checks that the form's four combo boxes list distinct
 * values level by level, each narrowed by the choices above it. Choosing wireless lists only the
 * rows whose last column is '1'.
 */
using System.Windows.Forms;
using Xunit;

namespace SelectWordsFromTrain.Tests
{
    public class CategoryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the table is emptied and refilled before
        /// every one.
        /// </summary>
        public CategoryTests()
        {
            DBHelper db = new DBHelper();
            db.ExecuteNonQuery("delete from words");
            db.ExecuteNonQuery("insert into words values('女装','连衣裙','长裙','雪纺','雪纺长裙','0')");
            db.ExecuteNonQuery("insert into words values('女装','连衣裙','短裙','牛仔','牛仔短裙','0')");
            db.ExecuteNonQuery("insert into words values('女装','T恤','短袖','纯棉','纯棉T恤','0')");
            db.ExecuteNonQuery("insert into words values('男装','衬衫','长袖','纯棉','纯棉衬衫','0')");
            db.ExecuteNonQuery("insert into words values('手机','配件','手机壳','硅胶','硅胶手机壳','1')");
        }

        [Fact]
        public void LevelsFillFromTheWordsTableForPcAndWireless()
        {
            using (FormDriver driver = new FormDriver())
            {
                ComboBox one = driver.Get<ComboBox>("cbOne");
                ComboBox two = driver.Get<ComboBox>("cbTwo");
                ComboBox three = driver.Get<ComboBox>("cbThree");
                ComboBox four = driver.Get<ComboBox>("cbFour");

                Assert.Equal(new[] { "女装", "男装" }, FormDriver.Items(one));
                Assert.Equal(-1, one.SelectedIndex);

                one.SelectedIndex = 0;
                // The two 连衣裙 rows give a single item, because each value is listed once.
                Assert.Equal(new[] { "连衣裙", "T恤" }, FormDriver.Items(two));
                two.SelectedIndex = 0;
                Assert.Equal(new[] { "长裙", "短裙" }, FormDriver.Items(three));
                three.SelectedIndex = 1;
                // Only the 牛仔短裙 row has both 连衣裙 and 短裙.
                Assert.Equal(new[] { "牛仔" }, FormDriver.Items(four));

                driver.Get<RadioButton>("rbWx").Checked = true;
                Assert.Equal(new[] { "手机" }, FormDriver.Items(one));
            }
        }
    }
}
