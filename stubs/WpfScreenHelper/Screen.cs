// Stand-in for WpfScreenHelper, which no registry serves: the monitors as Windows Forms lists
// them, with their bounds as WPF rectangles.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WpfScreenHelper
{
    public class Screen
    {
        private readonly System.Windows.Forms.Screen screen;

        private Screen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        public static IEnumerable<Screen> AllScreens
        {
            get { return System.Windows.Forms.Screen.AllScreens.Select(s => new Screen(s)); }
        }

        public Rect Bounds
        {
            get { return new Rect(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height); }
        }
    }
}
