using System.Drawing;
using System.Windows.Forms;

namespace Utils.UI {
	//-------------------------------------------------------------=======
	// A small window with a progress bar for work done on the UI thread.
	public class ProgressForm:Form {
		private ProgressBar bar_=new ProgressBar();

		public ProgressForm() {
			ClientSize=new Size(400,40);
			FormBorderStyle=FormBorderStyle.FixedToolWindow;
			StartPosition=FormStartPosition.CenterScreen;
			bar_.Dock=DockStyle.Fill;
			Controls.Add(bar_);
		}
		public void SetRange(int min,int max) {
			bar_.Minimum=min;
			bar_.Maximum=max;
		}
		/// <summary>
		/// Paints at once, since the caller's loop keeps the message loop waiting.
		/// </summary>
		public void SetProgress(int n) {
			bar_.Value=n;
			Refresh();
		}
		public void Stop() {
			Close();
		}
	}
}
