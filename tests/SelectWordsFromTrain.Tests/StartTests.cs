/*
 * Checks that the program refuses to run without a valid grant. The grant check returns false on
 * bad input, and starting the program without a grant shows one message and opens no form.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelectWordsFromTrain.Tests
{
    public class StartTests
    {
        [Fact]
        public void AuthorizationRefusesMissingAndUngrantedValues()
        {
            Assert.False(VerifyClass.DecryptSoftOpenInfo(null));
            Assert.False(VerifyClass.DecryptSoftOpenInfo(new VerifyClass().CryptoSoftOpenInfo(false)));
            // Text that is not base64 gives false rather than an exception.
            Assert.False(VerifyClass.DecryptSoftOpenInfo("not base64"));
        }

        [Fact]
        public void StartWithoutAuthorizationTellsTheUserAndOpensNoWindow()
        {
            var texts = FormDriver.MessagesOf(() =>
                typeof(frmSelWordsFromTrain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));

            Assert.Equal(new[] { "未通过授权验证，请从启动器打开本程序！" }, texts);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is frmSelWordsFromTrain);
        }
    }
}
