/*
 * Runs a caller-supplied handler on a BackgroundWorker while a modal form shows progress, then
 * hands the worker's completion arguments back to the caller. MyStart creates the chosen subclass
 * by reflection and passes in the start info before showing it; Load starts the worker and the
 * icon timer only when that info is set. Progress reports flow as WorkState objects into the
 * overridable WriteReport, and completion stores Result, calls Finish and closes the form when
 * AutoClose is set. A user close is refused while the worker runs and becomes a confirmed cancel
 * request only when CanCancel is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Library.Dialogs;

namespace Library.ProgressForms
{
	public class ProgressFormBase:XtraForm

	{
		private IContainer components;

		private BackgroundWorker bw;

		private Timer ti;

		private WorkStartInfo _StartInfo;

		private bool _ShowSecondIcon;

		/// <summary>
		/// Set once the worker has completed; from then on FormClosing lets every close through.
		/// </summary>
		private bool _IsSystemCall;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			bw = new BackgroundWorker();
			ti = new Timer(components);
			SuspendLayout();
			// 
			// bw
			// 
			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;
			bw.DoWork += bw_DoWork;
			bw.RunWorkerCompleted += bw_RunWorkerCompleted;
			bw.ProgressChanged += bw_ProgressChanged;
			// 
			// ti
			// 
			ti.Interval = 1000;
			ti.Tick += ti_Tick;
			// 
			// ProgressFormBase
			// 
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ProgressFormBase";
			StartPosition = FormStartPosition.CenterParent;
			Load += ProgressForm_Load;
			FormClosing += ProgressFormBase_FormClosing;
			ResumeLayout(false);
		}

		protected ProgressFormBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The worker's completion arguments (result, error or cancelled flag); null until
		/// RunWorkerCompleted runs, and returned by MyStart.
		/// </summary>
		protected RunWorkerCompletedEventArgs Result { get; private set; }

		private void ProgressForm_Load(object sender, EventArgs e)
		{
			if(_StartInfo == null)
			{
				return;
			}

			Icon = ResGlobal.Progress1;

			Text = _StartInfo.FormTitle;

			bw.RunWorkerAsync(_StartInfo.Argument);

			ti.Start();
		}

		private void bw_DoWork(object sender, DoWorkEventArgs e)
		{
			var dwp = new WorkArgs(bw, e.Argument, _StartInfo.CanCancel);

			_StartInfo.Handler(dwp);

			// The handler may return after CancelAsync; setting e.Cancel makes Result.Cancelled
			// true instead of passing on a partial result.
			if(bw.CancellationPending)
			{
				e.Cancel = true;
			}
			else
			{
				e.Result = dwp.Result;
			}
		}

		private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			WriteReport(e.UserState as WorkState);
		}

		private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			Result = e;

			Finish();
				
			// Set before Close so FormClosing doesn't veto it; without AutoClose the form stays
			// open, but the user can now close it.
			_IsSystemCall = true;

			if(!_StartInfo.AutoClose)
			{
				return;
			}
			Close();
		}

		private void ti_Tick(object sender, EventArgs e)
		{
			// Swaps between the two icons on each one-second tick: Progress2 on the first tick,
			// Progress1 on the next, and so on.
			Icon = _ShowSecondIcon ? ResGlobal.Progress2 : ResGlobal.Progress1;
			_ShowSecondIcon = !_ShowSecondIcon;
		}

		private void ProgressFormBase_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(_IsSystemCall)
			{
				return;
			}

			if (_StartInfo.CanCancel)
			{
				Cancel();
			}

			// The close is refused here in every case; after a cancel, the form only closes from
			// RunWorkerCompleted, and only if AutoClose is set.
			e.Cancel = true;
		}

		//可重载的报告函数
		protected virtual void WriteReport(WorkState workState)
		{
			if (workState == null)
			{
				return;
			}

			Text = string.Format(CultureInfo.InvariantCulture, "{0} {1}",_StartInfo.FormTitle, workState.FormatText);


			// Tag keeps the last formatted counter so Finish can repeat it in the final caption.
			Tag = workState.FormatText;
		}

		//可重载，关闭
		protected virtual void Finish()
		{
			ti.Stop();

			Text = string.Format(CultureInfo.InvariantCulture, "{0} {1}",ResGlobal.ProgressFinishCaption, Tag);
		}

		protected void Cancel()
		{
			// CancelAsync only sets CancellationPending, so the work stops only when the handler
			// notices it and returns.
			if (DialogShow.ShowQuestionDialog(ResGlobal.ProgressForm_Close) != DialogResult.Yes)
			{
				return;
			}
			
			bw.CancelAsync();
		}


		public virtual void MySetStartInfo(WorkStartInfo workStartInfo)
		{
			_StartInfo = workStartInfo;
		}


		public static RunWorkerCompletedEventArgs MyStart(WorkStartInfo workStartInfo, Type formType)
		{
			// formType must derive from ProgressFormBase and have a public parameterless
			// constructor; ShowDialog blocks until the form closes, and only then is Result read.
			using (var frm = (ProgressFormBase)Activator.CreateInstance(formType))
			{
				frm.MySetStartInfo(workStartInfo);

				frm.ShowDialog();

				return frm.Result;
			}
		}


		public static RunWorkerCompletedEventArgs MyStartSingleProgress(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(SingleProgress));
		}

		public static RunWorkerCompletedEventArgs MyStartSingleText(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(SingleText));
		}

		public static RunWorkerCompletedEventArgs MyStartMultiText(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(MultiText));
		}

		public static RunWorkerCompletedEventArgs MyStartProgressAndSingleText(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(ProgressAndSingleText));
		}

		public static RunWorkerCompletedEventArgs MyStartProgressAndMultiText(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(ProgressAndMultiText));
		}


		public static RunWorkerCompletedEventArgs MyStartMarqueeProgress(WorkStartInfo workStartInfo)
		{
			return MyStart(workStartInfo, typeof(MarqueeProgress));
		}
	}
}
