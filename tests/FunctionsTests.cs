/*
 * Checks the static helpers in Functions: removing a trailing slash, the font search that fits
 * text into a box between a maximum and a minimum size, and applying that font to a control. It
 * also checks the two 64-bit tests, the second of which reads a processor identifier from a
 * registry store redirected to a temp directory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using HERO_Utilities.Statics;
using Microsoft.Win32;
using Xunit;

namespace HERO_Utilities.Tests
{
    public class FunctionsTests
    {
        /// <summary>
        /// Shared starting font; the empty-text case expects this same instance back.
        /// </summary>
        static readonly Font _StartFont = new Font(FontFamily.GenericSansSerif, 10f);

        [Fact]
        public void RemoveLastSlash_RemovesOneTrailingSlashOnly()
        {
            Assert.Equal(@"C:\dir", Functions.RemoveLastSlash(@"C:\dir\"));
            Assert.Equal("/tmp/dir", Functions.RemoveLastSlash("/tmp/dir/"));
            // Of two trailing backslashes only one is removed, and null and empty input come back
            // unchanged.
            Assert.Equal(@"C:\dir\", Functions.RemoveLastSlash(@"C:\dir\\"));
            Assert.Equal(@"C:\dir", Functions.RemoveLastSlash(@"C:\dir"));
            Assert.Equal("", Functions.RemoveLastSlash(""));
            Assert.Null(Functions.RemoveLastSlash(null));
        }

        /// <summary>
        /// Measures with the box as the proposed size, and accepts the font only if both measured
        /// dimensions stay within the box.
        /// </summary>
        static bool Fits(string pText, Font pFont, Size pBox)
        {
            Size _Size = TextRenderer.MeasureText(pText, pFont, pBox);
            return _Size.Width <= pBox.Width && _Size.Height <= pBox.Height;
        }

        [Fact]
        public void GetFitToSizeFont_FitsBetweenMinAndMax()
        {
            Size _Box = new Size(120, 40);
            Assert.Same(_StartFont, Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "", _Box));
            // In a 400 by 200 box two letters fit even at the maximum, so the result is the 30
            // point size.
            Assert.Equal(30f, Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "Hi", new Size(400, 200)).Size);

            Font _Fitted = Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "A longer caption", _Box);
            Assert.InRange(_Fitted.Size, 6f, 30f);
            Assert.True(Fits("A longer caption", _Fitted, _Box));

            // Text that fits nowhere gets the minimum, also where the linear estimate falls below zero.
            Assert.Equal(6f, Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "A caption far too long for so small a box", new Size(20, 8)).Size);
            Assert.Equal(6f, Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "A caption far too long for so small a box", new Size(5, 5)).Size);
            // A lone line break measures 0 wide at every size, so the width estimate is 0/0.
            Assert.Equal(6f, Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "\n", new Size(0, 0)).Size);
        }

        [Fact]
        public void WriteFitToSizeText_PutsFittedFontAndTextOnControl()
        {
            Label _Label = new Label { Size = new Size(124, 46), Margin = new Padding(2), Padding = new Padding(1), Font = _StartFont };
            Functions.WriteFitToSizeText(_Label, 30f, 6f, "A longer caption");
            Assert.Equal("A longer caption", _Label.Text);
            // The expected box is the label's 124 by 46 size less twice the margin of 2 and twice
            // the padding of 1 on each axis: 124 − 4 − 2 = 118 and 46 − 4 − 2 = 40.
            Assert.Equal(Functions.GetFitToSizeFont(_StartFont, 30f, 6f, "A longer caption", new Size(118, 40)).Size, _Label.Font.Size);

            _Label.Text = "Hi";
            _Label.Size = new Size(400, 200);
            // With no text argument the font is fitted to the label's current text, here "Hi" in a
            // 400 by 200 label.
            Functions.SetFitToSizeFont(_Label, 30f, 6f);
            Assert.Equal(30f, _Label.Font.Size);
        }

        [Fact]
        public void IsRunningAt64Bit_MatchesPointerSize()
        {
            Assert.Equal(IntPtr.Size == 8, Functions.IsRunningAt64Bit());
        }

        [Fact]
        public void Is64BitOperativeSystem_ReadsCpuIdentifier()
        {
            string _Store = Path.Combine(Path.GetTempPath(), "hero-registry-" + Guid.NewGuid().ToString("N"));
            // Under Mono this variable moves the registry store into the fresh temp directory, so
            // the keys written below stay out of the machine's store; the finally block deletes
            // the directory.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", _Store);
            try
            {
                string _Cpu = @"HARDWARE\DESCRIPTION\System\CentralProcessor\0";
                using (RegistryKey _Key = Registry.LocalMachine.CreateSubKey(_Cpu))
                    _Key.SetValue("Identifier", "Intel64 Family 6 Model 158 Stepping 10");
                Assert.True(Functions.Is64BitOperativeSystem());

                using (RegistryKey _Key = Registry.LocalMachine.CreateSubKey(_Cpu))
                    _Key.SetValue("Identifier", "x86 Family 6 Model 15 Stepping 6");
                Assert.False(Functions.Is64BitOperativeSystem());

                // With the processor key gone, the test expects a NullReferenceException from the
                // lookup.
                Registry.LocalMachine.DeleteSubKeyTree("HARDWARE");
                Assert.Throws<NullReferenceException>(() => Functions.Is64BitOperativeSystem());
            }
            finally
            {
                if (Directory.Exists(_Store)) Directory.Delete(_Store, true);
            }
        }
    }
}
