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
	[Fact]
	public void SelectPaintIsWonByPaintingTheRightPiecesWithTheChosenColours ()
	{
		tk2dSystem.CurrentPlatform = "2x";
		WriteCard ("SelectPaint", D (
			"TouchableElements", new object[] { El ("camisa", 200, 200, "touchableId", "camisa_T"), El ("pantalo", 200, 140, "touchableId", "pantalo_T"), El ("barret", 300, 200, "touchableId", "barret_T") },
			"ObjectiveElements", new object[] { El ("objectiu", 500, 600, "touchableIds", new object[] { "camisa_T", "pantalo_T" }) },
			"ButtonElements", new object[] {
				El ("vermell", 600, 100, "actionsButton", new object[] { "Paint" }, "txtActionValue", "#ff0000", "replacementImage", "vermell_sel.png", "labelText", D ("CAT", "VERMELL")),
				El ("blau", 700, 100, "actionsButton", new object[] { "Paint" }, "txtActionValue", "0000FF") }),
			null, 80, "camisa", "pantalo", "barret", "objectiu", "vermell", "vermell_sel", "blau");
		OpenCard ();
		GameObject background;
		PintarSeleccionScript game = Viewer<PintarSeleccionScript> (out background);
		game.sprBackground = background;
		game.objetivosCounter = Make ("ObjetivosCounter", typeof (ObjetivosCounterScript));
		Host.Run (20);
		game.infoBoxPrefab.GetComponent<tk2dUIItem> ().Click ();
		Host.RunSeconds (2f);
		Assert.Empty (Host.Errors);
		Assert.True (game.getObjetivoPrefab ().activeSelf);
		// The shirt's upper half is transparent in the atlas: taps there are not on the shirt.
		Texture2D atlas = (Texture2D)game.getSpriteCollectionData ().spriteDefinitions[0].material.mainTexture;
		for (int y = 40; y < 80; y++)
			for (int x = 0; x < 80; x++) atlas.SetPixel (x, y, Color.clear);
		GameObject shirt = Touchable (game, "camisa_T"), trousers = Touchable (game, "pantalo_T"), hat = Touchable (game, "barret_T");
		GameObject red = game.currentPage.ListButtonsPrefabs[0], blue = game.currentPage.ListButtonsPrefabs[1];
		Assert.Equal ("VERMELL", red.GetComponent<ButtonScript> ().txtLabel.text);

		Tap (shirt, new Vector3 (200, 190));
		Assert.Equal (1, game.currentPage.Fails);
		Tap (red);
		Assert.Equal ("vermell_sel", red.GetComponent<tk2dSprite> ().CurrentSprite.name);
		Tap (shirt, new Vector3 (200, 210));
		Assert.Equal (2, game.currentPage.Fails);
		Tap (shirt, new Vector3 (200, 190));
		Assert.Equal (Color.red, shirt.GetComponent<tk2dSprite> ().color);
		Assert.Equal (1, game.currentPage.SuccessCounter);
		Tap (blue);
		Assert.Equal ("vermell", red.GetComponent<tk2dSprite> ().CurrentSprite.name);
		Tap (hat);
		Assert.Equal (3, game.currentPage.Fails);
		Assert.Equal (Color.white, hat.GetComponent<tk2dSprite> ().color);
		Tap (trousers);
		Assert.Equal (Color.blue, trousers.GetComponent<tk2dSprite> ().color);
		Assert.Equal (2, game.currentPage.SuccessCounter);
		AssertSplashAndScore ();
		Assert.Empty (Host.Errors);
	}
}
