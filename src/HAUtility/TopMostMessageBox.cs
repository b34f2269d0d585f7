using System.Windows.Forms;

namespace HAUtility.Util
{
    /// <summary>
    /// A message box owned by a hidden top-most form, so it shows above every other window.
    /// </summary>
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string message)
        {
            using (Form owner = new Form { TopMost = true, ShowInTaskbar = false })
            {
                return MessageBox.Show(owner, message);
            }
        }
    }
}
