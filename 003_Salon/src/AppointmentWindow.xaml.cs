/*
 * Holds the Pos object supplying lists and settings, also passed to dialogs.
 */
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
	/// <summary>
	/// AppointmentWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class AppointmentWindow : Window
    {
        public Pos pos;
    }
}
