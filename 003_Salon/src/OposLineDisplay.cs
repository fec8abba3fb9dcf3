/*
 * The customer pole display on POS for .NET. LoadLineDisplay opens the display named by
 * Global.OposLineDisplayLDN; WriteOnLineDisplay shows two aligned rows; WriteLineDisplayOnThread
 * does the same off the UI thread and, unless asked for just one message, brings back the idle rows
 * (Global.LineDisplayRow0/Row1) after the given time.
 */
using System;
using System.Threading;
using System.Windows;
using Microsoft.PointOfService;
using SalonDB;

namespace Salon
{
    public class OposLineDisplay
    {
        public enum eDisplayMode { Normal };
        public enum eDisplayType { None, JustOne };

        /// <summary>
        /// Null means not loaded, or unloaded; the write and unload methods return at once while it
        /// is null.
        /// </summary>
        private LineDisplay lineDisplay = null;

        public OposLineDisplay()
        {

        }

        public bool LoadLineDisplay()
        {
            try
            {
                PosExplorer posExplorer = new PosExplorer();
                DeviceInfo deviceInfo = posExplorer.GetDevice(DeviceType.LineDisplay, Global.OposLineDisplayLDN);
                lineDisplay = (LineDisplay)posExplorer.CreateInstance(deviceInfo);
                lineDisplay.Open();
                // Claim waits up to 1000 ms for exclusive use of the device; a refusal throws into
                // the catch below like any other failure.
                lineDisplay.Claim(1000);
                lineDisplay.DeviceEnabled = true;
            }
            catch (Exception ex)
            {
                // Clearing the field makes later writes and UnloadLineDisplay do nothing.
                lineDisplay = null;
                MessageBox.Show("Failed to load line display driver\r\n\r\n" + ex.Message, "Error : Line Display", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return (false);
            }
            return (true);
        }

        public void UnloadLineDisplay()
        {
            if (lineDisplay == null)
            {
                return;
            }
            try
            {
                lineDisplay.ClearText();
                lineDisplay.DeviceEnabled = false;
                lineDisplay.Release();
            }
            catch (PosControlException)
            {
            }
            finally
            {
                // Close runs even when disabling or releasing throws, and the field is nulled so a
                // second unload returns early.
                lineDisplay.Close();
                lineDisplay = null;
            }
        }

        /// <summary>
        /// Clears the display and writes row 0 and row 1, each aligned within the display width
        /// (Global.LineDisplayColLength columns). With a time above 0, the text is held that many
        /// milliseconds before the method returns.
        /// </summary>
        public void WriteOnLineDisplay(eDisplayMode mode, HorizontalAlignment align0, string row0, HorizontalAlignment align1, string row1, int time)
        {
            if (lineDisplay == null)
            {
                return;
            }
            // The lock makes each write, including its hold time, finish before another thread can
            // clear the display, so a later message or the idle-row restore waits for an earlier
            // message's sleep rather than overwriting it at once.
            lock (this)
            {
                try
                {
                    lineDisplay.ClearText();
                    lineDisplay.DisplayTextAt(0, 0, AlignText(align0, row0), DisplayTextMode.Normal);
                    lineDisplay.DisplayTextAt(1, 0, AlignText(align1, row1), DisplayTextMode.Normal);
                }
                catch (PosControlException)
                {
                    // On a failed write the hold time is skipped, so a restore of the idle rows
                    // follows at once.
                    return;
                }
                if (time > 0)
                {
                    Thread.Sleep(time);
                }
            }
        }

        public void WriteLineDisplayOnThread(eDisplayMode mode, HorizontalAlignment align0, string row0, HorizontalAlignment align1, string row1, int time, eDisplayType type)
        {
            // The write runs on its own thread so the caller, typically the UI, is not blocked by
            // the hold time.
            Thread thread = new Thread(() =>
            {
                WriteOnLineDisplay(mode, align0, row0, align1, row1, time);
                if (type != eDisplayType.JustOne)
                {
                    // The idle rows are written with a time of 0, so nothing is held after them.
                    WriteOnLineDisplay(eDisplayMode.Normal, HorizontalAlignment.Center, Global.LineDisplayRow0, HorizontalAlignment.Center, Global.LineDisplayRow1, 0);
                }
            });
            // As a background thread it does not keep the process alive while a message is still
            // being held.
            thread.IsBackground = true;
            thread.Start();
        }

        private string AlignText(HorizontalAlignment align, string text)
        {
            int width = Global.LineDisplayColLength;
            text = (text ?? string.Empty);
            // Text longer than the display width is cut to fit, so a row never wraps onto the
            // next.
            if (text.Length > width)
            {
                text = text.Substring(0, width);
            }
            if (align == HorizontalAlignment.Right)
            {
                return text.PadLeft(width);
            }
            if (align == HorizontalAlignment.Center)
            {
                // With width 20 and "HELLO" (5): PadLeft(12) puts 7 spaces before it, then
                // PadRight(20) adds 8 after; an odd leftover space goes on the right.
                return text.PadLeft((width + text.Length) / 2).PadRight(width);
            }
            // Left, and any alignment not handled above, pads on the right.
            return text.PadRight(width);
        }
    }
}
