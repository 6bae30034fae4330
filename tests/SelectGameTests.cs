using System.Linq;
using UnityEngine;
using Xunit;

public class SelectGameTests : SelectTest
{
	SeleccionObjetivosScript StartSeleccion (params object[] objectives)
	{
		tk2dSystem.CurrentPlatform = "1x";
		WriteCard ("Seleccion", D (
			"TouchableElements", new object[] { El ("poma", 100, 100, "touchableId", "a1"), El ("poma", 200, 100, "touchableId", "a2"), El ("pera", 300, 100, "touchableId", "b") },
			"ObjectiveElements", objectives), null, 40, "poma", "pera", "objectiu", "objectiu2");
		OpenCard ();
		GameObject background;
		SeleccionObjetivosScript game = Viewer<SeleccionObjetivosScript> (out background);
		game.sprBackground = background;
		background.AddComponent<ScrollController> ().mainController = game.gameObject;
		game.objetivosCounter = Make ("ObjetivosCounter", typeof (ObjetivosCounterScript));
		game.objetivosCounter.GetComponent<ObjetivosCounterScript> ().txtCounter = Child (game.objetivosCounter, "txt", typeof (tk2dTextMesh)).GetComponent<tk2dTextMesh> ();
		Host.Run (20);
		game.infoBoxPrefab.GetComponent<tk2dUIItem> ().Click ();
		Host.RunSeconds (2f);
		return game;
	}

	[Fact]
	public void SelectObjectivesCountsRightTapsShowsTheNextObjectiveAndCountsAWrongTap ()
	{
		SeleccionObjetivosScript game = StartSeleccion (
			El ("objectiu", 500, 600, "touchableIds", new object[] { "a1" }, "touchSound", D ("CAT", "objectiu.wav")),
			El ("objectiu2", 500, 600, "touchableIds", new object[] { "b" }, "touchSound", D ("CAT", "objectiu.wav")));
		tk2dTextMesh counter = game.objetivosCounter.GetComponent<ObjetivosCounterScript> ().txtCounter;
		Assert.Equal ("0 / 2", counter.text);
		GameObject first = game.getObjetivoPrefab ();
		Assert.True (first.activeSelf);
		string right = first.GetComponent<ObjectiveScript> ().Objective.ListTouchablesIds[0];

		Tap (Touchable (game, "a2"));
		Assert.Equal (1, game.currentPage.Fails);
		Tap (Touchable (game, right));
		Assert.Equal (1, game.currentPage.SuccessCounter);
		Assert.Equal ("1 / 2", counter.text);
		Assert.False (Touchable (game, right).GetComponent<tk2dUIItem> ().enabled);

		Host.RunSeconds (4.5f);
		GameObject second = game.getObjetivoPrefab ();
		Assert.NotSame (first, second);
		Assert.False (first.activeSelf);
		Assert.False (second.GetComponent<AudioSource> ().isPlaying);
		Tap (second);
		Assert.True (second.GetComponent<AudioSource> ().isPlaying);

		Tap (Touchable (game, right == "a1" ? "b" : "a1"));
		Assert.Equal (2, game.currentPage.SuccessCounter);
		AssertSplashAndScore ();
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SelectOneObjectiveShowsItAndWinsWhenAllItsTouchablesAreFound ()
	{
		SeleccionObjetivosScript game = StartSeleccion (El ("objectiu", 500, 600, "touchableIds", new object[] { "a1", "a2" }, "touchSound", D ("CAT", "objectiu.wav")));
		GameObject objective = game.currentPage.ListObjectivesPrefabs[0];
		Assert.True (objective.activeSelf);
		Assert.True (objective.GetComponent<AudioSource> ().isPlaying);
		Tap (Touchable (game, "b"));
		Tap (Touchable (game, "a1"));
		Assert.Equal (1, game.currentPage.SuccessCounter);
		Assert.Equal (1, game.currentPage.Fails);
		Assert.False (Touchable (game, "a1").GetComponent<BoxCollider> ().enabled);
		Assert.Single (Object.FindObjectsOfType<CheckScript> ());
		Tap (Touchable (game, "a2"));
		Assert.Equal (2, game.currentPage.SuccessCounter);
		AssertSplashAndScore ();
		Assert.Empty (Host.Errors);
	}
}
