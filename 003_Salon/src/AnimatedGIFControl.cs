using System.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// The processing animation of ProcessbarWindow. The program ships no GIF, so it runs as an
    /// indeterminate progress bar between StartAnimate and StopAnimate.
    /// </summary>
    public class AnimatedGIFControl : ProgressBar
    {
        public AnimatedGIFControl()
        {
            Width = 300;
            Height = 30;
        }

        public void StartAnimate()
        {
            IsIndeterminate = true;
        }

        public void StopAnimate()
        {
            IsIndeterminate = false;
        }
    }
}
