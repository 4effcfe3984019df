/*
 * Drives the game through Game's typed commands and PlayerDataSystem calls to check how magazines
 * become puzzle pieces, how a repeated piece is handled, how completing a rank raises an animal,
 * and what the piece lotteries may draw. Piece IDs are an animal ID, a rank and a part joined by
 * underscores, which the last test splits apart to check each draw. Some tests restart on the same
 * data folder, so their checks read what was saved and loaded back.
 */
using System.Linq;
using BigNumber;
using Xunit;

// The album and magazines: puzzle pieces, repeats and animal ranks.
public class AlbumTests
{
    /// <summary>
    /// Path of the first magazine entry on the album's box page; its buttons answer "not active:
    /// path" while hidden.
    /// </summary>
    const string Magazine = "AlbumPage/GameObjectBoxPage/ShopMoneyElement1";
    /// <summary>
    /// Hippo rank-1 piece ID without its part, so appending 1 to 4 names each part.
    /// </summary>
    const string Hippo = "1000010_1_";

    [Fact]
    public void AMagazineFromCollectingAndOneBoughtInTheAlbumBecomePuzzlePieces()
    {
        Game game = new Game().PlaceElephant();
        Game.Data.NoobStep = NoobStepName.Clear;
        game = game.Restart();
        // Each round waits and collects, for at most 300 rounds, stopping once a magazine lands in
        // the box.
        for (int i = 0; i < 300 && Game.Data.Box == 0; i++)
        {
            game.Do("wait 2; tap ZooGroup/Elephant(Clone)");
        }
        Assert.True(PopupPageGetFirstMagazine.Instance.IsOpen);
        // The first-magazine popup closes by itself within 3.5 seconds.
        game.Do("wait 3.5");
        Assert.False(PopupPageGetFirstMagazine.Instance.IsOpen);
        Assert.True(game.Find("GameUIButton/GameObjectImageHaveBack").activeSelf);

        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonAlbum");
        // On the album's first tab the buy button is hidden, so clicking it is refused.
        Assert.Equal("not active: " + Magazine + "/ButtonBuy", game.Do("click " + Magazine + "/ButtonBuy").Trim());
        game.Do("click AlbumPage/ButtonBox");
        Assert.False(game.Find("AlbumPage/GameObjectPuzzlePage/RectTransformPuzzleGroupContent").activeInHierarchy);
        Assert.Equal("Open (1)", game.Text(Magazine + "/GameObjectButtonOpen/TextButtonOpen"));
        // Opening uses up the one magazine, so Box drops to 0 and the open button hides.
        game.Do("click " + Magazine + "/GameObjectButtonOpen; wait 1; click PopupPagePuzzle/ImageFadeWhite");
        Assert.True(PopupPagePuzzle.Instance.IsOpen);
        game.Do("wait 1.5; click PopupPagePuzzle/ImageFadeWhite");
        Assert.False(PopupPagePuzzle.Instance.IsOpen);
        Assert.Equal(0, Game.Data.Box);
        Assert.Equal("not active: " + Magazine + "/GameObjectButtonOpen", game.Do("click " + Magazine + "/GameObjectButtonOpen").Trim());

        // With 100000, buying leaves 90K, so the magazine cost 10K, and the next one is priced at
        // 30K.
        Game.Main.Money = new StdBigNumber("100000");
        game.Do("wait 0.1; click " + Magazine + "/ButtonBuy; wait 2.5");
        Assert.StartsWith("A new ", game.Text("PopupPagePuzzle/TextAward"));
        game.Do("click PopupPagePuzzle/ImageFadeWhite");
        Assert.Equal("90K", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal("30K", game.Text(Magazine + "/TextCost"));

        game.Do("click AlbumPage/GameObjectButtonClose; click GameUIButton/RectTransformLeftGroup/GameObjectButtonAlbum");
        // Exactly two puzzle counts must read 1/4 after the two pieces gained.
        string[] shown = game.Do("show").Split('\n');
        Assert.Equal(2, shown.Count(line => line.Contains("/TextPuzzle: 1/4")));
        Assert.Contains("AlbumPage/TextRankHave0: 9/18", shown.Select(line => line.Trim()));
        Assert.Contains("AlbumPage/TextRankHave1: 0/18", shown.Select(line => line.Trim()));
    }

    [Fact]
    public void ARepeatPieceIsKeptOnceAndGivesDiamonds()
    {
        Game game = new Game();
        // False for a new piece and true for the repeat, which is kept once (still 1/4) and adds 5
        // diamonds instead.
        Assert.False(Game.Data.AddPuzzle(Hippo + "1", false));
        Assert.True(Game.Data.AddPuzzle(Hippo + "1", true));
        Assert.Equal("5", game.Text("GameMainSystem/TextDaimond"));
        game.Do("wait 2.5");
        Assert.True(game.Find("PopupPagePuzzle/GameObjectDiamondGroup").activeSelf);
        Assert.StartsWith("A duplicate piece!", game.Text("PopupPagePuzzle/TextAward"));
        Assert.Equal("1/4", game.Text("PopupPagePuzzle/RectTransformThisPage/PuzzleElement(Clone)/TextPuzzle"));
    }

    [Fact]
    public void ACompletedRankRaisesTheAnimalAndLetsItBeChosen()
    {
        Game game = new Game();
        // Three of the hippo's four rank-1 parts.
        for (int part = 1; part <= 3; part++)
        {
            Game.Data.AddPuzzle(Hippo + part, false);
        }
        const string hippo = "SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[1]";
        // With its rank-1 set incomplete the hippo shows 3/4 and cannot be chosen, so place 0
        // stays empty.
        game.Do("tap ZooGroup/ZooPlace(Clone)[0]; click " + hippo);
        Assert.Equal("3/4", game.Text(hippo + "/TextPuzzle"));
        Assert.Null(Game.Data.AnimalObject[0]);

        Game.Data.AddPuzzle(Hippo + "4", false);
        // Eight parts each of ranks 2 and 3 give the elephant rank 2; rank 3 counts only once its
        // ninth part is in.
        for (int part = 1; part <= 8; part++)
        {
            Game.Data.AddPuzzle("1000001_3_" + part, false);
            Game.Data.AddPuzzle("1000001_2_" + part, false);
        }
        Assert.Equal(2, Game.Data.AnimalNowRank(1000001));
        Game.Data.AddPuzzle("1000001_3_9", false);
        Assert.Equal(3, Game.Data.AnimalNowRank(1000001));

        // The restart reloads the saved pieces; the finished hippo set now gives it rank 1, so it
        // can be placed.
        Game.Data.NoobStep = NoobStepName.Clear;
        game = game.Restart();
        Assert.Equal(1, Game.Data.AnimalNowRank(1000010));
        game.Do("tap ZooGroup/ZooPlace(Clone)[0]");
        Assert.Equal("Rank 1", game.Text(hippo + "/TextRank"));
        Assert.Equal("0/4", game.Text(hippo + "/TextPuzzle"));
        game.Do("click " + hippo);
        Assert.Equal(1000010, Game.Data.AnimalObject[0].ID);
        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonAlbum");
        Assert.Equal("10/18", game.Text("AlbumPage/TextRankHave0"));
        Assert.Equal("1/18", game.Text("AlbumPage/TextRankHave2"));
    }

    [Fact]
    public void TheLotteriesDrawOnlyNextRankPiecesAndTheNoRepeatOneNeverAHeldPiece()
    {
        new Game();
        Game.Data.AddPuzzle(Hippo + "1", false);
        Game.Data.AddPuzzle(Hippo + "3", false);
        Game.Data.AddPuzzle(Hippo + "4", false);
        // With parts 1, 3 and 4 held, the no-repeat draw has only part 2 left, every one of 30
        // times.
        for (int i = 0; i < 30; i++)
        {
            Assert.Equal(Hippo + "2", PuzzleSystem.PuzzleLotteryNoReapeatReturn(1000010));
        }

        for (int rank = 1; rank <= 5; rank++)
        {
            for (int part = 1; part <= PuzzleSystem.PartCount(rank); part++)
            {
                Game.Data.AddPuzzle(PuzzleSystem.PuzzleID(1000001, rank, part), false);
            }
        }
        // Filling all five ranks with PartCount parts each leaves the elephant nothing to draw, so
        // the no-repeat lottery gives an empty string.
        Assert.Equal(5, Game.Data.AnimalNowRank(1000001));
        Assert.Equal(string.Empty, PuzzleSystem.PuzzleLotteryNoReapeatReturn(1000001));

        // Over 300 draws the general lottery never picks the maxed elephant and always gives a
        // valid part of the animal's next rank.
        for (int i = 0; i < 300; i++)
        {
            string[] piece = PuzzleSystem.PuzzleLotteryReturn().Split('_');
            int animalID = int.Parse(piece[0]);
            Assert.NotEqual(1000001, animalID);
            int rank = int.Parse(piece[1]);
            Assert.Equal(Game.Data.AnimalNowRank(animalID) + 1, rank);
            Assert.InRange(int.Parse(piece[2]), 1, PuzzleSystem.PartCount(rank));
        }
    }
}
