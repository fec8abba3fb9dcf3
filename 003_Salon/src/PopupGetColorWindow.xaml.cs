/*
 * Offers a colour from a palette selector whose main palette staff step through with the < and >
 * buttons, or from the full editor behind More Colors. The private enum mirrors the library's
 * ColorPreset names: CurrentPallete tracks the position, StepPalette moves it one step and
 * applies the matching preset, and the label shows the position and name. Picking a swatch, or
 * confirming the editor, stores selectedColor and sets DialogResult true, which closes the dialog
 * when it is shown modally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    public partial class PopupGetColorWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Valid only when DialogResult is true; it is set either by a swatch click or by the
        /// editor.
        /// </summary>
        public Color selectedColor;

        public PopupGetColorWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Member order sets both the Prev/Next sequence and the number shown in the label, from
        /// Apex = 0 to Verve = 21. StepPalette's upper limit is Verve, so adding a member after it
        /// means updating that limit.
        /// </summary>
        enum PalleteCollect
        {
            Apex,
            Aspect,
            Civic,
            Concourse,
            Default,
            Equity,
            Flow,
            Foundry,
            Grayscale,
            Median,
            Metro,
            Module,
            Office,
            Opulent,
            Oriel,
            Origin,
            Paper,
            Solstice,
            Technique,
            Trek,
            Urban,
            Verve
        }
        /// <summary>
        /// Must match the selector's MainPalette; both start at Office, here in Window_Loaded and
        /// in the XAML.
        /// </summary>
        private PalleteCollect CurrentPallete;
        enum PalleteStep
        {
            Prev,
            Next
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CurrentPallete = PalleteCollect.Office;
            // Office is member 12, so the label starts as "12. Office".
            TxtBlkPallete.Text = (int)CurrentPallete + ". " + radColorSelector.MainPalette.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                DialogResult = false;
            }
            Close();
        }

        private void SelectedColor_Change(object sender, System.EventArgs e)
        {
            // Any swatch click is the final choice: the colour is kept and the dialog ends at
            // once, with no separate OK step.
            selectedColor = radColorSelector.SelectedColor;
            DialogResult = true;
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // StepPalette changes the palette and CurrentPallete first, so the number formatted
            // here is already the new position.
            String name = StepPalette(PalleteStep.Prev).ToString();
            TxtBlkPallete.Text = string.Format("{0}. {1}", ((int)CurrentPallete).ToString(), name);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // Next from Office (12) selects Opulent and shows "13. Opulent".
            String name = StepPalette(PalleteStep.Next).ToString();
            TxtBlkPallete.Text = string.Format("{0}. {1}", ((int)CurrentPallete).ToString(), name);
        }

        private PalleteCollect StepPalette(PalleteStep step)
        {
            // Steps stop at the ends rather than wrap: Prev from Apex gives -1, which resets to
            // Apex, and Next from Verve gives 22, which resets to Verve.
            if (step == PalleteStep.Prev)
            {
                CurrentPallete--;
                if ((int)CurrentPallete < 0) CurrentPallete = PalleteCollect.Apex;
            }
            else if (step == PalleteStep.Next)
            {
                CurrentPallete++;
                if ((int)CurrentPallete > (int)PalleteCollect.Verve) CurrentPallete = PalleteCollect.Verve;
            }


            // Each enum member maps to the ColorPreset of the same name; the default case is not
            // reached while the clamping above keeps the value in range.
            switch (CurrentPallete)
            {
                case PalleteCollect.Apex:
                    radColorSelector.MainPalette = ColorPreset.Apex;
                    break;
                case PalleteCollect.Aspect:
                    radColorSelector.MainPalette = ColorPreset.Aspect;
                    break;
                case PalleteCollect.Civic:
                    radColorSelector.MainPalette = ColorPreset.Civic;
                    break;
                case PalleteCollect.Concourse:
                    radColorSelector.MainPalette = ColorPreset.Concourse;
                    break;
                case PalleteCollect.Default:
                    radColorSelector.MainPalette = ColorPreset.Default;
                    break;
                case PalleteCollect.Equity:
                    radColorSelector.MainPalette = ColorPreset.Equity;
                    break;
                case PalleteCollect.Flow:
                    radColorSelector.MainPalette = ColorPreset.Flow;
                    break;
                case PalleteCollect.Foundry:
                    radColorSelector.MainPalette = ColorPreset.Foundry;
                    break;
                case PalleteCollect.Grayscale:
                    radColorSelector.MainPalette = ColorPreset.Grayscale;
                    break;
                case PalleteCollect.Median:
                    radColorSelector.MainPalette = ColorPreset.Median;
                    break;
                case PalleteCollect.Metro:
                    radColorSelector.MainPalette = ColorPreset.Metro;
                    break;
                case PalleteCollect.Module:
                    radColorSelector.MainPalette = ColorPreset.Module;
                    break;
                case PalleteCollect.Office:
                    radColorSelector.MainPalette = ColorPreset.Office;
                    break;
                case PalleteCollect.Opulent:
                    radColorSelector.MainPalette = ColorPreset.Opulent;
                    break;
                case PalleteCollect.Oriel:
                    radColorSelector.MainPalette = ColorPreset.Oriel;
                    break;
                case PalleteCollect.Origin:
                    radColorSelector.MainPalette = ColorPreset.Origin;
                    break;
                case PalleteCollect.Paper:
                    radColorSelector.MainPalette = ColorPreset.Paper;
                    break;
                case PalleteCollect.Solstice:
                    radColorSelector.MainPalette = ColorPreset.Solstice;
                    break;
                case PalleteCollect.Technique:
                    radColorSelector.MainPalette = ColorPreset.Technique;
                    break;
                case PalleteCollect.Trek:
                    radColorSelector.MainPalette = ColorPreset.Trek;
                    break;
                case PalleteCollect.Urban:
                    radColorSelector.MainPalette = ColorPreset.Urban;
                    break;
                case PalleteCollect.Verve:
                    radColorSelector.MainPalette = ColorPreset.Verve;
                    break;
                default:
                    break;
            }

            return CurrentPallete;
        }

        private void BtnMoreColors(object sender, RoutedEventArgs e)
        {
            // The editor runs modally; only a true result copies its colour and closes this dialog
            // too, so cancelling the editor returns to the palettes.
            PopupGetColorEditWindow editWindow = new PopupGetColorEditWindow();
            editWindow.ShowDialog();
            if (editWindow.DialogResult == true)
            {
                selectedColor = editWindow.selectedColor;
                DialogResult = true;
                this.Close();
            }
        }
    }
}
