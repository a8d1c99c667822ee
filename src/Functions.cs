/*
 * Provides static helpers that trim a trailing path separator, report whether the process and the
 * operating system are 64-bit, and size a control's font so its text fits. The font path runs from
 * SetFitToSizeFont, which passes the control's own text, through WriteFitToSizeText, which works
 * out the room inside the control and applies the result, to GetFitToSizeFont, which measures with
 * TextRenderer. None of the methods keeps state between calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace HERO_Utilities.Statics
{
    /// <summary>
    /// Hero Utilities
    /// Functions Class
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Remove last slash if is found
        /// </summary>
        /// <param name="pPath">path where remove last slash</param>
        /// <returns>String</returns>
        public static String RemoveLastSlash(String pPath)
        {
            try
            {
                // Null and empty input come back unchanged. Only one trailing backslash or forward
                // slash is removed, so a path ending in two backslashes keeps one of them.
                if (pPath != null && pPath.Length > 0)
                {
                    if (pPath[pPath.Length - 1] == '\\' || pPath[pPath.Length - 1] == '/')
                        pPath = pPath.Substring(0, pPath.Length - 1);
                }
                 return pPath;
            }
            catch (Exception ex)
            {
                
                throw ex;
            }

            
        }

        public static void SetFitToSizeFont(Control pControl, float pMaxFontSize, float pMinFontSize)
        {
            WriteFitToSizeText(pControl, pMaxFontSize, pMinFontSize, pControl.Text);
        }

        public static void WriteFitToSizeText(Control pControl, float pMaxFontSize, float pMinFontSize, string pText)
        {
            try
            {
                // The room for text is the control's size less its margin and padding on each
                // axis. For example, a 200 by 50 control with 3-pixel margins and no padding gives
                // 194 by 44.
                Font _NewFont = Functions.GetFitToSizeFont(pControl.Font, pMaxFontSize, pMinFontSize, pText, new Size(pControl.Width - pControl.Margin.Horizontal - pControl.Padding.Horizontal, pControl.Height - pControl.Margin.Vertical - pControl.Padding.Vertical));
                pControl.Font = _NewFont;
                // Text is set only when it differs, so passing the control's own text only resizes
                // the font. If an exception is thrown, the control is left as far as the method
                // got.
                if (pControl.Text != pText)
                {
                    pControl.Text = pText;
                }
            }
            catch
            {
            }


        }

        public static Font GetFitToSizeFont(Font pStartingFont, float pMaxFontSize, float pMinFontSize, string pText, Size pClientSize)
        {
            Font _NewFont = pStartingFont;

            try
            {

                // Empty text returns the starting font unchanged. Text that fits at the maximum
                // size gets a new font at that size.
                if (pText != "")
                {
                    Font _MaxFont = new Font(pStartingFont.Name, pMaxFontSize, pStartingFont.Style);
                    Size _MaxSize = TextRenderer.MeasureText(pText, _MaxFont, pClientSize);
                    if (_MaxSize.Width > pClientSize.Width || _MaxSize.Height > pClientSize.Height)
                    {
                        Font _MinFont = new Font(pStartingFont.Name, pMinFontSize, pStartingFont.Style);
                        Size _MinSize = TextRenderer.MeasureText(pText, _MinFont, pClientSize);
                        _MinFont.Dispose();
                        _MaxFont.Dispose();

                        //linear calculation of font size if max-servig size is displayed                    
                        float _WidthFontSize = pMinFontSize + ((pMaxFontSize - pMinFontSize) / (_MaxSize.Width - _MinSize.Width) * (pClientSize.Width - _MinSize.Width));
                        float _HeightFontSize = pMinFontSize + ((pMaxFontSize - pMinFontSize) / (_MaxSize.Height - _MinSize.Height) * (pClientSize.Height - _MinSize.Height));
                        // Each axis interpolates the size at which the text would just fill it,
                        // and the smaller estimate wins. With sizes 8 and 20, widths of 120 and
                        // 300, and 180 pixels of room, the width estimate is 8 + 12 / 180 * 60 =
                        // 12.
                        float _NewFontSize = Math.Min(_WidthFontSize, _HeightFontSize);
                        // An axis whose size does not change between min and max (0/0) gives NaN;
                        // the estimate then starts at max and the steps below find the size.
                        if (float.IsNaN(_NewFontSize) || _NewFontSize > pMaxFontSize) _NewFontSize = pMaxFontSize;
                        if (_NewFontSize < pMinFontSize) _NewFontSize = pMinFontSize;
                        _NewFont = new Font(pStartingFont.Name, _NewFontSize, pStartingFont.Style);
                        Size _NewSize = TextRenderer.MeasureText(pText, _NewFont, pClientSize);
                        // Measured size does not grow exactly in line with font size, so the
                        // estimate drops one point at a time until the text fits or the size is no
                        // longer above the minimum. Starting from 9.5 with a minimum of 8, it
                        // tries 8.5 and then 7.5.
                        while ((_NewSize.Width > pClientSize.Width || _NewSize.Height > pClientSize.Height) && _NewFont.Size > pMinFontSize)
                        {
                            Font _OldFont = _NewFont;
                            _NewFont = new Font(_NewFont.Name, _NewFont.Size - 1, _NewFont.Style);
                            _OldFont.Dispose();
                            _NewSize = TextRenderer.MeasureText(pText, _NewFont, pClientSize);
                        }
                        // A step can pass below the minimum, as 7.5 does above, so the font is
                        // reset to exactly the minimum even if the text still overflows.
                        if (_NewFont.Size < pMinFontSize)
                        {
                            Font _OldFont = _NewFont;
                            _NewFont = new Font(_NewFont.Name, pMinFontSize, _NewFont.Style);
                            _OldFont.Dispose();
                        }

                    }
                    else
                        _NewFont = _MaxFont;
                }

            }
            catch
            {
            }
            // After an exception, this is whatever font had been reached, which may be the
            // starting font.
            return _NewFont;
        }

        /// <summary>
        /// Determines whether this program is a 64-bit process
        /// </summary>
        /// <returns>bool</returns>
        public static bool IsRunningAt64Bit()
        {
            bool _Return = false;
            try
            {
                // A pointer is 8 bytes only in a 64-bit process, so a 32-bit process on a 64-bit
                // system gets false.
                if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) == 8)
                    _Return = true;

                return _Return;
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        public static bool Is64BitOperativeSystem()
        {
            bool _Return = false;
            try
            {

                RegistryKey _RegistryKey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");
                // Returns true when "64" occurs after the first character of the first processor's
                // Identifier value; a match at index 0 does not count. A missing key or value
                // throws, and the exception is rethrown.
                if (_RegistryKey.GetValue("Identifier").ToString().IndexOf("64") > 0)
                {
                    _Return = true;
                }
                _RegistryKey.Close();

                return _Return;
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

    }
}
