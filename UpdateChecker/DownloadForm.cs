/*
 * Downloads a file from a URL into a temporary file with chained asynchronous reads, then moves it
 * to the path the user picked. When the form is shown it asks for a save location, opens the HTTP
 * stream through Checker, and starts the first read. Each read callback runs on a worker thread:
 * it writes the chunk, sends GUI updates to the UI thread with Invoke, and starts the next read
 * until the download ends or is cancelled. The Cancel button only sets a flag, which the next
 * callback checks. The network stream and file stream are shared fields used by the callback chain
 * and by the finish and cancel handlers.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace UpdateChecker
{
	public partial class DownloadForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.Panel info_panel;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.PictureBox pictureBox1;
		System.Windows.Forms.Button button_cancel;
		System.Windows.Forms.ProgressBar progress_bar;
		System.Windows.Forms.Button button_close;
		System.Windows.Forms.Button button_show_folder;
		System.Windows.Forms.Label download_label;
		System.Windows.Forms.Label version_label;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.Label stats_label;
		/// <summary>
		/// Bytes go into _temp_file while downloading; _target_file receives the data only when
		/// handle_finish moves the file there.
		/// </summary>
		private string _temp_file = "";
		private string _target_file = "";
		private string _url = "";
		private string _version = "";
		private ProxyDetails _proxy;
		/// <summary>
		/// Set on the UI thread and read by the read callback, so cancelling takes effect only when
		/// the next read completes.
		/// </summary>
		private bool _stop = false;
		private Stream _stream;
		private FileStream _file_stream;
		/// <summary>
		/// speed adds up kilobytes read since timer_speed, and avg_speed keeps the last computed
		/// rate in KB/s.
		/// </summary>
		private DateTime timer_speed = DateTime.Now;
		private double speed = 0;
		private int avg_speed = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DownloadForm(string version, string file, ProxyDetails proxy)
		{
			_version = version;
			_url = file;
			_proxy = proxy;
			InitializeComponent();
		}

		private void button_cancel_Click(object sender, System.EventArgs e)
		{
			_stop = true;
		}

		private delegate void DownloadFinishedCallback();
		/// <summary>
		/// Runs on the UI thread because it changes controls. The temp file stream is closed before
		/// the move, and an existing target is deleted first because File.Move throws if the
		/// destination exists.
		/// </summary>
		private void handle_finish()
		{
			_stream.Close();
			_file_stream.Flush();
			_file_stream.Close();
			download_label.Text = "Download completed.\nYou must uninstall oblazo Model before installing the new version!";
			stats_label.Visible = false;
			if ( File.Exists(_target_file) )
			{
				File.Delete(_target_file);
			}
			File.Move(_temp_file, _target_file);
			
			button_show_folder.Enabled = true;
			button_close.Enabled = true;
			button_cancel.Enabled = false;
		}

		private void handle_data_read(IAsyncResult res)
		{
			try
			{
				AsyncData data = (AsyncData)res.AsyncState;
				Stream stream = data.stream;
				// EndRead returns the number of bytes in this chunk; zero means the server closed
				// the stream.
				int data_read = stream.EndRead(res);
				data.total_read += data_read;
				// The end-of-stream test comes before the cancel test, so an ended download is
				// finished rather than cancelled.
				if ( data_read == 0 )
				{
					// all done
					if ( this.InvokeRequired )
					{
						this.Invoke(new DownloadFinishedCallback(handle_finish));
					}
					else
					{
						handle_finish();
					}
					return;
				}
				// make sure we have not been cancelled
				if ( _stop )
				{
					if ( this.InvokeRequired )
					{
						this.Invoke(new CancelDownloadCallback(cancel_download));
					}
					else
					{
						cancel_download();
					}
					return;
				}
				// The chunk is written before the size check so that the final chunk is saved.
				_file_stream.Write(data.buffer, 0, data_read);
				_file_stream.Flush();
				// check for end of file
				if ( data.total_read == data.expected_size )
				{
					if ( this.InvokeRequired )
					{
						this.Invoke(new DownloadFinishedCallback(handle_finish));
					}
					else
					{
						handle_finish();
					}
					return;
				}
				// update gui stuff
				if ( this.InvokeRequired )
				{
					this.Invoke(new UpdateGuiCallback(update_gui), new object[] { data_read, data.total_read, data.expected_size });
				}
				else
				{
					update_gui(data_read, data.total_read, data.expected_size);
				}
				// send request for some more data
				stream.BeginRead(data.buffer, 0, data.buffer.Length - 1, new AsyncCallback(this.handle_data_read), data);
			}
			catch ( Exception ex )
			{
				// Any failure in the chain closes the file, deletes the temp file, shows the error
				// and ends the whole process with code -1.
				_file_stream.Close();
				if ( File.Exists(_temp_file) )
				{
					File.Delete(_temp_file);
				}
				MessageBox.Show("Unexpected error while downloading! Please try again later!" + ex.Message + "\n" + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				System.Environment.Exit(-1);
				return;
			}
		}

		private delegate void CancelDownloadCallback();
		private void cancel_download()
		{
			_stream.Close();
			_file_stream.Close();
			if ( File.Exists(_temp_file) )
			{
				File.Delete(_temp_file);
			}
			this.Close();
		}

		private delegate void UpdateGuiCallback(long data_read, long total_data_read, long total_data);
		/// <summary>
		/// Kilobytes are summed for about three seconds and then averaged; for example 150 KB
		/// gathered before the window closes gives avg_speed = ceil(150 / 3) = 50. The chunk that
		/// closes the window is not counted.
		/// </summary>
		private void update_gui(long data_read, long total_data_read, long total_data)
		{
			TimeSpan diff = DateTime.Now - timer_speed;
			if ( diff.TotalSeconds > 3.0 )
			{
				avg_speed = (int)Math.Ceiling(speed / 3.0);
				timer_speed = DateTime.Now;
				speed = 0;
			}
			else
			{
				speed += ((double)data_read / 1024);
			}

			string speed_string = "";
			if ( avg_speed > 0 )
			{
				double bytes_left = total_data - total_data_read;
				// Remaining time in seconds; 3,072,000 bytes left at 50 KB/s gives 60, shown as
				// "60 secs", while 119 becomes 1 by integer division and shows "1 min".
				int left = (int)(bytes_left / 1024 / avg_speed);
				if ( left > 60 )
				{
					int minutes = left / 60;
					speed_string = minutes + (minutes != 1 ? " mins" : " min");
				}
				else
				{
					speed_string = left + (left != 1 ? " secs" : " sec");
				}
				speed_string = "(Approx " + speed_string + ")";
			}

			download_label.Text = "Downloaded: " + (total_data_read / 1024) +
				" / " + (total_data / 1024) + " kb\n";

            stats_label.Text = avg_speed.ToString() + " Kb/s " + speed_string;
            // Without a content length the size is unknown (-1) and the bar stays as it is.
            if (total_data > 0)
            {
                progress_bar.Value = (int)(((double)total_data_read / total_data) * 100);
            }
			progress_bar.Update();

            // Handles pending window messages so the labels and the bar repaint while the download
            // runs.
            Application.DoEvents();
		}

		/// <summary>
		/// Runs after the form becomes visible, so the save dialog appears over it.
		/// </summary>
		private void DownloadForm_Shown(object sender, System.EventArgs e)
		{
			
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "Save file as";
			dlg.FileName = Path.GetFileName(_url);
			dlg.DefaultExt = "*.exe";
			dlg.Filter = "Application|*.exe";
			DialogResult result = dlg.ShowDialog();
			// Cancelling the dialog ends the process instead of just closing the form.
			if ( result == DialogResult.Cancel )
			{
				// abort the thing
				System.Environment.Exit(-1);
			}
			_target_file = dlg.FileName;

			try
			{
				// GetTempFileName creates an empty file, and OpenWrite later writes into it from
				// the start.
				_temp_file = Path.GetTempFileName();

				wwHttp client = Checker.build_http_connection(_proxy);
				client.ThrowExceptions = true;
				StreamReader reader = client.GetUrlStream(_url);
				long content_length = client.WebResponse.ContentLength;

				_stream = reader.BaseStream;
				// A read that waits longer than 15 seconds fails.
				_stream.ReadTimeout = 15000;

				_file_stream = File.OpenWrite(_temp_file);

				// start downloading the file
				AsyncData data = new AsyncData();
				data.stream = _stream;
				data.expected_size = content_length;
				data.total_read = 0;
				// Only the first read is started here; handle_data_read starts each later read.
				_stream.BeginRead(data.buffer, 0, 1023, new AsyncCallback(this.handle_data_read), data);
			}
			catch
			{
				MessageBox.Show("Unexpected error while downloading! Please try again later!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				if ( _file_stream != null )
				{
					_file_stream.Close();
				}
				if ( File.Exists(_temp_file) )
				{
					File.Delete(_temp_file);
				}
				return;
			}
		}

		private void button_close_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void button_show_folder_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(Path.GetDirectoryName(_target_file));
        }

        private void DownloadForm_Load(object sender, EventArgs e)
        {
            // Load runs before Shown, so the version is filled in before the save dialog opens.
            version_label.Text = _version;
        }
	}
}
