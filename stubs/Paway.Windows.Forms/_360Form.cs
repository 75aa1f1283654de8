// Stand-in for the Paway.Windows.Forms library, which no package registry serves: only the base class
// that frmSelWordsFromTrain derives from. The form calls no member of its own, so it adds none to Form.
namespace Paway.Windows.Forms
{
    public class _360Form : System.Windows.Forms.Form
    {
    }
}
