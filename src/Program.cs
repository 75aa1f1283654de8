using System;
using System.Windows.Forms;

namespace SelectWordsFromTrain
{
    static class Program
    {
        /// <summary>
        /// The launcher hands over its authorization as the first argument; without a valid one the
        /// program tells the user and exits.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!VerifyClass.DecryptSoftOpenInfo(args.Length > 0 ? args[0] : null))
            {
                MessageBox.Show("未通过授权验证，请从启动器打开本程序！", "提示");
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmSelWordsFromTrain());
        }
    }
}
