/*
 * Plays the drag-and-drop card viewers through whole games. Each test writes a notebook and its
 * cards, registers the viewer prefabs, opens a card, builds the viewer scene and runs the host
 * clock. The info box is closed before playing, because while it is open drops do not count.
 * Pieces are then dropped, or pressed, dragged and released by hand, and the tests check fails,
 * successes, page turns, page dots and saved scores. Host.RunSeconds waits are sized so that
 * animations finish before the next check, such as a wrong piece going back or the page change
 * after the last success. Each test ends by asserting that the host logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DragGameTests : ViewerTest
{
	/// <summary>
	/// The world position, used in every position assertion below.
	/// </summary>
	static Vector3 At (GameObject go) { return go.transform.position; }

	/// <summary>
	/// A button element placed at the given x, at y 150 and z 1, with one action, Backward or
	/// Forward here, and the value "arrastrable".
	/// </summary>
	static Dictionary<string, object> Arrow (string image, float x, string action)
	{
		return D ("imageName", image + ".png", "initialX", x.ToString (), "initialY", "150", "initialZ", "1",
			"actionsButton", L (action), "txtActionValue", "arrastrable");
	}

	[Fact]
	public void ArrastreCardIsWonPieceByPieceThenThePuzzleCardInTheSameScene ()
	{
		// F01 has two pages, a carousel of draggables, placeholders at alpha 0.3 and consumable
		// containers. F02 is a Puzzle card in the same notebook, played once F01 is won.
		WriteNotebook ("Animals");
		WriteCard (Book + "F01", "Arrastre", D ("draggablesCarousel", true, "txtPlaceholder", "0.3", "containersConsumibles", true),
			Sprites ("casa1", "casa2", "casa3", "gat", "gos", "peix", "enrere", "endavant"),
			Page (1, "ContainerElements", L (Container ("1", "casa1", 200, 400), Container ("2", "casa2", 600, 400)),
				"DraggableElements", L (Piece ("gat", 400, 150, "1"), Piece ("gos", 400, 150, "2")),
				"ButtonElements", L (Arrow ("enrere", 250, "Backward"), Arrow ("endavant", 550, "Forward"))),
			Page (2, "ContainerElements", L (Container ("3", "casa3", 400, 400)), "DraggableElements", L (Piece ("peix", 400, 150, "3"))));
		WriteCard (Book + "F02", "Puzzle", D (), Sprites ("forat1", "forat2", "peca1", "peca2"),
			Page (1, "ContainerElements", L (Container ("1", "forat1", 200, 400, "peca1.png"), Container ("2", "forat2", 600, 400, "peca2.png")),
				"DraggableElements", L (Piece ("peca1", 200, 100, "1"), Piece ("peca2", 600, 100, "2"))));
		RegisterViewerPrefabs ();
		OpenCard (Book + "F01");
		// Two frames let the scene start; the info box it opens is closed before any drop.
		ViewerScene s = BuildViewer<SeleccionArrastreScript> ("SeleccionArrastreController");
		Host.Run (2);
		CloseInfoBox (s.Controller);

		Assert.Equal ("Animals", s.Toolbar.text);
		List<Page> pages = s.Controller.getListAvalaiblePages ();
		Assert.True (pages[0].PageContainer.activeSelf);
		Assert.False (pages[1].PageContainer.activeSelf);
		// One indicator per page.
		Assert.Equal (2, s.Dots.listIndicators.Count);
		GameObject gat = s.Element ("gat"), gos = s.Element ("gos");
		// With the carousel only the page's first piece shows; gos appears after the Forward
		// arrow.
		Assert.True (gat.activeSelf);
		Assert.False (gos.activeSelf);
		// The placeholder's alpha is the card's txtPlaceholder value.
		Assert.Equal (0.3f, gat.GetComponent<DraggableScript> ().PlaceHolderPrefab.GetComponent<tk2dSprite> ().color.a, 3);

		// A drop on the wrong container plays the fail sound and counts one fail. After 0.6 s the
		// piece is back at its start, x 400 and y 150, at z -2.
		Drop (gat, At (s.Element ("casa2")));
		Assert.True (s.Fail.isPlaying);
		Assert.Equal (1, pages[0].Fails);
		Host.RunSeconds (0.6f);
		Assert.Equal (new Vector3 (400, 150, -2), At (gat));

		// A drop on empty space only bounces the piece back, and the fail count stays at 1.
		Drop (gat, new Vector3 (900, 700, 0));
		Assert.True (s.Bounce.isPlaying);
		Assert.Equal (1, pages[0].Fails);
		Host.RunSeconds (0.6f);

		// A drop 30 units off the container's centre still hits it. The piece snaps to the
		// container's x and y at z -1, and its drag item is disabled, so it cannot be picked up
		// again.
		Drop (gat, At (s.Element ("casa1")) + new Vector3 (30, -30, 0));
		Assert.True (s.Success.isPlaying);
		Assert.Equal (1, pages[0].SuccessCounter);
		Assert.Equal (new Vector3 (200, 400, -1), At (gat));
		Assert.False (gat.GetComponent<tk2dUIDragItem> ().enabled);

		// After the Forward arrow and one step both pieces are active, gat still on its container.
		s.Element ("endavant").GetComponent<tk2dUIItem> ().Click ();
		Host.Step ();
		Assert.True (gat.activeSelf);
		Assert.True (gos.activeSelf);
		// The second success meets the page's two goals. After 1.6 s the second page is shown and
		// the two dots' sprite ids have swapped.
		Drop (gos, At (s.Element ("casa2")));
		Assert.Equal (2, pages[0].SuccessCounter);
		Host.RunSeconds (1.6f);
		Assert.False (pages[0].PageContainer.activeSelf);
		Assert.True (pages[1].PageContainer.activeSelf);
		Assert.Equal (new[] { 12, 10 }, s.Dots.listIndicators.Select (d => d.GetComponent<tk2dSprite> ().spriteId));

		// The last piece of the last page ends the game. Within 60 frames one score row is saved
		// and the success splash is created; the row has user 0, the card's folder in both the
		// notebook and the sheet column, score 3 and level 1.
		Drop (s.Element ("peix"), At (s.Element ("casa3")));
		Assert.True (GameState.Instance.getGameOver ());
		Assert.True (Host.RunUntil (() => Scores ().Count == 1, 60));
		Assert.NotNull (GameObject.Find ("ExitoSplashPrefab(Clone)"));
		Marcadores row = Scores ()[0];
		Assert.Equal ((0, Book + "F01", Book + "F01", 3, 1), (row.usuario, row.cuaderno, row.ficha, row.puntuacion, row.level));
		// The host is then asked to load "Arrastre" again, with the current card moved to F02, so
		// the viewer rebuilt below plays the puzzle card.
		Assert.True (Host.RunUntil (() => Host.LevelAsked != null, 150));
		Assert.Equal ("Arrastre", Host.LevelAsked);
		Assert.Equal (Book + "F02", GameState.Instance.CurrenCard.FolderName);
		Assert.Empty (Host.Errors);

		s = BuildViewer<SeleccionArrastreScript> ("SeleccionArrastreController");
		Host.Run (2);
		CloseInfoBox (s.Controller);
		GameObject peca1 = s.Element ("peca1"), peca2 = s.Element ("peca2"), forat1 = s.Element ("forat1");
		// The puzzle pieces keep y 100, but only the sum of their x values, 800, is checked, so
		// the two places may come in either order.
		Assert.Equal (new[] { 100f, 100f }, new[] { At (peca1).y, At (peca2).y });
		Assert.Equal (800f, At (peca1).x + At (peca2).x);
		// peca2 on forat1 is a fail. peca1 on it hides the piece and the hole's own renderer, and
		// shows the hole's sprImageSustitucion child instead.
		Drop (peca2, At (forat1));
		Assert.Equal (1, s.Controller.getCurrentPage ().Fails);
		Drop (peca1, At (forat1));
		Assert.False (peca1.activeSelf);
		Assert.True (forat1.transform.Find ("sprImageSustitucion").GetComponent<MeshRenderer> ().enabled);
		Assert.False (forat1.GetComponent<MeshRenderer> ().enabled);
		// The last hole filled wins the card and adds a second score row, for F02.
		Drop (peca2, At (s.Element ("forat2")));
		Assert.True (Host.RunUntil (() => Scores ().Count == 2, 60));
		Assert.Equal (Book + "F02", Scores ()[1].ficha);
		Assert.Empty (Host.Errors);
	}

	// A carousel with no placeholders turns; a piece that is not used up leaves its copy on the
	// container and goes back to its place.
	[Fact]
	public void CarouselWithoutPlaceholdersTurnsAndAPieceNotUsedUpGoesBackToItsPlace ()
	{
		WriteNotebook ("Animals");
		// Here draggablesConsumibles is false and both pieces belong to container 1.
		WriteCard (Book + "F01", "Arrastre", D ("draggablesCarousel", true, "draggablesConsumibles", false), Sprites ("casa1", "gat", "gos", "enrere", "endavant"),
			Page (1, "ContainerElements", L (Container ("1", "casa1", 200, 400)), "DraggableElements", L (Piece ("gat", 400, 150, "1"), Piece ("gos", 400, 150, "1")),
				"ButtonElements", L (Arrow ("enrere", 250, "Backward"), Arrow ("endavant", 550, "Forward"))));
		RegisterViewerPrefabs ();
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<SeleccionArrastreScript> ("SeleccionArrastreController");
		Host.Run (2);
		CloseInfoBox (s.Controller);

		GameObject gat = s.Element ("gat"), gos = s.Element ("gos");
		Assert.True (gat.activeSelf);
		// Unlike the first test, gat is hidden after the turn.
		s.Element ("endavant").GetComponent<tk2dUIItem> ().Click ();
		Host.Step ();
		Assert.False (gat.activeSelf);
		Assert.True (gos.activeSelf);
		Drop (gos, At (s.Element ("casa1")));
		// The success leaves gos back at its start at z 0. Another DraggableScript now stands at
		// casa1's position, the copy left on the container.
		Assert.Equal (1, s.Controller.getCurrentPage ().SuccessCounter);
		Assert.Equal (new Vector3 (400, 150, 0), At (gos));
		Assert.Contains (Object.FindObjectsOfType<DraggableScript> (), d => d.gameObject != gos && At (d.gameObject) == At (s.Element ("casa1")));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PauseOpensTheInfoBoxAndClosingItResumesDotsFollowPagesAndBackLeaves ()
	{
		WriteNotebook ("Animals");
		WriteCard (Book + "F01", "Arrastre", D (), Sprites ("casa1", "casa2", "gat", "gos"),
			Page (1, "ContainerElements", L (Container ("1", "casa1", 200, 400)), "DraggableElements", L (Piece ("gat", 200, 100, "1"))),
			Page (2, "ContainerElements", L (Container ("2", "casa2", 600, 400)), "DraggableElements", L (Piece ("gos", 600, 100, "2"))));
		RegisterViewerPrefabs ();
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<SeleccionArrastreScript> ("SeleccionArrastreController");
		// Without CloseInfoBox the box is still open: the game is paused, the counter hidden, and
		// the title and description come from the card.
		Host.Run (2);

		Assert.True (s.InfoBox.activeSelf);
		Assert.True (GameState.Instance.getGamePaused ());
		Assert.False (s.Counter.activeSelf);
		Assert.Equal ("ARROSSEGA C00001F01", s.Info.txtTitle.text);
		Assert.Equal ("Porta cada peca a casa seva", s.Info.txtDescription.text);
		// By 0.6 s the 2-second narration clip is loaded and playing, and the box has grown to
		// full scale.
		Host.RunSeconds (0.6f);
		AudioSource narration = s.Info.audioInstruccionesFicha;
		Assert.Equal (AudioDataLoadState.Loaded, narration.clip.loadState);
		Assert.Equal (2f, narration.clip.length, 2);
		Assert.True (narration.isPlaying);
		Assert.Equal (Vector3.one, s.InfoBox.transform.Find ("Box").localScale);

		GameObject gat = s.Element ("gat");
		// A drop while paused is not counted.
		Drop (gat, At (s.Element ("casa1")));
		Assert.Equal (0, s.Controller.getCurrentPage ().SuccessCounter);
		// Closing takes about 0.9 s before the box hides and the game resumes.
		s.InfoBoxClose.Click ();
		Host.RunSeconds (0.9f);
		Assert.False (s.InfoBox.activeSelf);
		Assert.False (GameState.Instance.getGamePaused ());

		// The pause button shows the box again, pauses the game and plays the narration again.
		s.PauseButton.Click ();
		Host.Step ();
		Assert.True (s.InfoBox.activeSelf);
		Assert.True (GameState.Instance.getGamePaused ());
		Host.RunSeconds (0.6f);
		Assert.True (narration.isPlaying);
		s.InfoBoxClose.Click ();
		Host.RunSeconds (0.9f);
		Assert.False (GameState.Instance.getGamePaused ());
		// A tap on the box's own item while it grows is ignored and a later one closes it, each time it is shown.
		tk2dUIItem tap = s.InfoBox.transform.Find ("Box").gameObject.AddComponent<tk2dUIItem> ();
		// The added item sends "click" to the info box object.
		tap.sendMessageTarget = s.InfoBox;
		tap.SendMessageOnClickMethodName = "click";
		for (int i = 0; i < 2; i++) {
			s.PauseButton.Click ();
			Host.Step ();
			tap.Click ();
			Host.RunSeconds (0.6f);
			tap.Click ();
			Host.RunSeconds (0.9f);
			Assert.False (s.InfoBox.activeSelf);
			Assert.False (GameState.Instance.getGamePaused ());
		}

		// Once resumed, the same drop counts.
		Drop (gat, At (s.Element ("casa1")));
		Assert.Equal (1, s.Controller.getCurrentPage ().SuccessCounter);
		Assert.Equal (new[] { 10, 12 }, s.Dots.listIndicators.Select (d => d.GetComponent<tk2dSprite> ().spriteId));
		Host.RunSeconds (1.6f);
		Assert.Equal (2, s.Controller.getCurrentPage ().NumPage);
		Assert.Equal (new[] { 12, 10 }, s.Dots.listIndicators.Select (d => d.GetComponent<tk2dSprite> ().spriteId));
		// The new page's dot is drawn enlarged at local x 24 and is back to scale 1 after 0.5 s
		// more.
		Transform dot = s.Dots.listIndicators[1].transform;
		Assert.True (dot.localScale.x > 1.05f);
		Assert.Equal (24f, dot.localPosition.x, 3);
		Host.RunSeconds (0.5f);
		Assert.Equal (1f, dot.localScale.x);

		// Back asks for CardSelectorScene and leaves the game paused.
		s.BackButton.Click ();
		Host.Run (2);
		Assert.Equal ("CardSelectorScene", Host.LevelAsked);
		Assert.True (GameState.Instance.getGamePaused ());
		Assert.Empty (Host.Errors);

		// The counter as the Memory games run it, and the check mark as a touched piece shows it.
		CounterScript counter = Make ("Counter", typeof (CounterScript)).GetComponent<CounterScript> ();
		counter.txtCounter = Child (counter.gameObject, "txtCounter", typeof (tk2dTextMesh)).GetComponent<tk2dTextMesh> ();
		// The counter starts at 60 and shows 58 after 2 s. The 5 s spent paused are not counted,
		// so one more second after resuming shows 57.
		counter.initCounter (60f, true, true);
		Host.RunSeconds (2f);
		Assert.Equal ("58", counter.txtCounter.text);
		counter.pauseCounter ();
		Host.RunSeconds (5f);
		counter.resumeCounter ();
		Host.RunSeconds (1f);
		Assert.Equal ("57", counter.txtCounter.text);
		// A check-mark prefab is built by hand. Its copy grows to scale 1 within 0.6 s, and
		// hideWithDelay(1) has shrunk it to 0 by 1.3 s.
		GameObject check = Host.Prefab ("CheckPrefab");
		check.AddComponent<tk2dSprite> ();
		check.AddComponent<CheckScript> ();
		GameObject mark = Object.Instantiate (check);
		mark.GetComponent<CheckScript> ().showWithElasticBounce ();
		mark.GetComponent<CheckScript> ().hideWithDelay (1f);
		Host.RunSeconds (0.6f);
		Assert.Equal (new Vector3 (1, 1, 1), mark.transform.localScale);
		Host.RunSeconds (0.7f);
		Assert.Equal (0f, mark.transform.localScale.x);
	}

	/// <summary>
	/// A piece at y 150 whose order list holds the one place it must take.
	/// </summary>
	static Dictionary<string, object> Word (string image, float x, int order)
	{
		Dictionary<string, object> piece = Piece (image, x, 150);
		piece["order"] = L (order);
		return piece;
	}
	/// <summary>
	/// A position slot drawn with lloc.png at y 400 and z 3.
	/// </summary>
	static Dictionary<string, object> Slot (float x) { return D ("imageName", "lloc.png", "initialX", x.ToString (), "initialY", "400", "initialZ", "3"); }

	[Fact]
	public void OrderedPiecesArePlacedOneAfterAnotherAndAPieceOutOfTurnIsAFail ()
	{
		WriteNotebook ("Frases");
		// Only the first word has a final point, x 200 and y 400; the other words are laid out
		// after it.
		Dictionary<string, object> first = Word ("el", 700, 1);
		first["finalX"] = "200";
		first["finalY"] = "400";
		WriteCard (Book + "F01", "Arrastre", D ("hasOrderSolution", true),
			new Dictionary<string, Vector2> { { "el", new Vector2 (60, 60) }, { "gat", new Vector2 (100, 60) }, { "menja", new Vector2 (140, 60) }, { "lloc", new Vector2 (100, 60) } },
			Page (1, "DraggableElements", L (first, Word ("gat", 300, 2), Word ("menja", 500, 3)), "PositionElements", L (Slot (230), Slot (330), Slot (450))),
			Page (2, "DraggableElements", L (Word ("el", 300, 2), Word ("gat", 600, 1)), "PositionElements", L (Slot (230), Slot (330))));
		// The position prefab is built with a sprite, a collider and PositionScript.
		RegisterViewerPrefabs (typeof (DraggableOrdenadoScript));
		GameObject position = ViewerPrefab ("PositionPrefab");
		position.AddComponent<tk2dSprite> ();
		position.AddComponent<BoxCollider> ();
		position.AddComponent<PositionScript> ();
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<SeleccionArrastreOrdenadoScript> ("Controller");
		Host.Run (2);
		CloseInfoBox (s.Controller);

		Page page = s.Controller.getCurrentPage ();
		// One goal per draggable, three here.
		Assert.Equal (3, page.SuccessGoals);
		GameObject el = s.Element ("el"), gat = s.Element ("gat"), menja = s.Element ("menja");
		// gat has order 2, so dropping it first is a fail; after 0.6 s it is back at x 300 and y
		// 150, at z -2.
		Drop (gat, new Vector3 (300, 400, 0));
		Assert.Equal (1, page.Fails);
		Assert.True (s.Fail.isPlaying);
		Host.RunSeconds (0.6f);
		Assert.Equal (new Vector3 (300, 150, -2), At (gat));

		// Every drop is at the same point (500, 500): only the order decides, and each piece then
		// moves to its place in the row.
		foreach (GameObject word in new[] { el, gat, menja }) {
			Drop (word, new Vector3 (500, 500, 0));
			Host.RunSeconds (0.3f);
		}
		Assert.Equal (3, page.SuccessCounter);
		// Each piece keeps its own size, so the row is laid out with those widths: 200 + 30 + 8 + 50 = 288.
		Assert.Equal (new[] { 200f, 288f, 416f }, new[] { el, gat, menja }.Select (p => At (p).x));
		// menja follows the same rule: 288 + 50 + 8 + 70 = 416. All three pieces end at the row's
		// y of 400 at scale 1.
		Assert.All (new[] { el, gat, menja }, p => Assert.Equal ((400f, 1f), (At (p).y, p.GetComponent<tk2dSprite> ().scale.x)));
		Assert.Equal (1, page.Fails);
		// About 1.5 s after the page is done, page 2 is shown.
		Host.RunSeconds (1.5f);
		Assert.Equal (2, s.Controller.getCurrentPage ().NumPage);
		Assert.Equal (new[] { 12, 10 }, s.Dots.listIndicators.Select (d => d.GetComponent<tk2dSprite> ().spriteId));

		// Page 2 puts gat first and el second, so dropping them in that order wins the card.
		Drop (s.Element ("gat"), new Vector3 (500, 500, 0));
		Drop (s.Element ("el"), new Vector3 (500, 500, 0));
		Assert.True (Host.RunUntil (() => Scores ().Count == 1, 90));
		Assert.NotNull (GameObject.Find ("ExitoSplashPrefab(Clone)"));
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// A fitxa tile whose order list holds every place it may take, labelled with Cat of the word.
	/// </summary>
	static Dictionary<string, object> Tile (string word, float x, params int[] places)
	{
		Dictionary<string, object> piece = Piece ("fitxa", x, 150);
		piece["order"] = places.Cast<object> ().ToList ();
		piece["labelText"] = Cat (word);
		return piece;
	}

	[Fact]
	public void InternationalTilesTakeTheirPlacesInOrderWithLabelsPlacedByTheCard ()
	{
		WriteNotebook ("Frases");
		Dictionary<string, object> first = Tile ("the", 700, 1);
		first["finalX"] = "100";
		first["finalY"] = "400";
		// The tiles are shuffled, the placeholders drawn at alpha 0.4, and label settings come
		// from the card's Etiquetas block.
		WriteCard (Book + "F01", "Arrastre", D ("hasOrderSolution", true, "draggableRandom", true, "txtPlaceholder", "0.4",
				"Etiquetas", D ("labelAlignGeneral", "CENTRO", "labelFontNameGeneral", "", "labelFontSizeGeneral", "", "labelPositionGeneral", "CABECERA")),
			new Dictionary<string, Vector2> { { "fitxa", new Vector2 (100, 60) }, { "lloc", new Vector2 (100, 60) } },
			Page (1, "DraggableElements", L (first, Tile ("cat", 300, 2), Tile ("sleeps", 500, 3)), "PositionElements", L (Slot (160), Slot (290), Slot (430))),
			Page (2, "DraggableElements", L (Tile ("hola", 300, 1, 3), Tile ("i", 500, 2), Tile ("adeu", 700, 1, 3)), "PositionElements", L (Slot (160), Slot (290), Slot (430))));
		RegisterViewerPrefabs (typeof (DraggableOrdenadoInternacionalScript));
		GameObject slot = ViewerPrefab ("PositionPrefab");
		slot.AddComponent<tk2dSprite> ();
		slot.AddComponent<BoxCollider> ();
		slot.AddComponent<PositionScript> ();
		// The placeholder prefab is a sliced tile with a txtLabel child, registered under the path
		// the viewer loads it from.
		GameObject shadow = Host.Prefab ("PlaceholderPrefab");
		SlicedTile (shadow);
		Child (shadow, "txtLabel", typeof (tk2dTextMesh));
		Resources.Register ("Prefabs/Viewer/Draggable_Ordenado_Internacional_Placeholder_Prefab", shadow);
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<SeleccionArrastreOrdenadoInternacionalScript> ("Controller");
		// A Next button whose click sends clickNext to the controller.
		tk2dUIItem next = Make ("NextButton", typeof (tk2dSprite), typeof (ButtonScript), typeof (tk2dUIItem)).GetComponent<tk2dUIItem> ();
		next.sendMessageTarget = s.Controller.gameObject;
		next.SendMessageOnClickMethodName = "clickNext";
		Host.Run (2);
		CloseInfoBox (s.Controller);

		Page page = s.Controller.getCurrentPage ();
		// Sorted by x because draggableRandom shuffles the tiles' order.
		GameObject[] tiles = page.ListDraggablesPrefabs.OrderBy (t => t.transform.localPosition.x).ToArray ();
		DraggableOrdenadoInternacionalScript[] words = tiles.Select (t => t.GetComponent<DraggableOrdenadoInternacionalScript> ()).ToArray ();
		float[] widths = tiles.Select (t => t.GetComponent<BoxCollider> ().size.x).ToArray ();
		// Collider widths: two equal tiles and one wider one.
		Assert.Equal (new[] { 120f, 120f, 144f }, widths.OrderBy (w => w));
		// The row is centred on x 512: 120 + 120 + 144 = 384, plus two 10-unit gaps, puts the left
		// edge at 512 - 404 / 2 = 310.
		Assert.Equal (512f - (384f + 20f) / 2, At (tiles[0]).x - widths[0] / 2, 3);
		// Each next centre is the last centre, plus both half widths, plus the 10-unit gap.
		Assert.Equal (At (tiles[0]).x + widths[0] / 2 + 10 + widths[1] / 2, At (tiles[1]).x, 3);
		Assert.All (tiles, t => Assert.Equal (150f, At (t).y));
		// Each placeholder stands exactly where its tile starts, and every label sits at local y
		// 30.
		Assert.All (words, w => Assert.Equal (w.transform.localPosition, w.PlaceHolderPrefab.transform.localPosition));
		Assert.All (words, w => Assert.Equal (30f, w.txtLabel.transform.localPosition.y));
		Assert.Equal (new[] { "cat", "sleeps", "the" }, words.Select (w => w.txtLabel.text).OrderBy (t => t));

		GameObject the = tiles.Single (t => t.GetComponent<DraggableOrdenadoInternacionalScript> ().txtLabel.text == "the");
		GameObject cat = tiles.Single (t => t.GetComponent<DraggableOrdenadoInternacionalScript> ().txtLabel.text == "cat");
		GameObject sleeps = tiles.Single (t => t.GetComponent<DraggableOrdenadoInternacionalScript> ().txtLabel.text == "sleeps");
		// sleeps has order 3, so dropping it first is a fail.
		Drop (sleeps, new Vector3 (500, 500, 0));
		Assert.Equal (1, page.Fails);
		DraggableOrdenadoInternacionalScript held = sleeps.GetComponent<DraggableOrdenadoInternacionalScript> ();
		// The label's sorting order is one above its tile's sliced sprite.
		Assert.Equal (held.slicedSprite.SortingOrder + 1, held.txtLabel.SortingOrder);
		foreach (GameObject word in new[] { the, cat, sleeps }) {
			Drop (word, new Vector3 (500, 500, 0));
			Host.RunSeconds (0.3f);
		}
		// These fit widths 120, 120 and 144 with 8-unit gaps from finalX 100: 100 + 60 = 160, 160
		// + 60 + 8 + 60 = 288, 288 + 60 + 8 + 72 = 428.
		Assert.Equal (new[] { 160f, 288f, 428f }, new[] { the, cat, sleeps }.Select (t => At (t).x));
		Assert.All (new[] { the, cat, sleeps }, t => Assert.Equal (400f, At (t).y));
		Host.RunSeconds (1.5f);
		Assert.Equal (2, s.Controller.getCurrentPage ().NumPage);

		page = s.Controller.getCurrentPage ();
		// On page 2, hola and adeu may each take place 1 or 3, so adeu dropped first is a success.
		GameObject adeu = page.ListDraggablesPrefabs.Single (t => t.GetComponent<DraggableOrdenadoInternacionalScript> ().txtLabel.text == "adeu");
		Drop (adeu, new Vector3 (500, 500, 0));
		Assert.Equal (1, page.SuccessCounter);
		// Next then brings the page to three successes and four fails, and the card is saved as
		// won.
		next.Click ();
		Assert.Equal (3, page.SuccessCounter);
		Assert.Equal (4, page.Fails);
		Assert.True (Host.RunUntil (() => Scores ().Count == 1, 90));
		Assert.Empty (Host.Errors);
	}

	// Shuffled with no placeholders, tiles wider than a row each stand on a row of their own; their
	// background keeps its height in texels (half a unit each here).
	[Fact]
	public void InternationalShuffledTilesWiderThanARowTakeARowEachWithoutPlaceholders ()
	{
		WriteNotebook ("Frases");
		// 41 letters make each tile wider than a row.
		string longWord = new string ('a', 41);
		WriteCard (Book + "F01", "Arrastre", D ("hasOrderSolution", true, "draggableRandom", true), Sprites ("fitxa"),
			Page (1, "DraggableElements", L (Tile (longWord, 300, 1), Tile (longWord, 700, 2))));
		RegisterViewerPrefabs (typeof (DraggableOrdenadoInternacionalScript));
		((GameObject)Resources.Load ("Prefabs/Viewer/DraggablePrefab")).GetComponent<DraggableOrdenadoInternacionalScript> ().slicedSprite
			.SetSprite (tk2dSpriteCollectionData.CreateFromTexturePacker (tk2dSpriteCollectionSize.PixelsPerMeter (2f), "~ fitxa\nr 0 0 50 50\n", new Texture2D (50, 50)), 0);
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<SeleccionArrastreOrdenadoInternacionalScript> ("Controller");
		Host.Run (2);
		CloseInfoBox (s.Controller);

		List<GameObject> tiles = s.Controller.getCurrentPage ().ListDraggablesPrefabs;
		Assert.All (tiles, t => Assert.Equal (25f, t.GetComponent<BoxCollider> ().size.y));
		// Both tiles are centred on x 512: one at y 150, the other 27.5 lower.
		Assert.Equal (new[] { 122.5f, 150f }, tiles.Select (t => At (t).y).OrderBy (y => y));
		Assert.All (tiles, t => Assert.Equal (512f, At (t).x, 3));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PuzzlePiecesAreLaidOutShuffledAndEachDroppedOnItsPlaceWinsTheCard ()
	{
		WriteNotebook ("Puzles");
		WriteCard (Book + "F01", "Puzzle", D (), Sprites ("forat1", "forat2", "forat3", "peca1", "peca2", "peca3"),
			Page (1, "ContainerElements", L (Container ("1", "forat1", 200, 400, "peca1.png"), Container ("2", "forat2", 400, 400, "peca2.png"), Container ("3", "forat3", 600, 400, "peca3.png")),
				"DraggableElements", L (Piece ("peca1", 200, 100, "1"), Piece ("peca2", 400, 100, "2"), Piece ("peca3", 600, 100, "3"))),
			Page (2, "ContainerElements", L (Container ("1", "forat1", 400, 400)), "DraggableElements", L (Piece ("peca1", 400, 100, "1"))));
		RegisterViewerPrefabs (typeof (PuzzleDraggableScript));
		OpenCard (Book + "F01");
		ViewerScene s = BuildViewer<PuzzleScript> ("SeleccionArrastreController");
		Host.Run (2);
		CloseInfoBox (s.Controller);

		PuzzleScript puzzle = (PuzzleScript)s.Controller;
		GameObject[] pieces = { s.Element ("peca1"), s.Element ("peca2"), s.Element ("peca3") };
		// The pieces take x 200, 400 and 600 in some order, all at y 100 and z -1 and at half
		// scale. The holes' colliders are off and the page has three goals.
		Assert.Equal (new[] { 200f, 400f, 600f }, pieces.Select (p => At (p).x).OrderBy (x => x));
		Assert.All (pieces, p => Assert.Equal (new Vector3 (At (p).x, 100, -1), At (p)));
		Assert.All (pieces, p => Assert.Equal (0.5f, p.transform.localScale.x));
		Assert.All (new[] { "forat1", "forat2", "forat3" }, c => Assert.False (s.Element (c).GetComponent<BoxCollider> ().enabled));
		Assert.Equal (2, s.Dots.listIndicators.Count);
		Assert.False (s.Controller.getListAvalaiblePages ()[1].PageContainer.activeSelf);
		Assert.Equal (3, puzzle.getCurrentPage ().SuccessGoals);

		tk2dUIDragItem drag = pieces[0].GetComponent<tk2dUIDragItem> ();
		// Pressing lifts the piece to z -4 at full scale. Dragging it to the wrong hole and
		// releasing counts a fail after one step; the piece stays active with sprite scale 1.
		drag.Press ();
		Assert.Equal (-4f, At (pieces[0]).z);
		Assert.Equal (1f, pieces[0].transform.localScale.x);
		drag.DragTo (At (s.Element ("forat2")));
		drag.Release ();
		Host.Step ();
		Assert.Equal (1, puzzle.Fails);
		Assert.True (s.Fail.isPlaying);
		Assert.True (pieces[0].activeSelf);
		Assert.Equal (1f, pieces[0].GetComponent<tk2dSprite> ().scale.x);

		GameObject forat1 = s.Element ("forat1"), forat2 = s.Element ("forat2"), forat3 = s.Element ("forat3");
		// On its own hole the piece is destroyed, so the object tests false, and the hole shows
		// its replacement image.
		Drop (pieces[0], At (forat1));
		Assert.False (pieces[0]);
		Assert.True (s.Success.isPlaying);
		Assert.Equal (1, puzzle.getCurrentPage ().SuccessCounter);
		Assert.True (forat1.transform.Find ("sprImageSustitucion").GetComponent<MeshRenderer> ().enabled);
		// With all three holes filled, page 2 follows after 1.6 s, and its single piece wins the
		// card.
		Drop (pieces[1], At (forat2));
		Drop (pieces[2], At (forat3));
		Host.RunSeconds (1.6f);
		Assert.Equal (2, puzzle.getCurrentPage ().NumPage);
		Drop (s.Element ("peca1"), At (s.Element ("forat1")));
		Assert.True (Host.RunUntil (() => Scores ().Count == 1, 90));
		Assert.NotNull (GameObject.Find ("ExitoSplashPrefab(Clone)"));
		Assert.Equal (Book + "F01", Scores ()[0].ficha);
		Assert.Empty (Host.Errors);
	}
}
