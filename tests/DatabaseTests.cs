/*
 * Exercises the database layer against its seeded rows: reading, saving and activating players,
 * the stored language, purchased workbooks and packs, and best scores per player. Each test gets a
 * fresh DBManager from the constructor, and several steps first set a GameState.Instance field,
 * which the assertions show the next save or count depends on.
 */
using System.Linq;
using Xunit;

public class DatabaseTests : SceneTest
{
	readonly DBManager db;

	public DatabaseTests () { db = new DBManager (); }

	[Fact]
	public void PlayersAreSavedReadAndMadeActive ()
	{
		// Id 2 reads a seeded player, and the body colour is compared as the exact text stored.
		UserInfo seeded = db.ReadUserInfo (2);
		Assert.Equal ("JUGADOR 3", seeded.Name);
		Assert.Equal ("1,0.89,0.812", seeded.ColorBody);
		Assert.Equal ("pelo_03", seeded.AvatarHair);
		// The first row from getAllUsers is expected to carry the same body colour text.
		Assert.Equal ("1,0.89,0.812", db.getAllUsers ()[0].ColorBody);

		// setActiveUser both stores the id, which GetActiveUserFromBD reads back, and loads that
		// player into GameState.Instance.CurrentUser.
		Assert.True (db.setActiveUser (2));
		Assert.Equal (2, db.GetActiveUserFromBD ());
		Assert.Equal ("JUGADOR 3", GameState.Instance.CurrentUser.Name);

		seeded.Name = "ANNA";
		seeded.Age = 5;
		// Saving a player read earlier updates that row, as the two re-reads of id 2 show.
		Assert.True (db.SaveUserInfo (seeded));
		Assert.Equal ("ANNA", db.ReadUserInfo (2).Name);
		Assert.Equal (5, db.ReadUserInfo (2).Age);

		// The new UserInfo carries no id; it is expected under ActiveUserID 9, with a default face
		// filled in, and seven players are listed afterwards.
		GameState.Instance.ActiveUserID = 9;
		Assert.True (db.SaveUserInfo (new UserInfo { Name = "NOU", Age = 4, Level = 1, Birth = "02/02/2020" }));
		Assert.Equal ("cara_01", db.ReadUserInfo (9).AvatarFace);
		Assert.Equal (7, db.getAllUsers ().Count);
		Assert.True (db.SaveActiveUserBD ());
		Assert.Equal (9, db.GetActiveUserFromBD ());
	}

	[Fact]
	public void LanguageFallsBackToSpanishUntilOneIsSaved ()
	{
		// With nothing saved the language reads as "ES"; a second save succeeds too and the last
		// saved value wins.
		Assert.Equal ("ES", db.GetActiveLanguajeFromBD ());
		GameState.Instance.ActiveUserLanguaje = "CAT";
		Assert.True (db.SaveActiveLanguajeBD ());
		GameState.Instance.ActiveUserLanguaje = "EN";
		Assert.True (db.SaveActiveLanguajeBD ());
		Assert.Equal ("EN", db.GetActiveLanguajeFromBD ());
	}

	[Fact]
	public void WorkbooksAndPacksAreStoredOnce ()
	{
		// A second purchase of the same notebook is refused; only updateNotebookVersion moves it
		// to 2, and Single also checks that one installed row exists.
		Assert.True (db.SavePurchasedNotebook ("C00001", 1));
		Assert.False (db.SavePurchasedNotebook ("C00001", 3));
		Assert.True (db.updateNotebookVersion ("C00001", 2));
		NotebookVersion v = db.getInstalledWorkbookVersions ().Single ();
		Assert.Equal ("C00001", v.Identifier);
		Assert.Equal (2, v.Version);

		// Packs keep the same once-only rule.
		Assert.False (db.isPaqueteComprado ("pack1"));
		Assert.True (db.insertPaqueteComprado ("pack1"));
		Assert.False (db.insertPaqueteComprado ("pack1"));
		Assert.True (db.isPaqueteComprado ("pack1"));
	}

	[Fact]
	public void OnlyAHigherScoreReplacesTheStoredOne ()
	{
		// A lower score for the same sheet is refused and a higher one replaces it.
		// CalculateStars(1) sums the active player's best scores, 3 + 2 = 5, while the workbook
		// overload counts only C00002.
		GameState.Instance.ActiveUserID = 1;
		Assert.True (db.SaveRecordScore (new RecordScore { Workbook = "C00001", Sheet = "C00001F01", Stars = 2, Level = 1 }));
		Assert.False (db.SaveRecordScore (new RecordScore { Workbook = "C00001", Sheet = "C00001F01", Stars = 1, Level = 1 }));
		Assert.Equal (2, db.ScoreForSheet ("C00001F01"));
		Assert.True (db.SaveRecordScore (new RecordScore { Workbook = "C00001", Sheet = "C00001F01", Stars = 3, Level = 1 }));
		Assert.True (db.SaveRecordScore (new RecordScore { Workbook = "C00002", Sheet = "C00002F01", Stars = 2, Level = 1 }));

		Assert.Equal (3, db.ScoreForSheet ("C00001F01"));
		Assert.Equal (5, db.CalculateStars (1));
		Assert.Equal (2, db.CalculateStars ("C00002"));
		GameState.Instance.ActiveUserID = 2;
		// With player 2 active the same count is 0, so stars are counted per active player.
		Assert.Equal (0, db.CalculateStars (1));

		// After removeScoresForUser(1), player 1's count also drops to 0.
		db.removeScoresForUser (1);
		GameState.Instance.ActiveUserID = 1;
		Assert.Equal (0, db.CalculateStars (1));
	}
}
