// E1: a data table's Sync menu fills it from its tab on the stand-in sheet server.
using System;
using System.IO;
using Host;
using Xunit;

namespace Tests
{
    public class SyncTests
    {
        [Fact]
        public void SyncFillsTheTableFromItsTabAndKeepsTheRowsWhenTheDownloadFails()
        {
            // A fresh GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder,
            // so repeated or parallel runs never read each other's sheet files.
            string folder = Path.Combine(Path.GetTempPath(), "sheets-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The quoted "Glass, Plastic" keeps its comma inside one field, which the test later
            // expects split into two RecycleType entries. Only this tab's file is written, and the
            // NPCList sync is expected to report a failed download.
            File.WriteAllText(Path.Combine(folder, "beach-game-tables_1.csv"),
                "ItemId,Name,Price,Metal,RecycleType\n7,Bottle,12,TRUE,\"Glass, Plastic\"\n8,Shell,3,FALSE,\n");
            using (SheetServer server = new SheetServer(folder))
            using (TestGame game = new TestGame())
            {
                // GAME_SHEETS_URL is process-wide, so it stays set for anything else running in
                // this process until the finally block clears it.
                Environment.SetEnvironmentVariable("GAME_SHEETS_URL", server.Url);
                try
                {
                    game.Start();
                    // Counted before any sync, so the failed NPCList sync can be shown to leave
                    // the loaded rows as they were.
                    int npcs = Assets.Table<NPCList>().npcs.Count;
                    game.Do("sync BeachItemList");
                    Assert.Contains("Synced 2 rows of BeachItem", game.Output.ToString());
                    BeachItemList items = Assets.Table<BeachItemList>();
                    Assert.Equal(2, items.items.Count);
                    Assert.Equal("Bottle", items.GetItemById(7).Name);
                    Assert.Equal(new[] { "Glass", "Plastic" }, items.GetItemById(7).RecycleType);

                    game.Do("sync NPCList");
                    Assert.Contains("Sheet download failed", game.Output.ToString());
                    Assert.Equal(npcs, Assets.Table<NPCList>().npcs.Count);
                }
                finally
                {
                    // The finally runs inside the using blocks, so the folder is deleted,
                    // recursively, before the server and game are disposed.
                    Environment.SetEnvironmentVariable("GAME_SHEETS_URL", null);
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
