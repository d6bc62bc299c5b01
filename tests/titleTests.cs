using System.Linq;
using UnityEngine;
using Xunit;

// What the Title scene does, each with the rules it rests on.
public class titleTests {
	[Fact]
	public void title_page () {
		var game = new play();
		Assert.Equal("texture titleImage1 0,0", game.shown[1]);
		foreach (var button in new[] { "playButton 200,780", "informationButton 550,100", "quitButton 550,10", "twitterButton 10,740", "facebookButton 10,830" })
			Assert.Contains("button " + button + " 80x80", game.shown);
		Assert.Contains("label \"KORVEN / BLUEMARK STUDIO\" 0,920", game.shown);
	}

	[Fact]
	public void saved_progress_read_at_start () {
		var game = new play(("highStage", 3), ("highScore1", 1200), ("highScore3", 34), ("highStar1", 2), ("highStar3", 1));
		game.run("click 240 820");
		Assert.True(game.shows("label \"1-3\""));
		Assert.False(game.shows("label \"1-4\""));
		Assert.Contains("label \"TOTAL-STAR 3/96\" 0,880", game.shown);
		Assert.Contains("label \"TOTAL-SCORE 00001234\" 0,920", game.shown);
	}

	[Theory]
	[InlineData(0, "1-1", 1)]
	[InlineData(40, "8-4", 32)]
	public void highest_stage_is_held_to_1_to_32 (int saved, string last, int buttons) {
		var game = new play(("highStage", saved));
		game.run("click 240 820");
		Assert.Equal(buttons, game.shown.Count(line => line.StartsWith("button stageButton")));
		Assert.True(game.shows("label \"" + last + "\""));
	}

	[Fact]
	public void stage_select_and_back () {
		var game = new play(("highStage", 2), ("highStar1", 2));
		game.run("click 240 820");
		Assert.Equal(new[] { "button stageButton 160,100 80x80", "label \"1-2\" 160,110", "button stageButton 50,100 80x80", "label \"1-1\" 50,110", "texture starSIcon 54,150", "texture starSIcon 81,150", "label \"TOTAL-STAR 2/96\" 2,882" }, game.shown.Skip(5).Take(7));
		game.run("click 590 50");
		Assert.Equal("texture titleImage1 0,0", game.shown[1]);
	}

	[Fact]
	public void stage_names_are_block_and_place () {
		var game = new play(("highStage", 32), ("highScore9", 123456789));
		game.run("click 240 820");
		for (int stage = 1; stage <= 32; stage++) Assert.True(game.shows("label \"" + ((stage + 3) / 4) + "-" + ((stage - 1) % 4 + 1) + "\""));
		Assert.Contains("label \"TOTAL-SCORE 23456789\" 0,920", game.shown);
	}

	[Fact]
	public void picking_a_stage_loads_it_and_1_1_plays_the_opening () {
		var game = new play(("highStage", 7));
		game.pick("2-3");
		Assert.Equal(("scene Stage", 7), (game.shown[0], stageControl.Stage));
		game = new play(("highStage", 7));
		game.pick("1-1");
		Assert.Equal(("scene Title", 1), (game.shown[0], stageControl.Stage));
		Assert.Contains("panel openingImage1_1 -320,-480", game.shown);
	}

	[Fact]
	public void opening_story () {
		var game = new play();
		game.pick("1-1");
		Assert.Single(game.shown, line => line.StartsWith("panel"));
		game.run("wait 3.1");
		Assert.Contains("panel openingImage1_2 -320,-480", game.shown);
		game.run("wait 6");
		Assert.Contains("panel openingImage1_4 -320,-480", game.shown);
		game.run("wait 4.5");
		Assert.Equal(new[] { "panel openingImage1_1 -1280,-480", "panel openingImage1_2 640,-480" }, game.shown.Where(line => line.StartsWith("panel")).Take(2));
		game.run("wait 1");
		Assert.Equal(("scene Stage", 1), (game.shown[0], stageControl.Stage));
	}

	[Fact]
	public void credits_and_back () {
		var game = new play();
		game.run("click 590 140");
		Assert.True(game.shows("label \"CREDITS\\n\\n\\nGAME DESIGN\\nTARO YAMADA"));
		game.run("click 590 50");
		Assert.Equal("texture titleImage1 0,0", game.shown[1]);
	}

	[Fact]
	public void share_opens_the_escaped_address () {
		var game = new play();
		game.run("click 50 780");
		Assert.Contains("url http://twitter.com/home?status=Falling%20Pigs%20http%3A%2F%2Fstudio.example%2Fgame_hobby.htm%23fallingpigs", game.shown);
		game.run("click 50 870");
		Assert.Contains("url http://www.facebook.com/sharer.php?u=Falling%20Pigs%20http%3A%2F%2Fstudio.example%2Fgame_hobby.htm%23fallingpigs", game.shown);
	}

	[Fact]
	public void quit_and_the_back_key () {
		var game = new play();
		game.run("click 240 820", "back");
		Assert.Equal("texture titleImage1 0,0", game.run("click 590 140", "back")[1]);
		Assert.Equal("quit", game.run("back").Last());
		game = new play();
		Assert.Equal("quit", game.run("click 590 50").Last());
	}

	[Fact]
	public void hidden_unlock_of_every_stage_then_every_star () {
		var game = new play();
		game.run("click 240 820");
		for (int press = 1; press <= 31; press++) game.run("click 600 920");
		Assert.Equal(0, PlayerPrefs.GetInt("highStage"));
		game.run("click 600 920");
		Assert.Equal(32, PlayerPrefs.GetInt("highStage"));
		Assert.True(game.shows("label \"8-4\""));
		for (int press = 33; press <= 64; press++) game.run("click 600 920");
		Assert.All(Enumerable.Range(1, 32), stage => Assert.Equal(3, PlayerPrefs.GetInt("highStar" + stage)));
		Assert.Contains("label \"TOTAL-STAR 96/96\" 0,880", game.shown);
	}

	[Fact]
	public void ending_story_after_8_4 () {
		var game = new play(("highStage", 32));
		game.map(1, 1, 1);
		game.pick("8-4");
		Assert.True(game.until(() => stageControl.State == 98));
		game.run("click 390 560");
		Assert.Contains("panel endingImage1_1 -320,-480", game.shown);
		game.run("wait 14.7");
		Assert.True(game.shows("label \"CREDITS"));
		game.run("click 590 50", "click 240 820");
		Assert.Contains("label \"TOTAL-SCORE 00010000\" 0,920", game.shown);
	}
}
