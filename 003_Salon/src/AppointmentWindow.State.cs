/*
 * Layout and view state read and written across the window's other parts: hour span, column
 * limits, open and close times, and the current view.
 */
using SalonDB;
using System;
using System.Windows;
using System.Windows.Controls;
using DBGlobal = SalonDB.Global;

namespace Salon
{
    /// <summary>
    /// AppointmentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentWindow : Window
    {
        private double cntTimeslot;
        private int cntHorizontalCell;
        private int timePerHour, MaxHorizontalCell;

        private DateTime openTime, closeTime;
        private DBGlobal.eViewType currentViewType = DBGlobal.eViewType.Day;
    }
}
