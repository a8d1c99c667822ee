/*
 * Lets any thread change Windows Forms controls, forms, grid rows and status strip labels by
 * running each change on the thread that owns the target. Each operation has a short overload that
 * supplies a default for pAsync and a full overload that checks InvokeRequired. On a foreign
 * thread, the full overload wraps a method in a delegate and sends it with Invoke, which waits, or
 * BeginInvoke, which queues the work and returns at once. On the owning thread, it sets the
 * property directly. Most short overloads wait by default, but SetVisible, CloseForm,
 * SetControlBackColor and SetTopMost queue by default.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace HERO_Utilities.Statics
{
    /// <summary>
    /// Hero Utilities
    /// Safe Thread Services Class
    /// Functions to safe execute thread operations on any control or form
    /// </summary>
    public static class SafeThreadServices
    {
        #region ProgressBar
        private delegate void SafeSetProgressBarValueDelegate(ProgressBar pControl, int pValue);
        public static void SetProgressBarValue(ProgressBar pControl, int pValue)
        {
            try
            {
                // The call waits for the update on the control's thread. Any exception from
                // setting Value, such as a value outside the bar's Minimum to Maximum range,
                // reaches the caller through Invoke and is rethrown here.
                SetProgressBarValue(pControl, pValue, false);
            }
            catch (Exception ex)
            {                
                throw ex;
            }
        }
        public static void SetProgressBarValue(ProgressBar pControl, int pValue, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // The delegate matches only the two-argument overload's signature, so the
                    // re-invoked call always takes the synchronous branch on the UI thread. pAsync
                    // only affects the first, cross-thread hop.
                    SafeSetProgressBarValueDelegate ssd = new SafeSetProgressBarValueDelegate(SetProgressBarValue);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pValue });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pValue });
                }
                else
                {
                    // This line is reached only on the owning thread, either directly or after the
                    // hop above.
                    pControl.Value = pValue;
                }
            }
            catch (Exception ex)
            {                
                throw ex;
            }
        }
        #endregion

        #region Control
        private delegate void SafeWriteControlTextDelegate(Control pControl, string pText);
        public static void WriteText(Control pControl, string pText)
        {
            try
            {
                WriteText(pControl, pText, false);
            }
            catch (Exception ex)
            {
             
                throw ex;
            }
        }
        public static void WriteText(Control pControl, string pText, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // The delegate's two-parameter shape selects the two-argument WriteText, so
                    // after the hop the text is set synchronously on the owning thread.
                    SafeWriteControlTextDelegate ssd = new SafeWriteControlTextDelegate(WriteText);
                    // With pAsync set, the caller returns before the text changes, so reading Text
                    // straight afterwards from another thread may still give the old value.
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pText });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pText });
                }
                else
                {
                    pControl.Text = pText;
                }
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
        }
        public static void AppendText(Control pControl, string pText)
        {
            try
            {
                // The text is appended with no separator, so "a" followed by "b" becomes "ab".
                AppendText(pControl, pText, null, false);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        public static void AppendText(Control pControl, string pText, bool pAsync)
        {
            try
            {
                AppendText(pControl, pText, null, pAsync);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        public static void AppendText(Control pControl, string pText, string pSeparator)
        {
            try
            {
                // The caller waits until the combined text has been written.
                AppendText(pControl, pText, pSeparator, false);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the other delegates here, this one carries pAsync and binds to the four-argument
        /// AppendText itself, so the whole method runs again on the owning thread and continues
        /// past the check.
        /// </summary>
        private delegate void SafeAppendTextDelegate(Control pControl, string pText, string pSeparator, bool pAsync);
        public static void AppendText(Control pControl, string pText, string pSeparator, bool pAsync)
        {
            try
            {
                // The current text is read on the control's thread, in the order the appends were
                // queued, so appends from any thread never lose one another.
                if (pControl.InvokeRequired)
                {
                    SafeAppendTextDelegate ssd = new SafeAppendTextDelegate(AppendText);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pText, pSeparator, pAsync });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pText, pSeparator, pAsync });
                    // The foreign thread stops here; the append happens when the method runs again
                    // on the owning thread.
                    return;
                }
                String _Writetext = pControl.Text;
                // The separator is added only when there is existing text. With "a", separator ",
                // " and new text "b", the result is "a, b"; with empty text, it is just "b". A
                // null pText still adds the separator, giving "a, ".
                if (_Writetext != "" && pSeparator != null)
                    _Writetext += pSeparator;

                if (pText != null)
                    _Writetext += pText;

                // This already runs on the owning thread, so WriteText sets the text directly and
                // pAsync has no further effect.
                WriteText(pControl, _Writetext, pAsync);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        private delegate void SafeChangeControlColorDelegate(Control pControl, Color pBackColor, Color pForeColor);
        public static void ChangeColor(Control pControl, Color pBackColor, Color pForeColor)
        {
            try
            {
                ChangeColor(pControl, pBackColor, pForeColor, false);
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }
        public static void ChangeColor(Control pControl, Color pBackColor, Color pForeColor, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // Binds to the three-argument ChangeColor, which waits, but on the owning
                    // thread it goes straight to the assignments.
                    SafeChangeControlColorDelegate ssd = new SafeChangeControlColorDelegate(ChangeColor);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pBackColor, pForeColor });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pBackColor, pForeColor });
                }
                else
                {
                    // Both colours are set in the same call on the owning thread.
                    pControl.BackColor = pBackColor;
                    pControl.ForeColor = pForeColor;
                }
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }
        private delegate void SafeChangeControlFontDelegate(Control pControl, Font pFont);
        public static void ChangeFont(Control pControl, Font pFont)
        {
            try
            {
                ChangeFont(pControl, pFont, false);
            }
            catch (Exception ex)
            {
             
                throw ex;
            }
        }
        public static void ChangeFont(Control pControl, Font pFont, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // Binds to the two-argument ChangeFont, so after the hop the font is assigned
                    // directly on the owning thread.
                    SafeChangeControlFontDelegate ssd = new SafeChangeControlFontDelegate(ChangeFont);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pFont });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pFont });
                }
                else
                {
                    pControl.Font = pFont;
                }
            }
            catch (Exception ex)
            {
             
                throw ex;
            }
        }
        private delegate void SafeChangeControlColorAndFontDelegate(Control pControl, Color pBackColor, Color pForeColor, Font pFont);
        public static void ChangeColorAndFont(Control pControl, Color pBackColor, Color pForeColor, Font pFont)
        {
            try
            {
                ChangeColorAndFont(pControl, pBackColor, pForeColor, pFont, false);
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }
        public static void ChangeColorAndFont(Control pControl, Color pBackColor, Color pForeColor, Font pFont, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // Binds to the four-argument overload, which on the owning thread falls
                    // through to the three assignments below.
                    SafeChangeControlColorAndFontDelegate ssd = new SafeChangeControlColorAndFontDelegate(ChangeColorAndFont);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pBackColor, pForeColor, pFont });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pBackColor, pForeColor, pFont });
                }
                else
                {
                    // Colours are set before the font; all three change in this one call.
                    pControl.BackColor = pBackColor;
                    pControl.ForeColor = pForeColor;
                    pControl.Font = pFont;
                }
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        private delegate void SafeSetEnableDelegate(Control pControl, bool pValue);
        public static void SetEnable(Control pControl, bool pValue)
        {
            try
            {
                SetEnable(pControl, pValue, false);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        public static void SetEnable(Control pControl, bool pValue, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // Binds to the two-argument SetEnable, so after the hop Enabled is set
                    // directly on the owning thread.
                    SafeSetEnableDelegate ssd = new SafeSetEnableDelegate(SetEnable);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pValue });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pValue });
                }
                else
                {
                    pControl.Enabled = pValue;
                }
            }
            catch (Exception ex)
            {
             
                throw ex;
            }
        }        
        public static void SetFitToSizeFont(Control pControl, float pMaxFontSize, float pMinFontSize)
        {
            try
            {
                // The control's current text is read here, on the calling thread before any hop,
                // and passed on as the text to write.
                WriteFitToSizeText(pControl, pMaxFontSize, pMinFontSize, pControl.Text, false);
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        public static void SetFitToSizeFont(Control pControl, float pMaxFontSize, float pMinFontSize, bool pAsync)
        {
            // This overload has no rethrow wrapper, but the method it calls discards every failure
            // anyway.
            WriteFitToSizeText(pControl, pMaxFontSize, pMinFontSize, pControl.Text, pAsync);
        }
        public static void WriteFitToSizeText(Control pControl, float pMaxFontSize, float pMinFontSize, string pText)
        {
            try
            {
                WriteFitToSizeText(pControl, pMaxFontSize, pMinFontSize, pText, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Matches the four-argument WriteFitToSizeText in this class, which the wrapped call
        /// resolves to. That overload waits and then, on the owning thread, hands off to
        /// Functions.WriteFitToSizeText.
        /// </summary>
        private delegate void SafeWriteFitToSizeTextDelegate(Control pControl, float pMaxFontSize, float pMinFontSize, string pText);
        public static void WriteFitToSizeText(Control pControl, float pMaxFontSize, float pMinFontSize, string pText, bool pAsync)
        {
            // The outer catch discards every exception, including those rethrown by the inner
            // block and those raised through Invoke, so callers never see a failure from this
            // method.
            try
            {
                try
                {
                    if (pControl.InvokeRequired)
                    {
                        SafeWriteFitToSizeTextDelegate ssd = new SafeWriteFitToSizeTextDelegate(WriteFitToSizeText);
                        if (pAsync)
                            pControl.BeginInvoke(ssd, new Object[] { pControl, pMaxFontSize, pMinFontSize, pText });
                        else
                            pControl.Invoke(ssd, new Object[] { pControl, pMaxFontSize, pMinFontSize, pText });
                    }
                    else
                    {
                        // Measuring and the font and text changes are done by Functions, which
                        // also discards its own exceptions.
                        Functions.WriteFitToSizeText(pControl, pMaxFontSize, pMinFontSize, pText);  
                    }                              
                }
                catch (Exception ex)
                {              
                    throw ex;
                }                
            }
            catch
            {
            }          
        }
        #endregion

        #region Datagridview
        public delegate void SafeAddRowInDataGridViewDelegate(DataGridView pDg);
        public static void AddNewRowInDataGridView(DataGridView pDg)
        {
            // Waits for the row to be added, so a following write to its cells from the same
            // thread finds the row.
            AddNewRowInDataGridView(pDg, false);
        }
        public static void AddNewRowInDataGridView(DataGridView pDg, bool pAsync)
        {
            try
            {
                if (pDg.InvokeRequired)
                {
                    SafeAddRowInDataGridViewDelegate ssd = new SafeAddRowInDataGridViewDelegate(AddNewRowInDataGridView);
                    if (pAsync)
                        pDg.BeginInvoke(ssd, new Object[] { pDg });
                    else
                        pDg.Invoke(ssd, new Object[] { pDg });
                }
                else
                {
                    // Adds one empty row on the owning thread. A grid bound to a data source can
                    // throw here, and the exception is rethrown.
                    pDg.Rows.Add();
                }
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
        }
        #endregion

        #region Form
        public delegate void SafeSetControlVisibleDelegate(Control pControl, bool pVisible);
        public static void SetVisible(Control pControl, bool pVisible)
        {
            // Queues by default, so the caller does not wait for the control to show or hide.
            SetVisible(pControl, pVisible, true);
        }
        public static void SetVisible(Control pControl, bool pVisible, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    // Binds to the two-argument SetVisible, which on the owning thread sets
                    // Visible directly.
                    SafeSetControlVisibleDelegate ssd = new SafeSetControlVisibleDelegate(SetVisible);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pVisible });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pVisible });
                }
                else
                {
                    pControl.Visible = pVisible;
                }
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        public delegate void SafeCloseFormDelegate(Form pForm);
        public static void CloseForm(Form pForm)
        {
            // Queues by default, so the call returns before the form's closing events run, and a
            // cancelled close is not reported.
            CloseForm(pForm, true);
        }
        public static void CloseForm(Form pForm, bool pAsync)
        {
            try
            {
                if (pForm.InvokeRequired)
                {
                    SafeCloseFormDelegate ssd = new SafeCloseFormDelegate(CloseForm);
                    if (pAsync)
                        pForm.BeginInvoke(ssd, new Object[] { pForm });
                    else
                        pForm.Invoke(ssd, new Object[] { pForm });
                }
                else
                {
                    pForm.Close();
                }
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
        }

        public delegate void SafeSetStatusStripItemVisibleDelegate(StatusStrip pSS, bool pVisible, ToolStripStatusLabel pLabel);
        public static void SetStatusStripItemVisible(StatusStrip pSS, bool pVisible, ToolStripStatusLabel pLabel)
        {
            SetStatusStripItemVisible(pSS, pVisible, pLabel, false);
        }
        public static void SetStatusStripItemVisible(StatusStrip pSS, bool pVisible, ToolStripStatusLabel pLabel, bool pAsync)
        {
            try
            {
                // A ToolStripStatusLabel is not a Control and has no InvokeRequired, so the strip
                // decides the thread; the label is expected to sit on that strip.
                if (pSS.InvokeRequired)
                {
                    SafeSetStatusStripItemVisibleDelegate ssd = new SafeSetStatusStripItemVisibleDelegate(SetStatusStripItemVisible);
                    if (pAsync)
                        pSS.BeginInvoke(ssd, new Object[] { pSS, pVisible, pLabel });
                    else
                        pSS.Invoke(ssd, new Object[] { pSS, pVisible, pLabel });
                }
                else
                {
                    pLabel.Visible = pVisible;
                }
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }
        public delegate void SetControlBackColorDelegate(Control pControl, Color pColor);
        public static void SetControlBackColor(Control pControl, Color pColor)
        {
            // Queues by default, unlike ChangeColor, which waits.
            SetControlBackColor(pControl, pColor, true);
        }

        public static void SetControlBackColor(Control pControl, Color pColor, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    SetControlBackColorDelegate ssd = new SetControlBackColorDelegate(SetControlBackColor);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl, pColor });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl, pColor });
                }
                else
                {
                    pControl.BackColor = pColor;
                }
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        public delegate void SafeSetStatusStripItemTextDelegate(StatusStrip pSS, string pText, ToolStripStatusLabel pLabel);
        public static void SetStatusStripItemText(StatusStrip pSS, string pText, ToolStripStatusLabel pLabel)
        {
            // Waits by default, so the label shows the new text when the call returns.
            SetStatusStripItemText(pSS, pText, pLabel, false);
        }
        public static void SetStatusStripItemText(StatusStrip pSS, string pText, ToolStripStatusLabel pLabel, bool pAsync)
        {
            try
            {
                if (pSS.InvokeRequired)
                {
                    SafeSetStatusStripItemTextDelegate ssd = new SafeSetStatusStripItemTextDelegate(SetStatusStripItemText);
                    if (pAsync)
                        pSS.BeginInvoke(ssd, new Object[] { pSS, pText, pLabel });
                    else
                        pSS.Invoke(ssd, new Object[] { pSS, pText, pLabel });
                }
                else
                {
                    // Only the label's Text changes; the strip itself is used just to reach the
                    // owning thread.
                    pLabel.Text = pText;
                }
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }

        public delegate void SafeSetWindowStateFormDelegate(Form pFrm, FormWindowState pState);
        public static void SetFormWindowState(Form pFrm, FormWindowState pState)
        {
            SetFormWindowState(pFrm, pState, false);
        }        
        /// <summary>
        /// When waiting, the form is already in the requested state after the call returns.
        /// </summary>
        public static void SetFormWindowState(Form pFrm, FormWindowState pState, bool pAsync)
        {
            try
            {
                if (pFrm.InvokeRequired)
                {
                    SafeSetWindowStateFormDelegate ssd = new SafeSetWindowStateFormDelegate(SetFormWindowState);
                    if (pAsync)
                        pFrm.BeginInvoke(ssd, new Object[] { pFrm, pState });
                    else
                        pFrm.Invoke(ssd, new Object[] { pFrm, pState });
                }
                else
                {
                    pFrm.WindowState = pState;
                }
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }

        public delegate void SetFormTopMostDelegate(Form pForm, bool pTopMost);
        public static void SetTopMost(Form pForm, bool pTopMost)
        {
            // Passes true for pAsync in the middle position. The full overload takes pAsync before
            // pTopMost, the reverse of the other methods here, so swapping the two booleans
            // compiles but changes what they mean.
            SetTopMost(pForm, true, pTopMost);
        }

        public static void SetTopMost(Form pForm, bool pAsync, bool pTopMost)
        {
            try
            {
                if (pForm.InvokeRequired)
                {
                    // The two-parameter delegate binds to the short overload, which on the owning
                    // thread passes through to the direct assignment.
                    SetFormTopMostDelegate ssd = new SetFormTopMostDelegate(SetTopMost);
                    if (pAsync)
                        pForm.BeginInvoke(ssd, new Object[] { pForm, pTopMost });
                    else
                        pForm.Invoke(ssd, new Object[] { pForm, pTopMost });
                }
                else
                {
                    pForm.TopMost = pTopMost;
                }
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }
        #endregion
        
        #region Datagridview
        public delegate void SafeWriteDataGridViewTextDelegate(DataGridView pDg, int pRowIndex, int pColumnIndex, string pText);
        public static void WriteTextInDatagridView(DataGridView pDg, int pRowIndex, int pColumnIndex, string pText)
        {
            WriteTextInDatagridView(pDg, pRowIndex, pColumnIndex, pText, false);
        }
        public static void WriteTextInDatagridView(DataGridView pDg, int pRowIndex, int pColumnIndex, string pText, bool pAsync)
        {
            try
            {
                if (pDg.InvokeRequired)
                {
                    SafeWriteDataGridViewTextDelegate ssd = new SafeWriteDataGridViewTextDelegate(WriteTextInDatagridView);
                    if (pAsync)
                        pDg.BeginInvoke(ssd, new Object[] { pDg, pRowIndex, pColumnIndex, pText });
                    else
                        pDg.Invoke(ssd, new Object[] { pDg, pRowIndex, pColumnIndex, pText });
                }
                else
                {
                    // Both indexes must name an existing row and column, or an out-of-range
                    // exception is thrown on the owning thread; with Invoke it reaches the caller
                    // and is rethrown. The cell receives the string itself, whatever the column's
                    // value type.
                    pDg.Rows[pRowIndex].Cells[pColumnIndex].Value = pText;
                }
            }
            catch (Exception ex)
            {
              
                throw ex;
            }
        }

        public delegate void SafeSetDataGridViewRowSelection(DataGridView pDg, int pRowIndex, bool pSelected);
        public static void SetDgRowSelection(DataGridView pDg, int pRowIndex, bool pSelected)
        {
            // Waits by default, so the selection has changed when the call returns.
            SetDgRowSelection(pDg, pRowIndex, pSelected, false);
        }
        public static void SetDgRowSelection(DataGridView pDg, int pRowIndex, bool pSelected, bool pAsync)
        {
            try
            {
                if (pDg.InvokeRequired)
                {
                    SafeSetDataGridViewRowSelection ssd = new SafeSetDataGridViewRowSelection(SetDgRowSelection);
                    if (pAsync)
                        pDg.BeginInvoke(ssd, new Object[] { pDg, pRowIndex, pSelected });
                    else
                        pDg.Invoke(ssd, new Object[] { pDg, pRowIndex, pSelected });
                }
                else
                {
                    // Sets only this row's Selected flag; an index outside Rows throws, as in
                    // WriteTextInDatagridView.
                    pDg.Rows[pRowIndex].Selected = pSelected;
                }
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
        }
        #endregion

        #region SetFocus
        public delegate void SafeSetControlFocus(Control pControl);
        public static void SetControlFocus(Control pControl)
        {
            // Waits by default, so focus has been requested before the call returns.
            SetControlFocus(pControl, false);
        }

        public static void SetControlFocus(Control pControl, bool pAsync)
        {
            try
            {
                if (pControl.InvokeRequired)
                {
                    SafeSetControlFocus ssd = new SafeSetControlFocus(SetControlFocus);
                    if (pAsync)
                        pControl.BeginInvoke(ssd, new Object[] { pControl });
                    else
                        pControl.Invoke(ssd, new Object[] { pControl });
                }
                else
                {
                    // Focus reports whether it succeeded, and that result is not passed back to
                    // the caller.
                    pControl.Focus();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
