using System.Drawing;
using System.Windows.Forms;

namespace SplashScreenControl
{
    /// <summary>
    /// Borderless start-up window with one line of commentary. The last one created is the
    /// current splash that SetCommentaryString writes to.
    /// </summary>
    public class SplashScreen : Form
    {
        static SplashScreen current;
        Label commentary = new Label();

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(360, 60);
            BackColor = Color.WhiteSmoke;
            commentary.Dock = DockStyle.Fill;
            commentary.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(commentary);
            current = this;
        }

        /// <summary>
        /// Callers are busy on the UI thread, so the pending window events are handled here and the
        /// label is repainted at once. Without an open splash this does nothing.
        /// </summary>
        public static void SetCommentaryString(string text)
        {
            if (current == null || current.IsDisposed)
            {
                return;
            }
            current.commentary.Text = text;
            Application.DoEvents();
        }
    }
}
