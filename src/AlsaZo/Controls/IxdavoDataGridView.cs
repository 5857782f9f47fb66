/*
 * A read-only grid that lists update files and tracks each one's progress through the NotYet,
 * Downloaded and Completed states. Callers first build the columns with AddColumn, then add one
 * row per file with AddUpdateInfo. As work proceeds, they move rows between states with SetState,
 * which finds rows by UPDATER_ID. The query methods scan every row's UPDATE_STATE cell to total
 * the sizes still to fetch, count unfinished rows, or find the next one. Cells keep raw typed
 * values, an enum for the state and a long for the size, and OnCellFormatting turns them into text
 * only when they are painted.
 */
namespace AlsaZo.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using AlsaZo.Properties;
    using AlsaZo.Utility;

    /// <summary>
    /// 更新ファイル一覧。UPDATE_STATEのセルはDbUpdateStateを、FILE_SIZEのセルはバイト数を保持し、
    /// 表示時に文字列にする
    /// </summary>
    public class IxdavoDataGridView : DataGridView
    {
        /// <summary>
        /// 列を追加します
        /// </summary>
        public void AddColumn(string name, string headerText, int width, bool visible)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.Width = width;
            // With AutoSizeColumnsMode.Fill the widths share the grid in these proportions.
            column.FillWeight = width;
            column.Visible = visible;
            column.ReadOnly = true;
            // No header-click sorting is offered, so rows stay in the order AddUpdateInfo added
            // them, and GetNextUpdaterIndex returns the earliest added unfinished file.
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Columns.Add(column);
        }

        /// <summary>
        /// 更新ファイルの行を末尾に追加します
        /// </summary>
        public void AddUpdateInfo(string updaterId, string title, DbUpdateState state, string version, long fileSize, DateTime published, string url, string md5)
        {
            // Rows.Add() returns the index of the new empty row, and the row is fetched by that
            // index so its cells can be filled.
            DataGridViewRow row = this.Rows[this.Rows.Add()];
            // A row of its own style, so that its colour is its own (Mono's rows share the template's).
            row.DefaultCellStyle = new DataGridViewCellStyle(row.DefaultCellStyle);
            // Cells are looked up by column name, so AddColumn must already have created
            // UPDATER_ID, FILE_NAME, UPDATE_STATE, VERSION, FILE_SIZE, PUBLISHED, URL and MD5; an
            // unknown name makes the lookup fail.
            row.Cells["UPDATER_ID"].Value = updaterId;
            row.Cells["FILE_NAME"].Value = title;
            // The state is stored as the enum itself and the size as a long, because GetState and
            // GetToTalDownloadSize cast them back and OnCellFormatting chooses its text by these
            // exact types.
            row.Cells["UPDATE_STATE"].Value = state;
            row.Cells["VERSION"].Value = version;
            row.Cells["FILE_SIZE"].Value = fileSize;
            row.Cells["PUBLISHED"].Value = published;
            row.Cells["URL"].Value = url;
            row.Cells["MD5"].Value = md5;
        }

        /// <summary>
        /// 行の文字色を設定します
        /// </summary>
        public void SetRowTextColor(int index, Color color)
        {
            // Both colours are set so the row text looks the same whether or not the row is
            // selected.
            this.Rows[index].DefaultCellStyle.ForeColor = color;
            this.Rows[index].DefaultCellStyle.SelectionForeColor = color;
        }

        /// <summary>
        /// 更新ファイルの状態を設定します（完了になった行は既定の文字色に戻す）
        /// </summary>
        public void SetState(string updaterId, DbUpdateState state)
        {
            // Every row whose id matches is updated, not only the first one found.
            foreach (DataGridViewRow row in this.Rows)
            {
                if (row.Cells["UPDATER_ID"].Value.ToString() == updaterId)
                {
                    row.Cells["UPDATE_STATE"].Value = state;
                    if (state == DbUpdateState.Completed)
                    {
                        // Color.Empty leaves the foreground unset, so the row falls back to the
                        // grid's inherited colour; the selection colour is taken back from the row
                        // template.
                        row.DefaultCellStyle.ForeColor = Color.Empty;
                        row.DefaultCellStyle.SelectionForeColor = this.RowTemplate.DefaultCellStyle.SelectionForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// まだダウンロードしていない更新ファイルのサイズ合計（バイト）
        /// </summary>
        public long GetToTalDownloadSize()
        {
            // Only NotYet rows count. For example, NotYet rows of 1000 and 2000 bytes plus a
            // Downloaded row of 500 give 3000.
            long total = 0;
            foreach (DataGridViewRow row in this.Rows)
            {
                if (GetState(row) == DbUpdateState.NotYet)
                {
                    total += (long)row.Cells["FILE_SIZE"].Value;
                }
            }
            return total;
        }

        /// <summary>
        /// ダウンロード済みの更新ファイルがあるかどうか
        /// </summary>
        public bool IsUpdateFileExist
        {
            get
            {
                // Returns at the first Downloaded row, and returns false for an empty grid.
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (GetState(row) == DbUpdateState.Downloaded)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 適用が完了していない更新ファイルの数
        /// </summary>
        public int GetUpdateFileCount()
        {
            // Both NotYet and Downloaded rows count as not yet applied.
            int count = 0;
            foreach (DataGridViewRow row in this.Rows)
            {
                if (GetState(row) != DbUpdateState.Completed)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 適用が完了していない最初の行の位置（なければ-1）
        /// </summary>
        public int GetNextUpdaterIndex()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                if (GetState(row) != DbUpdateState.Completed)
                {
                    // Gives the grid index of the first row not Completed, scanning top to bottom.
                    // The result is -1 when the grid is empty or every row is Completed.
                    return row.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// すべての行を削除します
        /// </summary>
        public void Clear()
        {
            this.Rows.Clear();
        }

        /// <summary>
        /// A DbUpdateState becomes its resource text and any long becomes a size string such as
        /// "1.50 MB". Setting FormattingApplied keeps the grid from formatting the value again. The
        /// base call comes last, so CellFormatting handlers see the converted value.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value is DbUpdateState)
            {
                e.Value = GetStateText((DbUpdateState)e.Value);
                e.FormattingApplied = true;
            }
            else if (e.Value is long)
            {
                e.Value = MemorySizeUtility.ToDisplayString((long)e.Value);
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }

        private static DbUpdateState GetState(DataGridViewRow row)
        {
            return (DbUpdateState)row.Cells["UPDATE_STATE"].Value;
        }

        /// <summary>
        /// Any state other than Downloaded or Completed is shown with the NotYet text.
        /// </summary>
        private static string GetStateText(DbUpdateState state)
        {
            switch (state)
            {
                case DbUpdateState.Downloaded:
                    return Resources.String_DBUpdateState_Downloaded;
                case DbUpdateState.Completed:
                    return Resources.String_DBUpdateState_Completed;
                default:
                    return Resources.String_DBUpdateState_NotYet;
            }
        }
    }
}
