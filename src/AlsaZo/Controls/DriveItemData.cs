/*
 * Holds one entry of the drive list: an icon, a volume name and a drive letter. All three are set
 * once in the constructor and only exposed for reading.
 */
namespace AlsaZo.Controls
{
    using System.Drawing;

    /// <summary>
    /// IxdavoSelectDriveListBox の項目
    /// </summary>
    public class DriveItemData
    {
        private Image _driveIcon;
        private string _volumeName;
        private string _driveLetter;

        /// <summary>
        /// DriveSelectorForm.buttonOk_Click reads DriveLetter back from the selected item to build
        /// the chosen RemvableDriveInfo.
        /// </summary>
        public DriveItemData(Image driveIcon, string volumeName, string driveLetter)
        {
            _driveIcon = driveIcon;
            _volumeName = volumeName;
            _driveLetter = driveLetter;
        }

        public Image DriveIcon
        {
            get { return _driveIcon; }
        }

        public string VolumeName
        {
            get { return _volumeName; }
        }

        public string DriveLetter
        {
            get { return _driveLetter; }
        }
    }
}
