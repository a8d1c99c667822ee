/*
 * Builds a form with a progress bar, a multi-line text box, a label and a status strip. Once the
 * form is shown, a worker thread updates each of them through SafeThreadServices and then closes
 * the form. Application.Run blocks the main thread until that close, and the final values are then
 * printed to the console.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using HERO_Utilities.Statics;

namespace HERO_Utilities.Example
{
    /// <summary>
    /// A form whose controls a worker thread fills through SafeThreadServices; the worker then
    /// closes the form, and the values the controls ended with are printed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form _Form = new Form { Text = "HERO_Utilities example", Width = 420, Height = 260 };
            ProgressBar _Bar = new ProgressBar { Dock = DockStyle.Top };
            TextBox _Log = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 80 };
            Label _Caption = new Label { Dock = DockStyle.Top, Height = 60 };
            ToolStripStatusLabel _Status = new ToolStripStatusLabel("Starting");
            StatusStrip _Strip = new StatusStrip();
            _Strip.Items.Add(_Status);
            _Form.Controls.AddRange(new Control[] { _Caption, _Log, _Bar, _Strip });

            // The worker starts from Shown, so the form and its controls already have window
            // handles and a running message loop when the first cross-thread update arrives.
            _Form.Shown += (s, e) => new Thread(() =>
            {
                for (int _Step = 1; _Step <= 4; _Step++)
                {
                    Thread.Sleep(200);
                    // Four steps of 25 take the bar from 25 to 100, which is the ProgressBar's
                    // default maximum.
                    SafeThreadServices.SetProgressBarValue(_Bar, _Step * 25);
                    SafeThreadServices.AppendText(_Log, "step " + _Step, ", ");
                }
                SafeThreadServices.SetStatusStripItemText(_Strip, "Done", _Status);
                SafeThreadServices.WriteFitToSizeText(_Caption, 40f, 6f, "All steps finished");
                Thread.Sleep(500);
                SafeThreadServices.CloseForm(_Form);
            }).Start();
            Application.Run(_Form);

            Console.WriteLine("Progress bar: " + _Bar.Value);
            Console.WriteLine("Text box:     " + _Log.Text);
            Console.WriteLine("Status label: " + _Status.Text);
            Console.WriteLine("Label:        " + _Caption.Text + " at " + _Caption.Font.SizeInPoints + " pt");
        }
    }
}
