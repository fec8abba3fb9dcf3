// Stand-in for the Windows API Code Pack (Microsoft.WindowsAPICodePack), which no registry
// serves: its open dialog as a folder picker, handed to the Windows Forms folder browser.
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            System.Windows.Forms.NativeWindow owner = new System.Windows.Forms.NativeWindow();
            owner.AssignHandle(new WindowInteropHelper(ownerWindow).Handle);
            try
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = InitialDirectory })
                {
                    if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                }
                return CommonFileDialogResult.Ok;
            }
            finally
            {
                owner.ReleaseHandle();
            }
        }
    }
}
