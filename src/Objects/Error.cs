/*
 * Shows a message box as soon as an Error is built, and verify builds one when its condition is
 * false.
 */
using System.Windows.Forms;

namespace DialogueEngine.Objects
{
    public class Error
    {
        public Error()
        {
            MessageBox.Show("Error");
        }

        public Error(string s)
        {
            MessageBox.Show("Error" + s);
        }

        public static void verify(bool b) {
            if (!b) new Error();
        }
    }
}
