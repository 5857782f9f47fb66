/*
 * Checks what the update list is built from: RssReader reading the shipped feed, MainForm's
 * private version comparison and update-path helper, and IxdavoDataGridView's per-row state
 * bookkeeping. Private.Call reaches the private members, on a MainForm instance or, for
 * GetUpdateFilePath, on the type itself. The grid test repeats the designer's setup first, because
 * the indexes and counts it asserts assume there is no placeholder row.
 */
using System;
using System.Drawing;
using System.IO;
using AlsaZo.Controls;
using AlsaZo.RSS;
using AlsaZo.Utility;
using Xunit;

namespace AlsaZo.Tests
{
    /// <summary>
    /// The rules that the update list rests on: the feed, the version order, the update folder
    /// and the rows' states.
    /// </summary>
    public class UpdateListTests
    {
        [Fact]
        public void RssReader_ReadsTheShippedFeedNewestFirstWithTheRealSizesAndMd5s()
        {
            RssReader reader = new RssReader();

            Assert.True(reader.LoadXml(Data.Shipped("stubs/update-server/rss.xml")));

            // Items keep the feed's newest-first order, so index 1 is the older 1.0.1 package.
            Assert.Equal(new[] { "1.1.0", "1.0.1" }, reader.Items.ConvertAll(i => i.Version).ToArray());
            DbUpdaterInfo item = reader.Items[1];
            Assert.Equal("LASSO-1.0.1", item.UpdaterId);
            Assert.Equal("LASSO_1.0.1.UPD", item.Title);
            Assert.Equal(new DateTime(2026, 11, 1, 9, 0, 0, DateTimeKind.Utc), item.PublishedDate.ToUniversalTime());
            Assert.Equal("http://localhost:8731/LASSO_1.0.1.UPD", item.URL);
            // Sizes and MD5s are checked against the package files themselves, so the feed must
            // stay in step with the stubs it describes.
            foreach (DbUpdaterInfo info in reader.Items)
            {
                string package = Data.Shipped("stubs/update-server/" + info.Title);
                Assert.Equal(new FileInfo(package).Length, info.FileSize);
                Assert.Equal(Data.Md5(File.ReadAllText(package)), info.MD5);
            }
        }

        [Fact]
        public void RssReader_RefusesAFileItCannotReadAndKeepsItsItems()
        {
            string folder = Data.TempFolder();
            string bad = Path.Combine(folder, "rss.xml");
            RssReader reader = new RssReader();
            Assert.True(reader.LoadXml(Data.Shipped("stubs/update-server/rss.xml")));

            // An item with only a title, text that is not XML, and a missing file each make
            // LoadXml return false.
            File.WriteAllText(bad, "<rss><channel><item><title>x</title></item></channel></rss>");
            Assert.False(reader.LoadXml(bad));
            File.WriteAllText(bad, "not xml");
            Assert.False(reader.LoadXml(bad));
            Assert.False(reader.LoadXml(Path.Combine(folder, "none.xml")));
            // The two items from the earlier good load survive, so a failed load does not clear or
            // replace the list.
            Assert.Equal(2, reader.Items.Count);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// 1.9.9 against 2.0.0 gives 1, and 1.3.0 against 1.2.9 gives -1. So an earlier part
        /// outweighs all later ones, whatever their values.
        /// </summary>
        [Theory]
        [InlineData("1.2.3", "1.3.0", 1)]
        [InlineData("1.2.3", "1.2.4", 1)]
        [InlineData("1.9.9", "2.0.0", 1)]
        [InlineData("1.2.3", "1.2.3", 0)]
        [InlineData("1.2.3", "1.2.2", -1)]
        [InlineData("1.3.0", "1.2.9", -1)]
        [InlineData("2.0.0", "1.9.9", -1)]
        public void CompareDbVersion_IsOneOnlyForAHigherUpdate(string master, string update, int expected)
        {
            using (MainForm form = new MainForm())
            {
                Assert.Equal(expected, Private.Call(form, "CompareDbVersion", master, update));
            }
        }

        [Fact]
        public void GetUpdateFilePath_KeepsNamesInsideTheUpdateFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "upd");

            Assert.Equal(Path.Combine(folder, "LASSO_1.0.1.UPD"), Private.Call(typeof(MainForm), "GetUpdateFilePath", folder, "LASSO_1.0.1.UPD"));
            // ../upd2/x.UPD lands in a sibling folder whose name begins with the folder's own
            // name. It must still give null, so a plain text-prefix match would not pass this
            // test.
            Assert.Null(Private.Call(typeof(MainForm), "GetUpdateFilePath", folder, "../x.UPD"));
            Assert.Null(Private.Call(typeof(MainForm), "GetUpdateFilePath", folder, "../upd2/x.UPD"));
            Assert.Null(Private.Call(typeof(MainForm), "GetUpdateFilePath", folder, "/etc/passwd"));
        }

        [Fact]
        public void UpdaterList_CountsSizesAndColoursByState()
        {
            // The unit names must be set before the FILE_SIZE text is formatted, or the 1.00 KB
            // check below fails.
            MemorySizeUtility.Initialize("GB", "MB", "KB");
            using (IxdavoDataGridView list = new IxdavoDataGridView())
            {
                // As MainForm's designer sets it.
                list.AllowUserToAddRows = false;
                foreach (string name in new[] { "FILE_NAME", "UPDATE_STATE", "VERSION", "FILE_SIZE", "PUBLISHED", "UPDATER_ID", "URL", "MD5" })
                {
                    list.AddColumn(name, name, 100, true);
                }
                Assert.Equal(-1, list.GetNextUpdaterIndex());

                // One row per state: c is done, b is on disk, and a is not yet fetched.
                list.AddUpdateInfo("c", "c.UPD", DbUpdateState.Completed, "1.0.1", 4096, DateTime.Now, "u", "m");
                list.AddUpdateInfo("b", "b.UPD", DbUpdateState.Downloaded, "1.0.2", 2048, DateTime.Now, "u", "m");
                list.AddUpdateInfo("a", "a.UPD", DbUpdateState.NotYet, "1.0.3", 1024, DateTime.Now, "u", "m");
                list.SetRowTextColor(2, Color.Red);

                // Only a, the NotYet row, still needs downloading, so the total is its 1024 bytes.
                // The count of 2 covers b and a, the rows that are not Completed, and the next
                // updater is b at index 1.
                Assert.Equal(1024, list.GetToTalDownloadSize());
                Assert.True(list.IsUpdateFileExist);
                Assert.Equal(2, list.GetUpdateFileCount());
                Assert.Equal(1, list.GetNextUpdaterIndex());
                Assert.Equal("Not yet", list.Rows[2].Cells["UPDATE_STATE"].FormattedValue);
                Assert.Equal("1.00 KB", list.Rows[2].Cells["FILE_SIZE"].FormattedValue);

                // SetState finds a row by the first argument that was passed to AddUpdateInfo.
                list.SetState("a", DbUpdateState.Completed);
                list.SetState("b", DbUpdateState.Completed);
                Assert.Equal(0, list.GetToTalDownloadSize());
                Assert.False(list.IsUpdateFileExist);
                Assert.Equal(-1, list.GetNextUpdaterIndex());
                // Marking row a Completed also clears the red colour that was set on it earlier.
                Assert.Equal(Color.Empty, list.Rows[2].DefaultCellStyle.ForeColor);

                list.Clear();
                Assert.Equal(0, list.Rows.Count);
            }
        }
    }
}
