/*
 * Static helpers that query drives through DriveInfo. They list removable drives as
 * RemvableDriveInfo objects built from each drive's root path, check whether a drive is ready, and
 * check whether its file system is one accepted for export.
 */
namespace AlsaZo.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// リムーバブルディスクを扱うクラス
    /// </summary>
    public static class RemovableDriveUtility
    {
        /// <summary>
        /// リムーバブルディスクの一覧を取得します
        /// </summary>
        /// <param name="includeNotReady">使用準備ができていないドライブも含めるかどうか</param>
        public static List<RemvableDriveInfo> GetRemovableDisk(bool includeNotReady)
        {
            List<RemvableDriveInfo> list = new List<RemvableDriveInfo>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Drives that are not ready are kept only when includeNotReady is true.
                if (drive.DriveType == DriveType.Removable && (includeNotReady || drive.IsReady))
                {
                    list.Add(new RemvableDriveInfo(drive.Name));
                }
            }
            return list;
        }

        /// <summary>
        /// ドライブが使用可能かどうか
        /// </summary>
        public static bool IsReadyDrive(string driveLetter)
        {
            // A DriveInfo is built from the given letter or root path, and its readiness is read
            // at the time of the call.
            return new DriveInfo(driveLetter).IsReady;
        }

        /// <summary>
        /// 書き出しに対応したファイルシステム（FAT、FAT32）かどうか
        /// </summary>
        public static bool IsAvailableFormat(string driveLetter)
        {
            // Reading DriveFormat needs a ready drive, so IsReadyDrive should be checked first.
            // The comparison ignores case, so "fat32" also passes, while NTFS or exFAT fail.
            string format = new DriveInfo(driveLetter).DriveFormat;
            return String.Equals(format, "FAT", StringComparison.OrdinalIgnoreCase)
                || String.Equals(format, "FAT32", StringComparison.OrdinalIgnoreCase);
        }
    }
}
