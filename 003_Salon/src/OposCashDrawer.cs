/*
 * The cash drawer on POS for .NET, like OposReceiptPrint: loadCashDrawer finds the drawer by the
 * logical name "CashDrawer", opens, claims and enables it; openCashDrawer opens the drawer;
 * unloadCashDrawer disables, releases and closes it when the program ends.
 */
using System;
using System.Windows;
using Microsoft.PointOfService;

namespace Salon
{
    public class OposCashDrawer
    {
        private CashDrawer cashDrawer = null;

        public OposCashDrawer()
        {

        }

        /// <summary>
        /// Returns false after showing a message when the driver can't be found or opened.
        /// </summary>
        public bool loadCashDrawer()
        {
            bool ret;
            try
            {
                PosExplorer posExplorer = new PosExplorer();
                try
                {
                    DeviceInfo deviceInfo = posExplorer.GetDevice(DeviceType.CashDrawer, "CashDrawer");
                    cashDrawer = (CashDrawer)posExplorer.CreateInstance(deviceInfo);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load cash drawer driver\r\n\r\n" + ex.Message, "Error : Cash Drawer1", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return (false);
                }

                // Open, then Claim, then enable, as UnifiedPOS requires.
                cashDrawer.Open();
                cashDrawer.Claim(1000);
                cashDrawer.DeviceEnabled = true;
                ret = true;
            }
            catch (PosControlException ex)
            {
                ret = false;
                MessageBox.Show("Failed to open cash drawer driver\r\n\r\n" + ex.Message, "Error : Cash Drawer2", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            return (ret);
        }

        /// <summary>
        /// Opens the drawer. Returns false when the drawer is not loaded or the device refuses.
        /// </summary>
        public bool openCashDrawer()
        {
            try
            {
                if (cashDrawer == null || !cashDrawer.DeviceEnabled)
                {
                    return (false);
                }
                cashDrawer.OpenDrawer();
            }
            catch (PosControlException)
            {
                return (false);
            }
            return (true);
        }

        public bool unloadCashDrawer()
        {
            bool ret = false;
            if (cashDrawer != null && cashDrawer.DeviceEnabled)
            {
                try
                {
                    cashDrawer.DeviceEnabled = false;
                    cashDrawer.Release();
                    ret = true;
                }
                catch (PosControlException)
                {
                    ret = false;
                }
                finally
                {
                    cashDrawer.Close();
                }
            }
            return (ret);
        }
    }
}
