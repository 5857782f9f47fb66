namespace AlsaZo.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute, System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("AlsaZo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string String_ColumnName_FileSize
        {
            get
            {
                return ResourceManager.GetString("String_ColumnName_FileSize", resourceCulture);
            }
        }

        internal static string String_ColumnName_Name
        {
            get
            {
                return ResourceManager.GetString("String_ColumnName_Name", resourceCulture);
            }
        }

        internal static string String_ColumnName_Published
        {
            get
            {
                return ResourceManager.GetString("String_ColumnName_Published", resourceCulture);
            }
        }

        internal static string String_ColumnName_UpdateState
        {
            get
            {
                return ResourceManager.GetString("String_ColumnName_UpdateState", resourceCulture);
            }
        }

        internal static string String_ColumnName_Version
        {
            get
            {
                return ResourceManager.GetString("String_ColumnName_Version", resourceCulture);
            }
        }

        internal static string String_DBUpdateState_Completed
        {
            get
            {
                return ResourceManager.GetString("String_DBUpdateState_Completed", resourceCulture);
            }
        }

        internal static string String_DBUpdateState_Downloaded
        {
            get
            {
                return ResourceManager.GetString("String_DBUpdateState_Downloaded", resourceCulture);
            }
        }

        internal static string String_DBUpdateState_NotYet
        {
            get
            {
                return ResourceManager.GetString("String_DBUpdateState_NotYet", resourceCulture);
            }
        }

        internal static string String_Error
        {
            get
            {
                return ResourceManager.GetString("String_Error", resourceCulture);
            }
        }

        internal static string String_Message_ApplicationWillBeTerminated
        {
            get
            {
                return ResourceManager.GetString("String_Message_ApplicationWillBeTerminated", resourceCulture);
            }
        }

        internal static string String_Message_CancelExportIsitTrue
        {
            get
            {
                return ResourceManager.GetString("String_Message_CancelExportIsitTrue", resourceCulture);
            }
        }

        internal static string String_Message_ConfimExportDatabaseToStart
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfimExportDatabaseToStart", resourceCulture);
            }
        }

        internal static string String_Message_ConfirmingUpdater
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfirmingUpdater", resourceCulture);
            }
        }

        internal static string String_Message_ConfirmMasterDbInSelectDrive
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfirmMasterDbInSelectDrive", resourceCulture);
            }
        }

        internal static string String_Message_ConfirmUpdateCanceled
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfirmUpdateCanceled", resourceCulture);
            }
        }

        internal static string String_Message_ConfirmUpdaterFinished
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfirmUpdaterFinished", resourceCulture);
            }
        }

        internal static string String_Message_ConfirmUpdaterTitle
        {
            get
            {
                return ResourceManager.GetString("String_Message_ConfirmUpdaterTitle", resourceCulture);
            }
        }

        internal static string String_Message_CopyingMasterDatabase
        {
            get
            {
                return ResourceManager.GetString("String_Message_CopyingMasterDatabase", resourceCulture);
            }
        }

        internal static string String_Message_CopyMasterDatabaseTitle
        {
            get
            {
                return ResourceManager.GetString("String_Message_CopyMasterDatabaseTitle", resourceCulture);
            }
        }

        internal static string String_Message_CopyMasterDatabaseToPC
        {
            get
            {
                return ResourceManager.GetString("String_Message_CopyMasterDatabaseToPC", resourceCulture);
            }
        }

        internal static string String_Message_CopyMasterDBToRemovableDisk
        {
            get
            {
                return ResourceManager.GetString("String_Message_CopyMasterDBToRemovableDisk", resourceCulture);
            }
        }

        internal static string String_Message_DownloadCanceled
        {
            get
            {
                return ResourceManager.GetString("String_Message_DownloadCanceled", resourceCulture);
            }
        }

        internal static string String_Message_DownloadDone
        {
            get
            {
                return ResourceManager.GetString("String_Message_DownloadDone", resourceCulture);
            }
        }

        internal static string String_Message_DownloadFailed
        {
            get
            {
                return ResourceManager.GetString("String_Message_DownloadFailed", resourceCulture);
            }
        }

        internal static string String_Message_ErrorHasOccurred
        {
            get
            {
                return ResourceManager.GetString("String_Message_ErrorHasOccurred", resourceCulture);
            }
        }

        internal static string String_Message_ExportDatabaseAndSelectDrive
        {
            get
            {
                return ResourceManager.GetString("String_Message_ExportDatabaseAndSelectDrive", resourceCulture);
            }
        }

        internal static string String_Message_ExportDatabaseTitle
        {
            get
            {
                return ResourceManager.GetString("String_Message_ExportDatabaseTitle", resourceCulture);
            }
        }

        internal static string String_Message_ExportingDatabase
        {
            get
            {
                return ResourceManager.GetString("String_Message_ExportingDatabase", resourceCulture);
            }
        }

        internal static string String_Message_ExportMasterDBCompleted
        {
            get
            {
                return ResourceManager.GetString("String_Message_ExportMasterDBCompleted", resourceCulture);
            }
        }

        internal static string String_Message_ImportMasterDbDone
        {
            get
            {
                return ResourceManager.GetString("String_Message_ImportMasterDbDone", resourceCulture);
            }
        }

        internal static string String_Message_ImportMasterDBNotFound
        {
            get
            {
                return ResourceManager.GetString("String_Message_ImportMasterDBNotFound", resourceCulture);
            }
        }

        internal static string String_Message_ImportMasterDBSameVersion
        {
            get
            {
                return ResourceManager.GetString("String_Message_ImportMasterDBSameVersion", resourceCulture);
            }
        }

        internal static string String_Message_ImportMastrerDBUpperVersion
        {
            get
            {
                return ResourceManager.GetString("String_Message_ImportMastrerDBUpperVersion", resourceCulture);
            }
        }

        internal static string String_Message_NetworkNotConnected
        {
            get
            {
                return ResourceManager.GetString("String_Message_NetworkNotConnected", resourceCulture);
            }
        }

        internal static string String_Message_NotEnoughFreeSpace
        {
            get
            {
                return ResourceManager.GetString("String_Message_NotEnoughFreeSpace", resourceCulture);
            }
        }

        internal static string String_Message_NowDownloadingWithFileName
        {
            get
            {
                return ResourceManager.GetString("String_Message_NowDownloadingWithFileName", resourceCulture);
            }
        }

        internal static string String_Message_NowUpdating
        {
            get
            {
                return ResourceManager.GetString("String_Message_NowUpdating", resourceCulture);
            }
        }

        internal static string String_Message_OverwriteDatabase
        {
            get
            {
                return ResourceManager.GetString("String_Message_OverwriteDatabase", resourceCulture);
            }
        }

        internal static string String_Message_PleaseIncreaseFreeSpace
        {
            get
            {
                return ResourceManager.GetString("String_Message_PleaseIncreaseFreeSpace", resourceCulture);
            }
        }

        internal static string String_Message_RemovableDiskNotConnected
        {
            get
            {
                return ResourceManager.GetString("String_Message_RemovableDiskNotConnected", resourceCulture);
            }
        }

        internal static string String_Message_UnavailableObtainUpdateInfomation
        {
            get
            {
                return ResourceManager.GetString("String_Message_UnavailableObtainUpdateInfomation", resourceCulture);
            }
        }

        internal static string String_Message_UnsupportedFileSystem
        {
            get
            {
                return ResourceManager.GetString("String_Message_UnsupportedFileSystem", resourceCulture);
            }
        }

        internal static string String_Message_UpdateAborting
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateAborting", resourceCulture);
            }
        }

        internal static string String_Message_UpdateCanceling
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateCanceling", resourceCulture);
            }
        }

        internal static string String_Message_UpdateDatabase
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateDatabase", resourceCulture);
            }
        }

        internal static string String_Message_UpdateDatabaseTitle
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateDatabaseTitle", resourceCulture);
            }
        }

        internal static string String_Message_UpdateDone
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateDone", resourceCulture);
            }
        }

        internal static string String_Message_UpdateDoneContinue
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateDoneContinue", resourceCulture);
            }
        }

        internal static string String_Message_UpdateFailed
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdateFailed", resourceCulture);
            }
        }

        internal static string String_Message_UpdaterDonwloadPrepare
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdaterDonwloadPrepare", resourceCulture);
            }
        }

        internal static string String_Message_UpdaterDownloadTitle
        {
            get
            {
                return ResourceManager.GetString("String_Message_UpdaterDownloadTitle", resourceCulture);
            }
        }

        internal static string String_RemainTime
        {
            get
            {
                return ResourceManager.GetString("String_RemainTime", resourceCulture);
            }
        }

        internal static string String_Unit_Day
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Day", resourceCulture);
            }
        }

        internal static string String_Unit_Days
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Days", resourceCulture);
            }
        }

        internal static string String_Unit_Gigabyte
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Gigabyte", resourceCulture);
            }
        }

        internal static string String_Unit_Hour
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Hour", resourceCulture);
            }
        }

        internal static string String_Unit_Hours
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Hours", resourceCulture);
            }
        }

        internal static string String_Unit_Kilobyte
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Kilobyte", resourceCulture);
            }
        }

        internal static string String_Unit_Megabyte
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Megabyte", resourceCulture);
            }
        }

        internal static string String_Unit_Minute
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Minute", resourceCulture);
            }
        }

        internal static string String_Unit_Minutes
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Minutes", resourceCulture);
            }
        }

        internal static string String_Unit_Second
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Second", resourceCulture);
            }
        }

        internal static string String_Unit_Seconds
        {
            get
            {
                return ResourceManager.GetString("String_Unit_Seconds", resourceCulture);
            }
        }
    }
}
