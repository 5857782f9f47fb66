namespace AlsaZo.Utility
{
    /// <summary>
    /// 選択されたドライブの情報
    /// </summary>
    public class RemvableDriveInfo
    {
        private string _driveLetter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="driveLetter">ドライブのルートパス（例: "E:\"）</param>
        public RemvableDriveInfo(string driveLetter)
        {
            _driveLetter = driveLetter;
        }

        /// <summary>
        /// ドライブのルートパス（例: "E:\"）
        /// </summary>
        public string DriveLetter
        {
            get { return _driveLetter; }
        }

        /// <summary>
        /// ドライブレターのみ（例: "E"）
        /// </summary>
        public string DriveLetterOnlyCharactor
        {
            get { return _driveLetter.Substring(0, 1); }
        }
    }
}
