/*
 * Runs the program's jobs end to end by calling MainForm's private handlers through Private.Call.
 * Meanwhile a Dialogs instance answers, in queue order, each modal dialog that the handlers open,
 * and keeps the message boxes' texts for the assertions. Each test first empties the folders it
 * uses with Aside, then writes the master, the downloaded packages and the feed before the handler
 * runs. Results are read back from disk, from the master's version and from the grid's
 * UPDATE_STATE cells. The Dialogs object is created before any dialog can open, since its
 * constructor installs the Windows Forms synchronization context and starts the answering timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlsaZo.Controls;
using AlsaZo.Forms;
using AlsaZo.Utility;
using Xunit;

namespace AlsaZo.Tests
{
    /// <summary>
    /// The program's jobs, through MainForm's own handlers, with the dialogs answered as a user
    /// would. The import's drive is this machine's root, which holds NORDEVEX/MASTER.DB.
    /// </summary>
    public class JobTests
    {
        private static readonly string UpdateFolder = CommonFolderPath.GetUpdateFileFolder();

        /// <summary>
        /// Builds the { file name, version, content } triple that both Publish and
        /// PutInUpdateFolder read; with no fourth element, Publish puts the content's own MD5 in
        /// the feed. Package("1.0.0", "1.0.1") gives LASSO_1.0.1.UPD, version 1.0.1, and a body
        /// whose header reads LASSOUPD 1.0.0 1.0.1.
        /// </summary>
        private static string[] Package(string from, string to)
        {
            return new[] { "LASSO_" + to + ".UPD", to, Data.Package(from, to) };
        }

        private static void WriteMaster(string version)
        {
            Directory.CreateDirectory(CommonFolderPath.GetMasterDbFolder());
            File.WriteAllText(CommonFolderPath.GetMasterDbFilePath(), Data.Master(version));
        }

        /// <summary>
        /// Only each package's name and content are written, so its version and any MD5 play no
        /// part here.
        /// </summary>
        private static void PutInUpdateFolder(params string[][] packages)
        {
            Directory.CreateDirectory(UpdateFolder);
            foreach (string[] package in packages)
            {
                File.WriteAllText(Path.Combine(UpdateFolder, package[0]), package[2]);
            }
        }

        private static IxdavoDataGridView List(MainForm form)
        {
            return Private.Field<IxdavoDataGridView>(form, "updaterList");
        }

        private static DbUpdateState[] States(MainForm form)
        {
            return List(form).Rows.Cast<DataGridViewRow>().Select(r => (DbUpdateState)r.Cells["UPDATE_STATE"].Value).ToArray();
        }

        private static Func<Form, bool> SelectRootDrive()
        {
            return Dialogs.On<DriveSelectorForm>(f =>
            {
                IxdavoSelectDriveListBox box = Private.Field<IxdavoSelectDriveListBox>(f, "driveListBox");
                // Single throws unless exactly one listed drive has the letter "/", the root that
                // holds NORDEVEX.
                box.SelectedItem = box.Items.Cast<DriveItemData>().Single(d => d.DriveLetter == "/");
                // Calls the OK handler directly, as a click on the button would.
                Private.Call(f, "buttonOk_Click", f, EventArgs.Empty);
            });
        }

        private static Func<Form, bool> Cancel<T>() where T : Form
        {
            // On returns false for any other form, so this answer stays queued while that form
            // goes to the Dialogs fallbacks.
            return Dialogs.On<T>(f => Dialogs.Answer(f, DialogResult.Cancel));
        }

        [Fact]
        public void Start_ShowsTheSplashThenAsksForAMasterAndExitCloses()
        {
            // The application folder is emptied, so the form starts with no master. The splash
            // answer only marks that form as seen and leaves it to close by itself; the drive
            // selector that follows is cancelled.
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (Dialogs dialogs = new Dialogs(Dialogs.On<SplashForm>(f => { }), Cancel<DriveSelectorForm>()))
            {
                MainForm form = new MainForm();
                form.Show();
                // Show returns at once, so Pump runs the message loop until both answers are used
                // or 3000 rounds of 10 ms, about 30 seconds, have passed.
                dialogs.Pump();

                // Done shows that both dialogs appeared, in that order.
                Assert.True(dialogs.Done);
                Assert.True(form.Visible);
                Assert.Equal("&Close", Private.Field<Button>(form, "buttonClose").Text);
                Assert.Equal(new Point(12, 122), Private.Field<GroupBox>(form, "groupBoxUpdaterList").Location);
                Assert.False(Private.Field<ToolStripMenuItem>(form, "fileMenu_ConfirmUpdate").Enabled);

                Private.Call(form, "fileMenu_Exit_Click", form, EventArgs.Empty);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void Start_WithAnUnknownLanguageShowsTheErrorAndEnds()
        {
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK)))
            {
                Type program = typeof(MainForm).Assembly.GetType("AlsaZo.Program");
                // Passing a Type makes Private.Call invoke the static Main. The string array is
                // wrapped in an object array, so it arrives as Main's single argument instead of
                // being spread over params.
                Private.Call(program, "Main", new object[] { new[] { "/lang=xx-bad" } });

                // Main runs on the test thread, so its one error box is answered here, and that
                // box must name the bad culture.
                Assert.Contains("xx-bad", dialogs.Messages.Single());
            }
        }

        [Fact]
        public void Import_CopiesTheMasterFromTheDrive()
        {
            // Both the application folder and /NORDEVEX on the current root start empty and are
            // restored when the test ends.
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (new Aside("/NORDEVEX"))
            using (Dialogs dialogs = new Dialogs(SelectRootDrive(), Dialogs.Reply(DialogResult.OK)))
            using (MainForm form = new MainForm())
            {
                // The drive selector then picks the root, and the success box is answered OK.
                File.WriteAllText("/NORDEVEX/MASTER.DB", Data.Master("1.0.0"));

                Private.Call(form, "ImportMasterDatabaseEventHandler", form, EventArgs.Empty);

                Assert.Equal("The master database was imported.", dialogs.Messages.Single());
                Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
                Assert.Equal("1.0.0", form.GetMasterDbVersion());
            }
        }

        [Fact]
        public void Import_WithoutAMasterOnTheDriveOffersRetry()
        {
            // The answers run in order: the root is chosen, the error box is answered Retry, and
            // the selector that Retry brings back is cancelled.
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (new Aside("/NORDEVEX"))
            using (Dialogs dialogs = new Dialogs(SelectRootDrive(), Dialogs.Reply(DialogResult.Retry), Cancel<DriveSelectorForm>()))
            using (MainForm form = new MainForm())
            {
                // No MASTER.DB is written, so the chosen drive has nothing to import.
                Private.Call(form, "ImportMasterDatabaseEventHandler", form, EventArgs.Empty);

                // Done shows that Retry did reopen the selector; Single shows that only one
                // message box was seen.
                Assert.True(dialogs.Done);
                Assert.Contains("E001", dialogs.Messages.Single());
                Assert.False(File.Exists(CommonFolderPath.GetMasterDbFilePath()));
            }
        }

        [Fact]
        public void Import_OfTheSameVersionAsksFirst()
        {
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (new Aside("/NORDEVEX"))
            using (Dialogs dialogs = new Dialogs(SelectRootDrive(), Dialogs.Reply(DialogResult.No)))
            using (MainForm form = new MainForm())
            {
                WriteMaster("1.0.0");
                // The drive's file has the same version header as the local master but one more
                // record.
                File.WriteAllText("/NORDEVEX/MASTER.DB", Data.Master("1.0.0") + "CD0002\tAnother\tRecord\t1\n");

                Private.Call(form, "ImportMasterDatabaseEventHandler", form, EventArgs.Empty);

                // Answering No to the same-version question leaves the local master as WriteMaster
                // wrote it.
                Assert.Contains("is the same version as the one on drive /", dialogs.Messages.Single());
                Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
            }
        }

        [Fact]
        public void Import_FromADriveTakenOutKeepsTheMaster()
        {
            // Deletes the drive's file while the same-version question is open and then answers
            // Yes, so the copy that follows finds no source.
            Func<Form, bool> takeOutTheDriveThenYes = form => { File.Delete("/NORDEVEX/MASTER.DB"); return Dialogs.Reply(DialogResult.Yes)(form); };
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (new Aside("/NORDEVEX"))
            using (Dialogs dialogs = new Dialogs(SelectRootDrive(), takeOutTheDriveThenYes, Dialogs.Reply(DialogResult.OK)))
            using (MainForm form = new MainForm())
            {
                WriteMaster("1.0.0");
                File.WriteAllText("/NORDEVEX/MASTER.DB", Data.Master("1.0.0"));

                Private.Call(form, "ImportMasterDatabaseEventHandler", form, EventArgs.Empty);

                // The second box, answered OK, names the file that went missing, and the local
                // master is left unchanged.
                Assert.Contains("/NORDEVEX/MASTER.DB", dialogs.Messages[1]);
                Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
            }
        }

        [Fact]
        public void ConfirmUpdate_ListsTheFeedAgainstTheMastersVersion()
        {
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (UpdateServer server = new UpdateServer())
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK)))
            {
                // A master of 1.0.1 is checked against a feed of 1.1.0, 1.0.2 and 1.0.1, with only
                // 1.0.2 already in the update folder.
                WriteMaster("1.0.1");
                server.Publish(Package("1.0.2", "1.1.0"), Package("1.0.1", "1.0.2"), Package("1.0.0", "1.0.1"));
                PutInUpdateFolder(Package("1.0.1", "1.0.2"));
                using (MainForm form = new MainForm())
                {
                    // With true as the third argument, the check ends with a message box;
                    // AfterUpdateCheck passes false, and its tests queue no answer for such a box.
                    Private.Call(form, "ConfirmUpdaterEventHandler", form, EventArgs.Empty, true);

                    Assert.Equal("The update check is complete.", dialogs.Messages.Single());
                    // Traced: 1.1.0 is above the master and not on disk, so NotYet; 1.0.2 is on
                    // disk, so Downloaded; 1.0.1 equals the master, so Completed.
                    Assert.Equal(new[] { DbUpdateState.NotYet, DbUpdateState.Downloaded, DbUpdateState.Completed }, States(form));
                    // The colour each row is drawn in, and drawn in when selected.
                    Assert.Equal(new[] { Tuple.Create(Color.Red, Color.Red), Tuple.Create(Color.Red, Color.Red), Tuple.Create(Color.Empty, SystemColors.ControlText) },
                                 List(form).Rows.Cast<DataGridViewRow>().Select(r => Tuple.Create(r.DefaultCellStyle.ForeColor, r.InheritedStyle.SelectionForeColor)));
                    // Only the NotYet row counts. The 1.1.0 body is ASCII, so its string length
                    // equals the byte length the server sends.
                    Assert.Equal(Data.Package("1.0.2", "1.1.0").Length, List(form).GetToTalDownloadSize());
                    Assert.False(File.Exists(CommonFolderPath.GetLocalRssFilePath()));
                }
            }
        }

        [Fact]
        public void ConfirmUpdate_WithTheServerDownSaysTheInformationIsUnavailable()
        {
            // Two OK answers are queued, and the unavailable-information box is the last box seen,
            // hence Last rather than Single.
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK), Dialogs.Reply(DialogResult.OK)))
            {
                // No server answers at the settings' address.
                WriteMaster("1.0.0");
                using (MainForm form = new MainForm())
                {
                    Private.Call(form, "ConfirmUpdaterEventHandler", form, EventArgs.Empty, true);

                    Assert.Equal("The update information is unavailable.", dialogs.Messages.Last());
                    Assert.Empty(States(form));
                }
            }
        }

        /// <summary>
        /// Runs a job on a master of version 1.0.0 once the update check has listed the feed,
        /// with the packages given as downloaded already in the update folder.
        /// </summary>
        private static void AfterUpdateCheck(string[][] feed, string[][] downloaded, Action<MainForm> job)
        {
            // The master, the feed and the downloaded files are all in place before the form is
            // created and the check runs; the form is disposed before the server and the folder.
            using (new Aside(CommonFolderPath.GetAppBaseFolder()))
            using (UpdateServer server = new UpdateServer())
            {
                WriteMaster("1.0.0");
                server.Publish(feed);
                PutInUpdateFolder(downloaded);
                using (MainForm form = new MainForm())
                {
                    Private.Call(form, "ConfirmUpdaterEventHandler", form, EventArgs.Empty, false);
                    job(form);
                }
            }
        }

        /// <summary>
        /// Listed newest first, chaining 1.0.0 to 1.0.1 to 1.1.0; both are above the 1.0.0 master,
        /// so both rows are pending after the check.
        /// </summary>
        private static readonly string[][] TwoPackages = { Package("1.0.1", "1.1.0"), Package("1.0.0", "1.0.1") };

        [Fact]
        public void StartDownload_FetchesEachPendingPackage()
        {
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK)))
            {
                // Nothing is downloaded beforehand, so both rows start as NotYet and both files
                // must come from the server.
                AfterUpdateCheck(TwoPackages, new string[0][], form =>
                {
                    Private.Call(form, "fileMenu_StartDownload_Click", form, EventArgs.Empty);

                    Assert.Equal("The download is complete.", dialogs.Messages.Single());
                    Assert.Equal(Data.Package("1.0.1", "1.1.0"), File.ReadAllText(Path.Combine(UpdateFolder, "LASSO_1.1.0.UPD")));
                    Assert.Equal(Data.Package("1.0.0", "1.0.1"), File.ReadAllText(Path.Combine(UpdateFolder, "LASSO_1.0.1.UPD")));
                    Assert.Equal(new[] { DbUpdateState.Downloaded, DbUpdateState.Downloaded }, States(form));
                    Assert.True(Private.Field<Button>(form, "buttonUpdateDatabase").Enabled);
                });
            }
        }

        [Fact]
        public void StartDownload_DeletesAPackageWhoseMd5DoesNotMatch()
        {
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK)))
            {
                // The fourth value replaces the content's own MD5 in the feed, so the downloaded
                // bytes fail the check.
                string[] package = { "LASSO_1.0.1.UPD", "1.0.1", Data.Package("1.0.0", "1.0.1"), new string('0', 32) };
                AfterUpdateCheck(new[] { package }, new string[0][], form =>
                {
                    Private.Call(form, "fileMenu_StartDownload_Click", form, EventArgs.Empty);

                    // The mismatch is reported as E010, the file is removed, and the row stays
                    // NotYet.
                    Assert.Contains("E010", dialogs.Messages.Single());
                    Assert.False(File.Exists(Path.Combine(UpdateFolder, "LASSO_1.0.1.UPD")));
                    Assert.Equal(new[] { DbUpdateState.NotYet }, States(form));
                });
            }
        }

        [Fact]
        public void UpdateDatabase_AppliesThePendingPackagesThenGoesOnToTheExport()
        {
            // The answers run in order: the one-or-multiple choice is accepted as it stands, then
            // the result box, then the export's box.
            using (Dialogs dialogs = new Dialogs(Dialogs.On<SelectOneOrMultiForm>(f => Dialogs.Answer(f, DialogResult.OK)),
                Dialogs.Reply(DialogResult.OK), Dialogs.Reply(DialogResult.OK)))
            {
                AfterUpdateCheck(TwoPackages, TwoPackages, form =>
                {
                    Private.Call(form, "fileMenu_UpdateDatabase_Click", form, EventArgs.Empty);

                    Assert.Equal("All updates were applied. The database is now version 1.1.0.", dialogs.Messages[0]);
                    // No removable disk is seen here, so the export stops at once.
                    Assert.Contains("E006", dialogs.Messages[1]);
                    // The master's header has moved from 1.0.0 through 1.0.1 to 1.1.0, and both
                    // rows are marked Completed.
                    Assert.Equal("1.1.0", form.GetMasterDbVersion());
                    Assert.StartsWith("LASSODB 1.1.0\n", File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
                    Assert.Equal(new[] { DbUpdateState.Completed, DbUpdateState.Completed }, States(form));
                });
            }
        }

        [Fact]
        public void UpdateDatabase_OneAtATimeAsksBeforeTheNext()
        {
            Func<Form, bool> oneAtATime = Dialogs.On<SelectOneOrMultiForm>(f =>
            {
                // Chooses one package at a time before accepting the form.
                Private.Field<RadioButton>(f, "radioButtonOne").Checked = true;
                Dialogs.Answer(f, DialogResult.OK);
            });
            // The No answers the first message box, which reports version 1.0.1 and asks before
            // the next package; declining still leads on to the export's E006 box.
            using (Dialogs dialogs = new Dialogs(oneAtATime, Dialogs.Reply(DialogResult.No), Dialogs.Reply(DialogResult.OK)))
            {
                AfterUpdateCheck(TwoPackages, TwoPackages, form =>
                {
                    Private.Call(form, "fileMenu_UpdateDatabase_Click", form, EventArgs.Empty);

                    Assert.Contains("The database is now version 1.0.1.", dialogs.Messages[0]);
                    Assert.Contains("E006", dialogs.Messages[1]);
                    // Only the older package was applied: the 1.1.0 row stays Downloaded and the
                    // 1.0.1 row is Completed.
                    Assert.Equal(new[] { DbUpdateState.Downloaded, DbUpdateState.Completed }, States(form));
                });
            }
        }

        [Fact]
        public void UpdateDatabase_ReportsAPackageForAnotherVersionAndKeepsTheMaster()
        {
            using (Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK)))
            {
                // The body's header claims to upgrade from 1.0.5, but the master is 1.0.0. The
                // feed version 1.0.1 is above the master, so the row is listed and, being on disk,
                // marked Downloaded.
                string[][] package = { new[] { "LASSO_1.0.1.UPD", "1.0.1", Data.Package("1.0.5", "1.0.1") } };
                AfterUpdateCheck(package, package, form =>
                {
                    Private.Call(form, "fileMenu_UpdateDatabase_Click", form, EventArgs.Empty);

                    // Single also shows that the failed update does not go on to the export.
                    Assert.Equal("The update failed. The database was left as it was.", dialogs.Messages.Single());
                    Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
                    Assert.Equal(new[] { DbUpdateState.Downloaded }, States(form));
                });
            }
        }

        [Fact]
        public void UpdateDatabase_CancelLeavesTheMaster()
        {
            // This answer is first in the queue because Dialogs leaves a progress form to close by
            // itself only when no queued answer accepts it; here the answer clicks the form's
            // Cancel button.
            using (Dialogs dialogs = new Dialogs(Dialogs.On<BackgrondWorkerProgressForm>(f => Private.Call(f, "buttonCancel_Click", f, EventArgs.Empty))))
            {
                string[][] package = { Package("1.0.0", "1.0.1") };
                AfterUpdateCheck(package, package, form =>
                {
                    Private.Call(form, "fileMenu_UpdateDatabase_Click", form, EventArgs.Empty);

                    // Done shows that the progress form was reached and cancelled, and no message
                    // box followed.
                    Assert.True(dialogs.Done);
                    Assert.Empty(dialogs.Messages);
                    Assert.Equal(Data.Master("1.0.0"), File.ReadAllText(CommonFolderPath.GetMasterDbFilePath()));
                    Assert.Equal(new[] { DbUpdateState.Downloaded }, States(form));
                });
            }
        }

        [Fact]
        public void ExportDatabase_CopiesTheMasterThroughTheProgressForm()
        {
            string folder = Data.TempFolder();
            string source = Path.Combine(folder, "MASTER.DB");
            string dest = Path.Combine(folder, "MASTER.COPY");
            // A 3 MiB file (3,145,728 bytes) whose bytes follow i*7 truncated to a byte, so i = 37
            // stores 259 as 3; the copy is compared in full afterwards.
            File.WriteAllBytes(source, Enumerable.Range(0, 3 * 1024 * 1024).Select(i => (byte)(i * 7)).ToArray());

            // No answers are queued: the progress form is left to close by itself, and any other
            // modal dialog would be cancelled.
            using (Dialogs dialogs = new Dialogs())
            using (MainForm form = new MainForm())
            using (BackgrondWorkerProgressForm progress = new BackgrondWorkerProgressForm("Export", "Exporting",
                BackgrondWorkerProgressForm.ProgressFormButton.Cancel, BackgrondWorkerProgressForm.ProgressFormDefaultButton.None))
            {
                // As ExportDatabaseEventHandler joins them.
                typeof(MainForm).GetField("_parentForm", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, progress);
                // Binds the private ExportDatabase_DoWork to this form and gives it the source and
                // destination pair as its argument.
                progress.SetBackgroundWorkerMethod((DoWorkEventHandler)Delegate.CreateDelegate(typeof(DoWorkEventHandler), form, "ExportDatabase_DoWork"),
                    new DatabaseCopyFilePathInfo(source, dest));

                // ShowDialog returns OK once the copy has finished; only then are the bytes
                // compared.
                Assert.Equal(DialogResult.OK, progress.ShowDialog());
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(dest));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ProgressForm_EndsWithAbortWhenItsWorkThrows()
        {
            using (BackgrondWorkerProgressForm progress = new BackgrondWorkerProgressForm("Update", "Updating",
                BackgrondWorkerProgressForm.ProgressFormButton.Cancel, BackgrondWorkerProgressForm.ProgressFormDefaultButton.None))
            // A form still open once its work has ended is closed, so that the test ends.
            using (Dialogs dialogs = new Dialogs(f => !Private.Field<BackgroundWorker>(f, "backgroundWorker").IsBusy && Dialogs.Answer(f, DialogResult.Cancel)))
            {
                // The work throws at once. While the worker is still busy, the answer returns
                // false without setting anything, and Dialogs lets the progress form be.
                progress.SetBackgroundWorkerMethod((sender, e) => { throw new IOException("The file is in use."); }, null);

                // An exception in the work ends the form with Abort, and no result value is set.
                Assert.Equal(DialogResult.Abort, progress.ShowDialog());
                Assert.Null(progress.ResultValue);
            }
        }
    }
}
