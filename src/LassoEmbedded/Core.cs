using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LassoEmbedded {
	/// <summary>
	/// CDディクショナリへのLASSOハンドル管理用構造体
	/// </summary>
	public struct LassoHandle {
		/// <summary>
		/// LASSOハンドル本体
		/// ネイティブコードから取得し、他API群で扱うために使用する
		/// </summary>
		public IntPtr ptr;

		/// <summary>NULLポインタ判定</summary>
		public bool IsNull {
			// A zero pointer means no handle has been obtained or it has been cleared.
			get { return ptr == IntPtr.Zero; }
		}

		/// <summary>
		/// ポインタをNULLで初期化
		/// ネイティブ側でインスタンスが破棄されている場合があるため、ネイティブコールのたびに行うこと
		/// </summary>
		public void Clear() {
			ptr = IntPtr.Zero;
		}
	};

	/// <summary>
	/// ポインタを内包する構造体
	/// </summary>
	/// <typeparam name="T">ポインタの型</typeparam>
	public struct StructPtr<T> where T : struct {
		/// <summary>
		/// ポインタ本体
		/// </summary>
		public IntPtr ptr;

		/// <summary>NULLポインタ判定</summary>
		public bool IsNull {
			get { return ptr == IntPtr.Zero; }
		}

		/// <summary>
		/// ポインタをNULLで初期化
		/// ネイティブ側でインスタンスが破棄されている場合があるため、ネイティブコールのたびに行うこと
		/// </summary>
		public void Clear() {
			ptr = IntPtr.Zero;
		}

		/// <summary>
		/// ポインタの指す構造体
		/// </summary>
		public T Value {
			// Each read marshals a fresh copy; changes to the returned value never reach native
			// memory, and a null or freed pointer fails here.
			get { return (T)Marshal.PtrToStructure(ptr, typeof(T)); }
		}
	};

	/// <summary>
	/// 標準的な配列の実装
	/// </summary>
	/// <typeparam name="T">配列の要素の型</typeparam>
	public struct StandardArray<T> where T : struct {
		/// <summary>
		/// 配列の長さ
		/// </summary>
		private int length;
		/// <summary>
		/// 配列の実態へのポインタ
		/// </summary>
		private IntPtr ptr;

		/// <summary>
		/// 配列の長さ
		/// </summary>
		public int Length {
			get { return length; }
		}

		/// <summary>
		/// 添字による配列の要素のアクセス
		/// </summary>
		/// <param name="index">添字</param>
		/// <returns>index番目の値</returns>
		public T this[int index] {
			get {
				if (index < 0 || this.length <= index)
					throw new IndexOutOfRangeException();
				// Elements lie back to back, so element index starts SizeOf(T) * index bytes past
				// ptr; for an int array index 3 starts 12 bytes in. The address is built as a
				// 64-bit integer so the offset does not wrap on 64-bit processes.
				return (T)Marshal.PtrToStructure((IntPtr)(ptr.ToInt64() + Marshal.SizeOf(typeof(T)) * index), typeof(T));
			}
		}

		/// <summary>
		/// 配列の各要素を巡回するためのイテレータ
		/// </summary>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator() {
			for (int i = 0; i < this.Length; i++) {
				yield return this[i];
			}
		}
	}

	/// <summary>
	/// ポインタの配列のポインタ(つまりダブルポインタ)で表現される配列
	/// </summary>
	/// <typeparam name="T">配列の要素の型</typeparam>
	public struct PtrArray<T> where T : struct {
		/// <summary>
		/// ダブルポインタの配列
		/// </summary>
		private StandardArray<IntPtr> ary;

		/// <summary>
		/// 配列の長さ
		/// </summary>
		public int Length {
			get { return ary.Length; }
		}

		/// <summary>
		/// 添字によるアクセス
		/// </summary>
		/// <param name="index">添字</param>
		/// <returns>indexで参照されるポインタの示す値</returns>
		public T this[int index] {
			get {
				if (index < 0 || this.Length <= index)
					throw new IndexOutOfRangeException();
				// Each slot holds a pointer, not the element itself, so the element is read from
				// the address stored in the slot.
				IntPtr p = ary[index];
				return (T)Marshal.PtrToStructure(p, typeof(T));
			}
		}

		/// <summary>
		/// 各要素を巡回するためのイテレータ
		/// </summary>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator() {
			for (int i = 0; i < this.Length; i++) {
				yield return this[i];
			}
		}
	}

	/// <summary>
	/// 標準的な配列へのポインタの実装
	/// </summary>
	/// <typeparam name="T">配列の型</typeparam>
	public struct StandardArrayPtr<T> where T : struct {
		/// <summary>
		/// 配列へのポインタ
		/// </summary>
		private IntPtr ptr;

		/// <summary>NULLポインタ判定</summary>
		public bool IsNull {
			get { return ptr == IntPtr.Zero; }
		}

		/// <summary>
		/// ポインタをNULLで初期化
		/// ネイティブ側でインスタンスが破棄されている場合があるため、ネイティブコールのたびに行うこと
		/// </summary>
		public void Clear() {
			ptr = IntPtr.Zero;
		}

		/// <summary>
		/// ポインタの先の配列の長さ
		/// </summary>
		public int Length {
			// The length is the first int of the native block and is reread on every access, so
			// Length, the indexer and the iterator all need a non-null pointer.
			get { return Marshal.ReadInt32(ptr); }
		}

		/// <summary>
		/// 添字によるアクセス
		/// </summary>
		/// <param name="index">添字</param>
		/// <returns>indexで参照される配列の値</returns>
		public T this[int index] {
			get {
				if (index < 0 || this.Length <= index)
					throw new IndexOutOfRangeException();
				// The native block holds an int count first and then a pointer to an array of
				// element pointers, so the pointer is read at offset SizeOf(int). That assumes no
				// padding between the count and the pointer.
				IntPtr p = Marshal.ReadIntPtr(ptr, Marshal.SizeOf(typeof(int)));
				// Each slot of the pointer array is pointer-sized, so element index is read at
				// SizeOf(IntPtr) * index: on a 64-bit process index 2 is 16 bytes in.
				IntPtr q = Marshal.ReadIntPtr(p, Marshal.SizeOf(typeof(IntPtr)) * index);
				return (T)Marshal.PtrToStructure(q, typeof(T));
			}
		}

		/// <summary>
		/// 各要素を巡回するためのイテレータ
		/// </summary>
		/// <returns>イテレータ</returns>
		public IEnumerator<T> GetEnumerator() {
			for (int i = 0; i < this.Length; i++) {
				yield return this[i];
			}
		}
	}

	/// <summary>
	/// 言語フィルター
	/// </summary>
	public struct LASSO_LANGUAGE {
		private readonly String lang;
		/// <summary>
		/// The constructor is private, so only the predefined filters below can be passed to native
		/// calls.
		/// </summary>
		LASSO_LANGUAGE(String lang) {
			this.lang = lang;
		}
		/// <summary>
		/// 言語の優先順位なし
		/// </summary>
		public static readonly LASSO_LANGUAGE NOTDEFINED = new LASSO_LANGUAGE("all");
		/// <summary>
		/// 全ての言語
		/// </summary>
		public static readonly LASSO_LANGUAGE ALL = new LASSO_LANGUAGE("all");
		/// <summary>
		/// 英語のみ
		/// </summary>
		public static readonly LASSO_LANGUAGE ENGLISHONLY = new LASSO_LANGUAGE("en");
		/// <summary>
		/// 日本語のみ
		/// </summary>
		public static readonly LASSO_LANGUAGE JAPANESEONLY = new LASSO_LANGUAGE("ja");
		/// <summary>
		/// 英語を優先して返す
		/// </summary>
		public static readonly LASSO_LANGUAGE ENGLISHFIRST = new LASSO_LANGUAGE("en/all");
		/// <summary>
		/// 日本語を優先して返す
		/// </summary>
		public static readonly LASSO_LANGUAGE JAPANESEFIRST = new LASSO_LANGUAGE("ja/all");
	}

	/// <summary>
	/// LASSOで使用する文字列の実体
	/// </summary>
	public struct LassoString_t {
		/// <summary>
		/// 文字列の長さ
		/// </summary>
		public int nSize;

		/// <summary>
		/// 文字列の実体へのポインタ
		/// </summary>
		public IntPtr ptr;

		/// <summary>
		/// 文字列を取得する
		/// </summary>
		/// <param name="enc">実体のエンコード</param>
		/// <returns>文字列データ</returns>
		public String GetString(Encoding enc) {
			// nSize is a byte count, not a character count, and no terminator is assumed; a zero
			// size gives an empty string.
			byte[] buf = new byte[this.nSize];
			Marshal.Copy(ptr, buf, 0, buf.Length);
			return enc.GetString(buf);
		}

		/// <summary>
		/// 文字列データ
		/// </summary>
		public String Value {
			// The native text is taken as UTF-8 unless GetString is called with another encoding.
			get { return GetString(Encoding.UTF8); }
		}

		/// <summary>
		/// 文字列化メソッド
		/// </summary>
		/// <returns>Stringを返す</returns>
		public override String ToString() {
			return Value;
		}
	}

	/// <summary>
	/// LassoStringの配列
	/// </summary>
	public struct LassoStringList_t {
		/// <summary>
		/// 配列
		/// </summary>
		private StandardArray<LassoString_t> ary;

		/// <summary>
		/// 配列の長さ
		/// </summary>
		public int Length {
			get { return ary.Length; }
		}

		/// <summary>
		/// 添字アクセス
		/// </summary>
		/// <param name="index">添字</param>
		/// <returns>index番目の文字列</returns>
		public String this[int index] {
			// The bounds check is done by the inner array, which throws IndexOutOfRangeException.
			get { return ary[index].Value; }
		}

		/// <summary>
		/// 各要素を巡回するためのイテレータ
		/// </summary>
		/// <returns>イテレータ</returns>
		public IEnumerator<String> GetEnumerator() {
			for (int i = 0; i < this.Length; i++) {
				yield return this[i];
			}
		}
	}

	/// <summary>
	/// Lassoで使用するTOCの実体
	/// </summary>
	public struct LassoCdToc_t {
		/// <summary>
		/// 配列
		/// </summary>
		private StandardArray<int> ary;

		/// <summary>
		/// 配列の長さ
		/// </summary>
		public int Length {
			get { return ary.Length; }
		}

		/// <summary>
		/// 添字によるアクセス
		/// </summary>
		/// <param name="index">添字</param>
		/// <returns>index番目の値(トラック番号)</returns>
		public int this[int index] {
			get { return ary[index]; }
		}
	}
}//LassoEmbedded
