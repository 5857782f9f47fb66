namespace LassoEmbedded
{
    using System;

    /// <summary>
    /// The UTF8 value is the Windows code page number for UTF-8, and UTF16 uses zero.
    /// </summary>
    public enum LASSO_ENCODING
    {
        /// <summary>
        /// Process UTF-16 strings
        /// </summary>
        UTF16 = 0,

        /// <summary>
        /// Process UTF-8 strings
        /// </summary>
        UTF8 = 65001
    }

    /// <summary>
    /// Negative values are errors and zero is success; positive values are non-error statuses, so a
    /// check such as result &lt; 0 treats LASSO_DBUPDATEFINISH and LASSO_NORESULTS as success.
    /// </summary>
    public enum LASSO_RESULT
    {
    /// <summary>
    /// Buffer is too small.
    /// </summary>
    LASSO_TOOSMALL = -150,
    /// <summary>
    /// DBUpdate failed because the version is the same.
    /// </summary>
    LASSO_DBUPDATESAMEVERSION = -140,

  /// <summary>
  /// Not yet performed an update recount.
  /// </summary>
  LASSO_DBUPDATENOTYET = -130,

  /// <summary>
  /// No Patch data available.
  /// </summary>
  LASSO_DBUPDATENOTNEEDED = -120,

  /// <summary>
  /// Not a valid patch for the current database.
  /// </summary>
  LASSO_DBUPDATEINCOMPATIBLE = -110,

  /// <summary>
  /// Database is no longer usable.
  /// </summary>
  LASSO_DBEXPIRED = -100,

  /// <summary>
  /// File system is full.
  /// If this occurs during a patch update, the previous version of the database is restored.
  /// </summary>
  LASSO_DISKFULL = -90,

  /// <summary>
  /// Database is corrupted.
  /// </summary>
  LASSO_DBCORRUPT = -80,

  /// <summary>
  /// General error.
  /// </summary>
  LASSO_DBERROR = -70,

  /// <summary>
  /// Bad Table of Contents found at open.
  /// </summary>
  LASSO_BADTOC = -60,

  /// <summary>
  /// Index or specified value out of legal range.
  /// </summary>
  LASSO_OUTOFRANGE = -50,

  /// <summary>
  /// SDK cannot allocate memory.
  /// </summary>
  LASSO_MEMERROR = -40,

  /// <summary>
  /// Required pointer argument is a null pointer.
  /// </summary>
  LASSO_NULLPOINTER = -30,

  /// <summary>
  /// Error in reading or writing database file.
  /// </summary>
  LASSO_IOERROR = -20,

  /// <summary>
  /// General error.
  /// </summary>
  LASSO_ERROR = -10,

  /// <summary>
  /// Success.
  /// </summary>
  LASSO_OK = 0,
        /// <summary>
  /// Database patch update completed.
  /// </summary>
  LASSO_DBUPDATEFINISH = 1,

  /// <summary>
  /// IDatabaseUpdate::LockForUpdate succeeded but the update was not begun and the session handle has been released.
  /// </summary>
  LASSO_DBUPDATEINPROGRESS = 2,

  /// <summary>
  /// IDatabaseUpdate::ApplyDelta was called with bEnd = false to terminate the mutli-call update.
  /// </summary>
  LASSO_UPDATEABORTED = 3,

  /// <summary>
  /// A positive status, so an empty search is not treated as a failure.
  /// </summary>
  LASSO_NORESULTS = 10,

  /// <summary>
  /// Setting for the number of hits exceeds the possible range. (SetMaxHits)
  /// When using SearchLite, the error is also this error at the time of the long sentence size over of the Doc buffer.
  /// </summary>
  LASSO_DBBUSY = 20,

  /// <summary>
  /// Returns when there are more Search results than what Results object can hold.
  /// Returned when SearchLite, SearchPhraseLite and setting for the number of hits exceeds the possible range.
  /// </summary>
  LASSO_NEEDMORE = 30,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED0 = 900,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED1 = 910,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED2 = 920,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED3 = 930,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED4 = 940,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED5 = 950,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED6 = 960,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED7 = 970,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED8 = 980,

  /// <summary>
  /// Start address of the reserved value.
  /// </summary>
  LASSO_RESERVED9 = 990,

  /// <summary>
  /// Acquired so as to coexist because it has not been implemented in the error due to the version.
  /// </summary>
  LASSO_NOTIMPLMNTD = 9999,
    }

    /// <summary>
    /// The fields are declared in order with no explicit layout attribute, so reordering them would
    /// change their marshalled positions.
    /// </summary>
    public struct LassoAlbum_t
    {
        public LassoString_t Id;

        /// <summary>
        /// This pair gives the disc's position within the set and the total number of discs.
        /// </summary>
        public int nMediaNum;

        public int nMediaCount;

        public LassoString_t Title;

        public LassoString_t TitleYomi;

        public LassoArtist_t Performer;

        public LassoArtist_t Composer;

        public LassoGenre_t Genre;

        /// <summary>
        /// Track data is reached through a pointer wrapper, so it must be read while the native
        /// memory it points to is still valid.
        /// </summary>
        public PtrArray<LassoTrack_t> Tracks;

        public int nConfidence;

        public LassoString_t Language;

        public LassoString_t ImageUrl;

        /// <summary>
        /// The image is a raw pointer plus a size, so its lifetime belongs to the native side, not
        /// to this struct.
        /// </summary>
        public LassoImage_t Image;

        public LassoString_t Upc;

        public LassoString_t RelYear;
    }

    public struct LassoArtist_t
    {
        public LassoString_t Id;

        public LassoString_t Name;

        public LassoString_t NameYomi;
    }

    public enum LassoDBObjectResult
    {
        OK = 0,

        NG = 1,
        FileNotFound = 2
    }

    public struct LassoGenre_t
    {
        public LassoString_t Id;

        public LassoString_t Name;
    }

    /// <summary>
    /// nSize gives the number of bytes readable at pData; if pData is zero, no image is present.
    /// </summary>
    public struct LassoImage_t
    {
        public int nSize;

        public IntPtr pData;
    }

    public struct LassoName_t
    {
        public LassoString_t Id;

        public LassoString_t Name;

        public LassoString_t NameYomi;
    }

    /// <summary>
    /// nMatches gives how many entries may be read through ppTextMatch.
    /// </summary>
    public struct LassoTextMatchList_t
    {
        public int nMatches;

        public StructPtr<LassoTextMatch_t> ppTextMatch;
    }

    public struct LassoTextMatch_t
    {
        public LassoString_t Id;

        public LassoString_t Text;

        public int nConfidence;
    }

    public struct LassoTrack_t
    {
        public LassoString_t Id;

        public LassoString_t Title;

        public LassoString_t TitleYomi;

        public LassoArtist_t Performer;

        public LassoArtist_t Composer;

        public LassoGenre_t Genre;

        /// <summary>
        /// The field carries no unit; check the native definition before converting it.
        /// </summary>
        public int nTime;

        public LassoString_t Language;

        public int nConfidence;

        /// <summary>
        /// Together these place the track on a specific disc and at a specific position on it.
        /// </summary>
        public int nMediaNum;

        public int nTrackNum;
    }
}
