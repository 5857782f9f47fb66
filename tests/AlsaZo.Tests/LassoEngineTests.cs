/*
 * Tests LassoDBObject against master database and update package files written to a temporary
 * folder. xUnit builds a new instance for each test and calls Dispose after it, so each test gets
 * its own folder and engine. Write puts text into that folder. Version reads a database's version
 * back, or null. The failure and cancel tests both check that the master's text is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LassoEmbedded;
using Xunit;

namespace AlsaZo.Tests
{
    /// <summary>
    /// The master database through LassoDBObject and the engine.
    /// </summary>
    public class LassoEngineTests : IDisposable
    {
        private readonly string _folder = Data.TempFolder();
        private readonly LassoDBObject _lasso = new LassoDBObject();

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private string Version(string path)
        {
            LassoDbVersionInfo info;
            // GetDbVersion reports failure through its return value, so an unreadable file yields
            // null here rather than an exception.
            return _lasso.GetDbVersion(path, out info) ? info.ToVersionString() : null;
        }

        [Fact]
        public void OpenLassoDb_TellsMissingCorruptAndUsableFiles()
        {
            Assert.Equal(LassoDBObjectResult.FileNotFound, _lasso.OpenLassoDb(Path.Combine(_folder, "none.db")));
            // A file the engine cannot parse gives NG, not FileNotFound, and leaves no database
            // open.
            Assert.Equal(LassoDBObjectResult.NG, _lasso.OpenLassoDb(Write("bad.db", "LASSODB one\n")));
            Assert.False(_lasso.IsDBOpened);
            Assert.Null(Version(Path.Combine(_folder, "bad.db")));

            Assert.Equal(LassoDBObjectResult.OK, _lasso.OpenLassoDb(Write("MASTER.DB", Data.Master("2.10.3"))));
            Assert.True(_lasso.IsDBOpened);
            _lasso.CloseLassoDb();
            Assert.False(_lasso.IsDBOpened);
            // This runs after closing, so GetDbVersion reads the file by its path without an open
            // database.
            Assert.Equal("2.10.3", Version(Path.Combine(_folder, "MASTER.DB")));
        }

        [Fact]
        public void DbUpdate_StepsTheVersionThroughEachPackage()
        {
            // The shipped master is copied into the temporary folder so that the updates rewrite
            // the copy, not the stub.
            string master = Write("MASTER.DB", File.ReadAllText(Data.Shipped("stubs/drive/NORDEVEX/MASTER.DB")));
            List<int> progress = new List<int>();

            // Order matters: each package must start from the version the previous one produced.
            foreach (string package in new[] { "LASSO_1.0.1.UPD", "LASSO_1.1.0.UPD" })
            {
                string path = Data.Shipped("stubs/update-server/" + package);
                Assert.Equal(LASSO_RESULT.LASSO_OK, _lasso.DbUpdate(master, path, (status, percent) => progress.Add(percent)));
            }

            Assert.Equal("1.1.0", Version(master));
            Assert.Equal(100, progress[progress.Count - 1]);
            string[] lines = File.ReadAllLines(master);
            Assert.Equal(7, lines.Length);
            Assert.StartsWith("CD0004", lines[4]);
            Assert.StartsWith("CD0006", lines[6]);
        }

        [Fact]
        public void DbUpdate_FailsForAPackageOfAnotherVersionAndLeavesTheMaster()
        {
            string master = Write("MASTER.DB", Data.Master("1.0.0"));

            // The master is at 1.0.0, so a package starting from 1.0.1 is refused. So is one
            // leading to 1.0.0, and so is a path that does not exist.
            Assert.Equal(LASSO_RESULT.LASSO_ERROR, _lasso.DbUpdate(master, Write("a.upd", Data.Package("1.0.1", "1.1.0")), null));
            Assert.Equal(LASSO_RESULT.LASSO_ERROR, _lasso.DbUpdate(master, Write("b.upd", Data.Package("0.9.0", "1.0.0")), null));
            Assert.Equal(LASSO_RESULT.LASSO_ERROR, _lasso.DbUpdate(master, Path.Combine(_folder, "none.upd"), null));
            Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(master));
        }

        [Fact]
        public void CancelUpdate_StopsTheUpdateAndLeavesTheMaster()
        {
            string master = Write("MASTER.DB", Data.Master("1.0.0"));
            string package = Write("c.upd", Data.Package("1.0.0", "1.0.1"));

            // CancelUpdate is called from inside the progress callback, on DbUpdate's own thread,
            // and the running update returns LASSO_UPDATEABORTED.
            LASSO_RESULT result = _lasso.DbUpdate(master, package, (status, percent) =>
            {
                if (percent == 10)
                {
                    _lasso.CancelUpdate();
                }
            });

            Assert.Equal(LASSO_RESULT.LASSO_UPDATEABORTED, result);
            Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(master));
            // Only the two written files remain, so the cancelled update leaves no working files
            // beside the master.
            Assert.Equal(new[] { master, package }, Directory.GetFiles(_folder));
            // A cancel with no update running does nothing.
            _lasso.CancelUpdate();
        }
    }
}
