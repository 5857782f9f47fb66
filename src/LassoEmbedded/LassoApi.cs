/*
 * Declares cdecl P/Invoke bindings into the native dictionary library, plus managed overloads that
 * adapt their arguments. LassoStartup yields a LassoHandle that the lookup, version and update
 * calls all take as their first argument. Lookups return native memory wrapped in StructPtr or
 * StandardArrayPtr, and each wrapper type has a LassoFree* binding whose parameter type matches
 * it. The public wrappers turn .NET strings into null-terminated UTF-8 byte arrays for the private
 * externs that take byte[]. GetSAK first asks the library for a length, then has it fill an
 * unmanaged buffer of that size and copies the result out.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace LassoEmbedded {
	/// <summary>
	/// Lassoのネイティブクラスへのアクセッサの実装
	/// </summary>
	public static class LassoApi {
		/// <summary>
		/// ネイティブDLLへのパス
		/// </summary>
		private const String LASSO_DLL = "LassoEmbeddedDll.dll";

		/// <summary>
		/// CDディクショナリ初期化
		///　辞書情報などで領域が解放されます
		/// </summary>
		/// <param name="pFileName">対象ファイル名(CDディクショナリへのパス)</param>
		/// <param name="nMaxRam">最大割り当てメモリ(BYTE必要数以下を設定した場合は必要数を設定)</param>
		/// <param name="pHandle">LASSOハンドル(これ以下のAPIで必要)</param>
		/// <returns></returns>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern private LASSO_RESULT LassoStartup(byte[] pFileName, int nMaxRam, byte[] Key, out LassoHandle pHandle);

		/// <summary>
		/// 引数のハンドルが参照するディクショナリファイルをクローズし、ハンドルを無効化します
		/// </summary>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoShutdown(LassoHandle pHandle);

		/// <summary>
		/// CD_TOC_t構造体の生成(トラック開始位置の配列から生成)
		/// </summary>
		/// <param name="pTrackTimes">トラック開始位置の配列</param>
		/// <param name="nTrackCount">トラック数</param>
		/// <param name="ppCdToc">CD_TOC_t構造体</param>
		/// <returns></returns>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoCdTocFromTrackTimes(int[] pTrackTimes, int nTrackCount, out StructPtr<LassoCdToc_t> ppCdToc);

		/// <summary>
		/// CD_TOC_t構造体の生成(AMGTOC文字列から生成)
		/// </summary>
		/// <param name="pCdTocStr">AMGTOC文字列</param>
		/// <param name="ppCdToc">CD_TOC_t構造体</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoCdTocFromNordevexToc(String pCdTocStr, out StructPtr<LassoCdToc_t> ppCdToc);

		/// <summary>
		/// UPCコードでのリトリーブ
		/// </summary>
		/// <param name="pHandle">Startupで登録したディクショナリの識別子</param>
		/// <param name="pUpc">UPCコード</param>
		/// <param name="nEncoding">文字エンコード情報</param>
		/// <param name="ppCdToc">CD_TOC_t構造体</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoCdUpcLookup(LassoHandle pHandle, String pUpc, LASSO_ENCODING nEncoding, out StructPtr<LassoCdToc_t> ppCdToc);

		/// <summary>
		/// 検索
		/// </summary>
		/// <param name="pHandle">Startupで登録したディクショナリの識別子</param>
		/// <param name="pCdToc">目次情報を含んだCD_TOC_t構造体</param>
		/// <param name="nEncoding">文字エンコード情報</param>
		/// <param name="pLanguage">言語で絞り込む際に指定</param>
		/// <param name="nMaxAlbums">検索ヒット件数の上限</param>
		/// <param name="ppAlbumList">アルバム情報配列</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoCdTocLookup(LassoHandle pHandle, StructPtr<LassoCdToc_t> pCdToc, LASSO_ENCODING nEncoding, LASSO_LANGUAGE pLanguage, int nMaxAlbums, out StandardArrayPtr<LassoAlbum_t> ppAlbumList);

		/// <summary>
		/// アルバム検索に対する「完全一致」に関するフラグを設定します。
		/// 1を指定した場合は完全一致で動作するようになります(NSO/JSO対応)
		/// </summary>
		/// <param name="i">1:完全一致ON, 0:完全一致OFF(デフォルト)</param>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoSetExactTextMatch(int i);
		/// <summary>
		/// テキスト検索
		/// </summary>
		/// <param name="pHandle">Startupで登録したディクショナリの識別子</param>
		/// <param name="pSearchText">対象テキストデータ</param>
		/// <param name="nEncoding">エンコード</param>
		/// <param name="pLanguage">希望NSO言語</param>
		/// <param name="nMaxMatches">検索ヒット件数の上限</param>
		/// <param name="ppTextMatchList">ヒットした文字列</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoTextAlbTitle(LassoHandle pHandle, String pSearchText, LASSO_ENCODING nEncoding, LASSO_LANGUAGE pLanguage, int nMaxMatches, out StandardArrayPtr<LassoTextMatch_t> ppTextMatchList);

		/// <summary>
		/// Looks up albums by an id string and a media number and returns them through ppAlbumList.
		/// Its StandardArrayPtr&lt;LassoAlbum_t&gt; type is the same one LassoFreeAlbumList
		/// accepts.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoCdIdLookup(LassoHandle pHandle, String pCdId, int nMediaNumber, LASSO_ENCODING nEncoding, out StandardArrayPtr<LassoAlbum_t> ppAlbumList);

		/// <summary>
		/// CDディクショナリのバージョンを取得
		/// </summary>
		/// <param name="pHandle">ハンドル</param>
		/// <param name="pMajor">メジャーバージョン(出力)</param>
		/// <param name="pMinor">マイナーバージョン(出力)</param>
		/// <param name="pRevision">リビジョン(出力)</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoDbVersion(LassoHandle pHandle, out int pMajor, out int pMinor, out int pRevision);
		/// <summary>
		/// CDディクショナリのアップデートを行います
		/// </summary>
		/// <param name="pHandle">ハンドル</param>
		/// <param name="pUpdateFile">アップデートパッケージファイルへのパスを指定します</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern private LASSO_RESULT LassoDbUpdate(LassoHandle pHandle, byte[] pUpdateFile);
		/// <summary>
		/// コールバック用デリゲート
		/// </summary>
		/// <param name="nStatus">進捗コード</param>
		/// <param name="nProgres">進捗率</param>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void UpdateProgressCallbackDelegate(int nStatus, int nProgres);

		/// <summary>
		/// CDディクショナリのアップデートを非同期で行います
		/// </summary>
		/// <param name="pFunc">進捗状況を通知する為のfunctionオブジェクト</param>
		/// <param name="pHandle">ハンドル</param>
		/// <param name="pUpdateFile">アップデートパッケージファイルへのパスを指定します</param>
		/// <returns>処理結果</returns>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern private LASSO_RESULT LassoAsyncDbUpdate(LassoHandle pHandle, byte[] pUpdateFile, UpdateProgressCallbackDelegate pFunc);
		/// <summary>
		/// LassoAsyncDbUpdate実行中に中断要求を行います
		/// </summary>
		/// <param name="pHandle">ハンドル</param>
		/// <returns></returns>
		[DllImport(LASSO_DLL, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoAsyncAbortDbUpdate(LassoHandle pHandle);
		/// <summary>
		/// The pointer struct is passed by value, so the native call cannot zero the caller's copy.
		/// Call Clear on it afterwards so that IsNull reports the release.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeAlbum(StructPtr<LassoAlbum_t> pAlbum);

		/// <summary>
		/// Takes the same StandardArrayPtr&lt;LassoAlbum_t&gt; type that LassoCdTocLookup and
		/// LassoCdIdLookup return through their out parameters.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeAlbumList(StandardArrayPtr<LassoAlbum_t> pAlbumList);
		/// <summary>
		/// Accepts the StructPtr&lt;LassoCdToc_t&gt; produced by the LassoCdTocFrom* calls and
		/// LassoCdUpcLookup.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeCdToc(StructPtr<LassoCdToc_t> pCdToc);

		/// <summary>
		/// Like the other Free bindings, it receives a copy of the wrapper, so the caller's pointer
		/// field keeps its old address.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeTrackList(StandardArrayPtr<LassoTrack_t> pTrackList);

		/// <summary>
		/// Releases a single LassoString_t through its StructPtr wrapper. Read Value before this
		/// call, because GetString copies from ptr.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeString(StructPtr<LassoString_t> pString);

		/// <summary>
		/// Matches the StandardArrayPtr&lt;LassoTextMatch_t&gt; that LassoTextAlbTitle returns.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeTextMatchList(StandardArrayPtr<LassoTextMatch_t> pTextMatchList);

		/// <summary>
		/// The single-element counterpart of LassoFreeTextMatchList.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern public LASSO_RESULT LassoFreeTextMatch(StructPtr<LassoTextMatch_t> pTextMatch);

		/// <summary>
		/// Returns the byte count that GetSAK allocates and copies. The two calls must agree on
		/// this size.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static private extern int GetLassoSAKLength();
		/// <summary>
		/// Writes at most bufferSize bytes into a buffer that the caller allocates and frees.
		/// </summary>
		[DllImport(LASSO_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static private extern bool GetLassoSAK(IntPtr buffer, int bufferSize);

		/*
		 * SdkのWrapper定義
		 */
		public static LASSO_RESULT LassoStartup(String pFileName, int nMaxRam, byte[] Key, out LassoHandle pHandle) {
			// ASCIIEncoding.UTF8 is the inherited Encoding.UTF8, so the path is encoded as UTF-8,
			// not ASCII. The appended '\0' adds the terminator that a byte[] argument does not
			// carry on its own. For example, "a.dic" becomes 6 bytes, and each kana or kanji
			// character takes 3 bytes.
			return LassoStartup(ASCIIEncoding.UTF8.GetBytes(pFileName + '\0'), nMaxRam, Key, out pHandle);
		}
		/// <summary>
		/// Public overload that hides the byte[] extern of the same name and applies the same
		/// null-terminated UTF-8 conversion.
		/// </summary>
		public static LASSO_RESULT LassoDbUpdate(LassoHandle pHandle, String pUpdateFile) {
			return LassoDbUpdate(pHandle, ASCIIEncoding.UTF8.GetBytes(pUpdateFile + '\0'));
		}
		/// <summary>
		/// pFunc is marshaled as a cdecl function pointer. The caller must keep a reference to the
		/// delegate until the update ends, otherwise the garbage collector may reclaim it while
		/// native code can still call it.
		/// </summary>
		public static LASSO_RESULT LassoAsyncDbUpdate(LassoHandle pHandle, String pUpdateFile, UpdateProgressCallbackDelegate pFunc) {
			return LassoAsyncDbUpdate(pHandle, ASCIIEncoding.UTF8.GetBytes(pUpdateFile + '\0'), pFunc);
		}
		/// <summary>
		/// Copies the library's byte sequence into a managed array whose length is the one
		/// GetLassoSAKLength reports.
		/// </summary>
		public static byte[] GetSAK() {
			IntPtr pBuffer = IntPtr.Zero;
			byte[] sak = null;
			// The length is queried before the try block, so an exception here leaves nothing to
			// free.
			int bufLen = GetLassoSAKLength();
			try {
				// Allocation happens inside the try block, so the finally block releases the
				// buffer even if GetLassoSAK or Marshal.Copy throws.
				pBuffer = Marshal.AllocHGlobal(bufLen);
				GetLassoSAK(pBuffer, bufLen);
				// The managed array is sized to bufLen, so the copy below moves exactly the bytes
				// that were allocated.
				sak = new byte[bufLen];
				Marshal.Copy(pBuffer, sak, 0, bufLen);
			}
			finally {
				// pBuffer is still IntPtr.Zero if AllocHGlobal threw, and in that case there is
				// nothing to free.
				if (pBuffer != IntPtr.Zero) {
					Marshal.FreeHGlobal(pBuffer);
					pBuffer = IntPtr.Zero;
				}
			}
			// This line is reached only when no exception occurred, and in that case sak holds
			// bufLen copied bytes.
			return sak;
		}
	}//LassoApi
}//LassoEmbedded
