/*
 * Runs each SafeThreadServices helper from xunit's thread against controls that live on a separate
 * UI thread, so every call has to cross threads. UiThread is a class fixture shared by all tests
 * in the class: it starts the message loop once, and its Dispose closes the form after the last
 * test. Add builds a control on that thread, the helper is called, and On reads the result back on
 * the UI thread. WaitFor polls for effects that settle later, such as a window state change.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using HERO_Utilities.Statics;
using Xunit;

namespace HERO_Utilities.Tests
{
    /// <summary>
    /// A UI thread that runs a message loop (Application.Run) on a shown form. The tests run on
    /// xunit's threads, so every helper call they make comes from a worker thread.
    /// </summary>
    public sealed class UiThread : IDisposable
    {
        /// <summary>
        /// Set on the UI thread inside the thread body; the constructor's wait on Shown is what
        /// makes it non-null before any test reads it.
        /// </summary>
        public Form Form;
        readonly Thread _Thread;

        public UiThread()
        {
            ManualResetEvent _Shown = new ManualResetEvent(false);
            _Thread = new Thread(() =>
            {
                Form = new Form { Width = 400, Height = 300 };
                Form.Shown += (s, e) => _Shown.Set();
                Application.Run(Form);
            });
            // Windows Forms controls and the message loop need a single-threaded apartment. As a
            // background thread it also cannot keep the test process alive if Dispose is never
            // reached.
            _Thread.SetApartmentState(ApartmentState.STA);
            _Thread.IsBackground = true;
            _Thread.Start();
            _Shown.WaitOne();
        }

        public void Dispose()
        {
            // Close has to run on the form's own thread; closing the main form ends
            // Application.Run, which lets the Join return.
            Form.Invoke((Action)Form.Close);
            _Thread.Join();
        }
    }

    public class SafeThreadServicesTests : IClassFixture<UiThread>
    {
        readonly UiThread _Ui;

        public SafeThreadServicesTests(UiThread pUi)
        {
            _Ui = pUi;
        }

        /// <summary>Creates the control on the UI thread, inside the shown form.</summary>
        T Add<T>(Func<T> pCreate) where T : Control
        {
            T _Control = On(_Ui.Form, () =>
            {
                T _New = pCreate();
                _Ui.Form.Controls.Add(_New);
                return _New;
            });
            // Confirms that the control belongs to another thread, so each helper call below is a
            // cross-thread call.
            Assert.True(_Control.InvokeRequired);
            return _Control;
        }

        /// <summary>Reads on the UI thread; being queued, it also waits for earlier BeginInvoke calls.</summary>
        static T On<T>(Control pControl, Func<T> pRead)
        {
            return (T)pControl.Invoke(pRead);
        }

        static void WaitFor(Control pControl, Func<bool> pDone)
        {
            // Up to 100 tries 50 ms apart, about five seconds, then one final check that fails the
            // test if the state never arrived.
            for (int _Try = 0; _Try < 100 && !On(pControl, pDone); _Try++)
                Thread.Sleep(50);
            Assert.True(On(pControl, pDone));
        }

        [Fact]
        public void SetProgressBarValue_FromWorker()
        {
            ProgressBar _Bar = Add(() => new ProgressBar { Maximum = 100 });
            SafeThreadServices.SetProgressBarValue(_Bar, 40);
            Assert.Equal(40, On(_Bar, () => _Bar.Value));
            // The trailing-true overloads are read back the same way, relying on On being queued
            // after them.
            SafeThreadServices.SetProgressBarValue(_Bar, 70, true);
            Assert.Equal(70, On(_Bar, () => _Bar.Value));
        }

        [Fact]
        public void WriteAndAppendText_FromWorker()
        {
            TextBox _Box = Add(() => new TextBox());
            SafeThreadServices.WriteText(_Box, "a");
            SafeThreadServices.AppendText(_Box, "b");
            SafeThreadServices.AppendText(_Box, "c", ";");
            SafeThreadServices.AppendText(_Box, "d", true);
            // Traced: "a" is written, "b" appended with no separator gives "ab", "c" with ";"
            // gives "ab;c", and "d" gives "ab;cd".
            Assert.Equal("ab;cd", On(_Box, () => _Box.Text));
            SafeThreadServices.AppendText(_Box, "e", "-", true);
            Assert.Equal("ab;cd-e", On(_Box, () => _Box.Text));
            // Appends queued one after another, with no wait between them, all stay.
            SafeThreadServices.AppendText(_Box, "f", true);
            SafeThreadServices.AppendText(_Box, "g", true);
            Assert.Equal("ab;cd-efg", On(_Box, () => _Box.Text));
            SafeThreadServices.WriteText(_Box, "z", true);
            Assert.Equal("z", On(_Box, () => _Box.Text));
        }

        [Fact]
        public void AppendText_PutsSeparatorOnlyAfterExistingText()
        {
            TextBox _Box = Add(() => new TextBox());
            // On the empty box the separator is left out, so the first append gives just "a".
            SafeThreadServices.AppendText(_Box, "a", ";");
            SafeThreadServices.AppendText(_Box, "b", ";");
            Assert.Equal("a;b", On(_Box, () => _Box.Text));
            // Null text still adds the separator after the existing text, leaving "a;b;".
            SafeThreadServices.AppendText(_Box, null, ";");
            Assert.Equal("a;b;", On(_Box, () => _Box.Text));
        }

        [Fact]
        public void ColorsAndFont_FromWorker()
        {
            Label _Label = Add(() => new Label());
            Font _Font = new Font(FontFamily.GenericSerif, 14f);
            SafeThreadServices.ChangeColor(_Label, Color.Navy, Color.Yellow);
            Assert.Equal(new[] { Color.Navy, Color.Yellow }, On(_Label, () => new[] { _Label.BackColor, _Label.ForeColor }));
            SafeThreadServices.ChangeFont(_Label, _Font);
            Assert.Same(_Font, On(_Label, () => _Label.Font));
            SafeThreadServices.ChangeColorAndFont(_Label, Color.Red, Color.White, SystemFonts.DefaultFont, true);
            Assert.Equal(new object[] { Color.Red, Color.White, SystemFonts.DefaultFont }, On(_Label, () => new object[] { _Label.BackColor, _Label.ForeColor, _Label.Font }));
            SafeThreadServices.SetControlBackColor(_Label, Color.Green);
            Assert.Equal(Color.Green, On(_Label, () => _Label.BackColor));
        }

        [Fact]
        public void EnableVisibleAndFocus_FromWorker()
        {
            TextBox _Box = Add(() => new TextBox());
            SafeThreadServices.SetEnable(_Box, false);
            Assert.False(On(_Box, () => _Box.Enabled));
            SafeThreadServices.SetEnable(_Box, true, true);
            SafeThreadServices.SetVisible(_Box, false);
            Assert.Equal(new[] { true, false }, On(_Box, () => new[] { _Box.Enabled, _Box.Visible }));
            SafeThreadServices.SetVisible(_Box, true, false);
            Assert.True(On(_Box, () => _Box.Visible));
            SafeThreadServices.SetControlFocus(_Box);
            Assert.True(On(_Box, () => _Box.Focused));
        }

        [Fact]
        public void FitToSizeFont_FromWorker()
        {
            Label _Label = Add(() => new Label { Size = new Size(300, 100), Font = new Font(FontFamily.GenericSansSerif, 10f) });
            SafeThreadServices.WriteFitToSizeText(_Label, 30f, 6f, "Hi");
            Assert.Equal("Hi", On(_Label, () => _Label.Text));
            // "Hi" fits a 300 by 100 label even at the maximum, so the font grows to 30 points
            // from its starting 10.
            Assert.Equal(30f, On(_Label, () => _Label.Font.Size));
            SafeThreadServices.WriteText(_Label, "A much longer caption");
            SafeThreadServices.SetFitToSizeFont(_Label, 30f, 6f);
            // The longer text set just before must shrink the fitted font below the 30 point
            // maximum, hence the upper bound of 29.
            Assert.InRange(On(_Label, () => _Label.Font.Size), 6f, 29f);
        }

        [Fact]
        public void WriteFitToSizeText_NeverThrows()
        {
            // A null control is expected to be ignored by both overloads, with no exception
            // reaching the caller.
            SafeThreadServices.WriteFitToSizeText(null, 30f, 6f, "x");
            SafeThreadServices.WriteFitToSizeText(null, 30f, 6f, "x", true);
        }

        [Fact]
        public void DataGridView_FromWorker()
        {
            // With AllowUserToAddRows off the grid has no placeholder row, so the two added rows
            // make Count 2, and index 1 is the second of them.
            DataGridView _Grid = Add(() => new DataGridView { ColumnCount = 2, AllowUserToAddRows = false });
            SafeThreadServices.AddNewRowInDataGridView(_Grid);
            SafeThreadServices.AddNewRowInDataGridView(_Grid, true);
            Assert.Equal(2, On(_Grid, () => _Grid.Rows.Count));
            SafeThreadServices.WriteTextInDatagridView(_Grid, 1, 1, "cell");
            Assert.Equal("cell", On(_Grid, () => _Grid.Rows[1].Cells[1].Value));
            SafeThreadServices.SetDgRowSelection(_Grid, 1, true);
            Assert.True(On(_Grid, () => _Grid.Rows[1].Selected));
        }

        [Fact]
        public void SynchronousCallWithBadValue_RaisesInCaller()
        {
            // 101 is above the bar's Maximum of 100, and row 5 does not exist in a grid with no
            // rows; in both cases the test expects the UI thread's exception to reach the caller.
            ProgressBar _Bar = Add(() => new ProgressBar { Maximum = 100 });
            DataGridView _Grid = Add(() => new DataGridView { ColumnCount = 1, AllowUserToAddRows = false });
            // Under Mono, Invoke wraps the UI thread's exception in a TargetInvocationException.
            Assert.ThrowsAny<Exception>(() => SafeThreadServices.SetProgressBarValue(_Bar, 101));
            Assert.ThrowsAny<Exception>(() => SafeThreadServices.WriteTextInDatagridView(_Grid, 5, 0, "x"));
        }

        [Fact]
        public void Form_FromWorker()
        {
            // A second form, created and shown on the UI thread, so its closing is handled by the
            // fixture's message loop.
            Form _Form = On(_Ui.Form, () => { Form _New = new Form(); _New.Show(); return _New; });
            ManualResetEvent _Closed = new ManualResetEvent(false);
            // FormClosed fires on the UI thread, so this event lets the test thread wait for the
            // close without polling.
            _Form.FormClosed += (s, e) => _Closed.Set();

            SafeThreadServices.SetTopMost(_Form, true);
            Assert.True(On(_Form, () => _Form.TopMost));
            SafeThreadServices.SetTopMost(_Form, false, false);
            Assert.False(On(_Form, () => _Form.TopMost));

            SafeThreadServices.SetFormWindowState(_Form, FormWindowState.Minimized);
            // Window state is checked with WaitFor rather than a single read, since the test
            // allows the change to take effect later.
            WaitFor(_Form, () => _Form.WindowState == FormWindowState.Minimized);
            SafeThreadServices.SetFormWindowState(_Form, FormWindowState.Normal, true);
            WaitFor(_Form, () => _Form.WindowState == FormWindowState.Normal);

            SafeThreadServices.CloseForm(_Form);
            Assert.True(_Closed.WaitOne(5000));
        }

        [Fact]
        public void StatusStripItem_FromWorker()
        {
            // A ToolStripStatusLabel is not a Control and has no window handle of its own, so each
            // helper is given the owning strip as well as the item.
            ToolStripStatusLabel _Item = new ToolStripStatusLabel("ready");
            StatusStrip _Strip = Add(() => new StatusStrip { Items = { _Item } });
            SafeThreadServices.SetStatusStripItemText(_Strip, "busy", _Item);
            Assert.Equal("busy", On(_Strip, () => _Item.Text));
            SafeThreadServices.SetStatusStripItemVisible(_Strip, false, _Item);
            Assert.False(On(_Strip, () => _Item.Visible));
            SafeThreadServices.SetStatusStripItemText(_Strip, "done", _Item, true);
            SafeThreadServices.SetStatusStripItemVisible(_Strip, true, _Item, true);
            Assert.Equal(new object[] { "done", true }, On(_Strip, () => new object[] { _Item.Text, _Item.Visible }));
        }
    }
}
