using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, then the rules under them, through the example host as it joins the scripts.
/// </summary>
public class GameTests
{
	// Source 3,0 up through wire 3,1, junction 3,2 and wire 3,3 to a bomb at 3,4; from the junction a
	// 14 leads right to a trap at 5,2.
	const string main = "0 0 0 0 0 0 0 0\n0 0 0 17 0 0 0 0\n0 0 0 13 0 0 0 0\n0 0 0 10 14 18 0 0\n0 0 0 13 0 0 0 0\n0 0 0 16 0 0 0 0";
	// Source 0,2 right through wire 1,2 to a bomb at 2,2, and up through a 15 to a bomb at 0,4.
	const string detour = "0 0 0 0 0 0 0 0\n17 0 0 0 0 0 0 0\n15 0 0 0 0 0 0 0\n16 12 17 0 0 0 0 0\n0 0 0 0 0 0 0 0\n0 0 0 0 0 0 0 0";
	// Source 0,0 and hub 2,0 lead right to a bomb at 4,0; above each, a wire end not facing them
	// leads to a trap.
	const string hubs = "0 0 0 0 0 0 0 0\n0 0 0 0 0 0 0 0\n0 0 0 0 0 0 0 0\n0 0 0 0 0 0 0 0\n1 18 1 18 0 0 0 0\n16 1 11 1 17 0 0 0";
	
	StringWriter output = new StringWriter();
	Program game;
	
	public GameTests()
	{
		File.Delete("PlayerPrefs.txt");
		Console.SetOut(output);
	}
	
	// Launches the game on a board and returns what the launch printed.
	string Launch(string board)
	{
		output.GetStringBuilder().Clear();
		game = new Program(board.Split('\n'));
		return output.ToString();
	}
	
	// Runs the commands and returns what they printed.
	string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			game.Command(command);
		return output.ToString();
	}
	
	// Launches the game on a board and starts its first puzzle; returns what the start printed.
	string Start(string board)
	{
		Launch(board);
		return Run("space", "space");
	}
	
	ControlScript Control()
	{
		return GameObject.FindGameObjectWithTag("Control").GetComponent<ControlScript>();
	}
	
	[Fact]
	public void TitleResetsBombsTurnsCameraAndLoadsPuzzleOnSpace()
	{
		PlayerPrefs.SetInt("bombs", 3);
		Launch(main);
		Assert.Equal(0, PlayerPrefs.GetInt("bombs"));
		Assert.Equal("", Run("wait 24"));
		Assert.Equal("Main Camera turns to 90,0,0\nmusic starts\n", Run("wait 1"));
		Assert.Contains("loads level puzzle0", Run("space"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Control"));
	}
	
	[Fact]
	public void SpaceStartsPuzzleWithCameraMusicAndTimer()
	{
		Launch(main);
		Assert.EndsWith("Press Space to start.\n", Run("space"));
		string shown = Run("space");
		Assert.StartsWith("Main Camera turns to 90,0,0\nmusic starts\n", shown);
		Assert.True(Control().ingame);
		Assert.Equal("10\n", Run("wait 1"));
	}
	
	[Fact]
	public void PowerFollowsCheapestRouteWithFlowOnItsLinks()
	{
		string shown = Start(main);
		string powered = "";
		for (int x = 0; x < 8; x++)
			for (int z = 0; z < 6; z++)
				if (Control().TS[x, z].powered) powered += x + "," + z + " ";
		Assert.Equal("3,0 3,1 3,2 3,3 3,4 ", powered);
		Assert.Contains("Link 3,3.5 particles start", shown);
		Assert.DoesNotContain("Link 3.5,2", shown);
	}
	
	[Fact]
	public void ClickCutsWireAndPowerMovesWithItsFlow()
	{
		Start(main);
		string shown = Run("click 3 3");
		TileScript wire = Control().TS[3, 3];
		Assert.True(wire.cut);
		Assert.Same(wire.cuttex, wire.renderer.material);
		Assert.StartsWith("plays snip\n", shown);
		Assert.Contains("Link 3,2.5 particles stop", shown);
		Assert.Contains("Link 4.5,2 particles start", shown);
	}
	
	[Fact]
	public void WinningFourPuzzlesEndsInYouWin()
	{
		Launch(main);
		Run("space");
		for (int puzzle = 1; puzzle <= 4; puzzle++)
		{
			string shown = Run("space", "click 3 1");
			Assert.Contains("plays victory", shown);
			Assert.EndsWith("Press Space to continue.\n", shown);
			Assert.Contains(puzzle < 4 ? "loads level puzzle" + puzzle : "You win!", Run("space"));
			Assert.Equal(puzzle, PlayerPrefs.GetInt("bombs"));
		}
		Assert.Equal(2, PlayerPrefs.GetInt("state"));
	}
	
	[Fact]
	public void PowerOnTrapSoundsAlarmThenExplosionThenDeath()
	{
		Start(main);
		Assert.Contains("plays alarm", Run("click 3 3"));
		Assert.Equal(1, PlayerPrefs.GetInt("state"));
		Assert.Equal("", Run("wait 99"));
		Assert.Equal("plays explode\nmusic stops\nMain Camera turns to 0,0,0\n", Run("wait 1"));
		Assert.Equal("", Run("wait 149"));
		Assert.Equal("You are dead.\n", Run("wait 1"));
	}
	
	[Theory]
	[InlineData(1, "You are dead.")]
	[InlineData(2, "You win!")]
	public void StoredEndReopensOnItsScreen(int state, string screen)
	{
		PlayerPrefs.SetInt("state", state);
		Assert.Equal("loads level puzzle0\n" + screen + "\n", Launch(main));
	}
	
	[Fact]
	public void RouteThroughFifteenLosesToOneThroughNone()
	{
		Start(detour);
		Assert.True(Control().TS[2, 2].powered);
		Assert.False(Control().TS[0, 4].powered);
	}
	
	[Fact]
	public void SourceAndHubJoinOnlyFacingWireEnds()
	{
		Start(hubs);
		Assert.True(Control().TS[4, 0].powered);
		Assert.False(Control().lose);
	}
	
	[Fact]
	public void TimeoutShowsWarningOnPoweredBombOnly()
	{
		Start(detour);
		Run("wait 499");
		string shown = Run("wait 1");
		Assert.Contains("Warning 2,2 particles start", shown);
		Assert.DoesNotContain("Warning 0,4", shown);
		Assert.Contains("plays alarm", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("state"));
	}
	
	[Fact]
	public void ClickBeforeStartOnNonWireOrOnCutWireChangesNothing()
	{
		Launch(detour);
		Run("space");
		Assert.DoesNotContain("snip", Run("click 1 2", "space", "click 0 3"));
		Assert.False(Control().TS[1, 2].cut);
		Assert.Contains("snip", Run("click 1 2"));
		Assert.DoesNotContain("snip", Run("click 1 2"));
	}
}
