/*
 * A colour-picker dialog around a Telerik RadColorSelector, with Prev and Next buttons that step
 * through Telerik ColorPreset palettes. CurrentPallete tracks the position in the PalleteCollect
 * order, clamped at Apex and Verve, and TxtBlkPallete shows it as "index. name". The chosen colour
 * reaches the caller through selectedColor with DialogResult true. It arrives either when the
 * selector's selection changes or from the "more colors" PopupGetColorEditWindow. OK closes with
 * DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetColorWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetColorWindow
    {
        #region < pallete collect>

        /// <summary>
        /// Declaration order gives Apex 0 through Verve 21; these numbers drive the Prev/Next
        /// stepping and the index shown in the label. Each name is mapped to the same-named
        /// ColorPreset in GetPalletName, so a new member needs a matching switch case, and the
        /// clamp bounds must change if it is added at either end.
        /// </summary>
        private enum PalleteCollect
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
           Verve,
        }

        #endregion

        #region < pallete step >
        private enum PalleteStep
        {
            Prev,
            Next
        }

        #endregion

        /// <summary>
        /// Holds the default, Apex, until Window_Loaded sets it to Office.
        /// </summary>
        private PalleteCollect CurrentPallete;
        private int CurrentPalleteIndex;

        public Pos pos;
        public Color selectedColor;

        public PopupGetColorWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the tracker is set here, not the selector's palette; the label combines
            // Office's index 12 with whatever MainPalette the selector already has.
            CurrentPallete = PalleteCollect.Office;

            this.TxtBlkPallete.Text = 
                string.Format("{0}. {1}", ((int)this.CurrentPallete).ToString() ,this.radColorSelector.MainPalette.ToString());
        }


        #region button events

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // OK reports no selection, because a picked colour is returned through
                // SelectedColor_Change instead.
                DialogResult = false;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR,
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                DialogResult = false;
            }

            this.Close();
        }

        /// <summary>
        /// Setting DialogResult to true closes a modal window, so a single pick in the selector
        /// ends the dialog with that colour; WPF throws InvalidOperationException if the window was
        /// not opened with ShowDialog.
        /// </summary>
        private void SelectedColor_Change(object sender, System.EventArgs e)
        {
            selectedColor = this.radColorSelector.SelectedColor;
            DialogResult = true;
        }

        private void BtnPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The label uses the enum name after the step; starting from Office (12), Prev gives
            // "11. Median".
            var colorName = this.GetPalletName(PalleteStep.Prev).ToString();

            this.TxtBlkPallete.Text = 
                string.Format("{0}. {1}", ((int)this.CurrentPallete).ToString(), colorName);
        }
        private void BtnNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var colorName = this.GetPalletName(PalleteStep.Next).ToString();

            this.TxtBlkPallete.Text =
                string.Format("{0}. {1}", ((int)this.CurrentPallete).ToString(), colorName);
        }
        #endregion

        /// <summary>
        /// Moves the tracker one step without wrapping, applies the matching ColorPreset to the
        /// selector, and returns the new position. Enum arithmetic can briefly go out of range: at
        /// Verve, Next gives 22, which is clamped back to Verve, and at Apex, Prev gives -1, which
        /// is clamped to Apex.
        /// </summary>
        private PalleteCollect GetPalletName(PalleteStep step)
        {
            if (step == PalleteStep.Prev)
            {
                this.CurrentPallete = this.CurrentPallete - 1;
                if (this.CurrentPallete < PalleteCollect.Apex)
                {
                    this.CurrentPallete = PalleteCollect.Apex;
                }
            }
            else if(step == PalleteStep.Next)
            {
                this.CurrentPallete = this.CurrentPallete + 1 ;
                if (this.CurrentPallete > PalleteCollect.Verve)
                {
                    this.CurrentPallete = PalleteCollect.Verve;
                }
            }

            // After the clamp the value is always a declared member, so exactly one case assigns
            // the palette.
            switch(this.CurrentPallete)
            {
                case PalleteCollect.Apex :
                    this.radColorSelector.MainPalette = ColorPreset.Apex;
                    break;

                case PalleteCollect.Aspect:
                    this.radColorSelector.MainPalette = ColorPreset.Aspect;
                    break;

                case PalleteCollect.Civic:
                    this.radColorSelector.MainPalette = ColorPreset.Civic;
                    break;

                case PalleteCollect.Concourse:
                    this.radColorSelector.MainPalette = ColorPreset.Concourse;
                    break;

                case PalleteCollect.Default:
                    this.radColorSelector.MainPalette = ColorPreset.Default;
                    break;

                case PalleteCollect.Equity:
                    this.radColorSelector.MainPalette = ColorPreset.Equity;
                    break;

                case PalleteCollect.Flow:
                    this.radColorSelector.MainPalette = ColorPreset.Flow;
                    break;

                case PalleteCollect.Foundry:
                    this.radColorSelector.MainPalette = ColorPreset.Foundry;
                    break;

                case PalleteCollect.Grayscale:
                    this.radColorSelector.MainPalette = ColorPreset.Grayscale;
                    break;

                case PalleteCollect.Median:
                    this.radColorSelector.MainPalette = ColorPreset.Median;
                    break;

                case PalleteCollect.Metro:
                    this.radColorSelector.MainPalette = ColorPreset.Metro;
                    break;

                case PalleteCollect.Module:
                    this.radColorSelector.MainPalette = ColorPreset.Module;
                    break;

                case PalleteCollect.Office:
                    this.radColorSelector.MainPalette = ColorPreset.Office;
                    break;

                case PalleteCollect.Opulent:
                    this.radColorSelector.MainPalette = ColorPreset.Opulent;
                    break;

                case PalleteCollect.Oriel:
                    this.radColorSelector.MainPalette = ColorPreset.Oriel;
                    break;

                case PalleteCollect.Origin:
                    this.radColorSelector.MainPalette = ColorPreset.Origin;
                    break;

                case PalleteCollect.Paper:
                    this.radColorSelector.MainPalette = ColorPreset.Paper;
                    break;

                case PalleteCollect.Solstice:
                    this.radColorSelector.MainPalette = ColorPreset.Solstice;
                    break;

                case PalleteCollect.Technique:
                    this.radColorSelector.MainPalette = ColorPreset.Technique;
                    break;

                case PalleteCollect.Trek:
                    this.radColorSelector.MainPalette = ColorPreset.Trek;
                    break;

                case PalleteCollect.Urban:
                    this.radColorSelector.MainPalette = ColorPreset.Urban;
                    break;

                case PalleteCollect.Verve:
                    this.radColorSelector.MainPalette = ColorPreset.Verve;
                    break;
            }
            return this.CurrentPallete;
        }

        /// <summary>
        /// Opens the colour editor modally. Only when the editor confirms does this dialog take its
        /// colour and close with true; if the editor is cancelled or closed, this picker stays
        /// open.
        /// </summary>
        private void BtnMoreColors(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupGetColorEditWindow popup =
                new PopupGetColorEditWindow();
            popup.ShowDialog();

            // DialogResult is bool?, so comparing with true excludes both false and the null that
            // the editor's Close button leaves.
            if (popup.DialogResult == true)
            {
                this.selectedColor = popup.selectedColor;
                DialogResult = true;
                this.Close();
            }
        }
    }
}
