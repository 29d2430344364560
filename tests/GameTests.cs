/*
 * Runs the example program on scripted input and checks its console output: each case turns its
 * '|'-separated commands into lines read by Program.Main, captures everything printed, then
 * requires each expected part in turn, each found after the previous match.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    // Commands, then texts the output holds in that order ('!': never holds).
    [Theory]
    [InlineData("click Play|hold LeftArrow 11|hold UpArrow 2|wait 2", "(-1.00, 0.00) facing left, Rogue_walk_01|(-1.10, 0.20) facing right, Rogue_idle_01")]
    [InlineData("click Play|press Escape|hold RightArrow 3|press Escape|hold RightArrow 3", "(0.00, 0.00) facing right, Rogue_walk_01|shown: Pause|(0.20, 0.00)|shown: Knight")]
    [InlineData("click Play|hold RightArrow 27|press E|press I|press I", "shown: Shop|shown: Inventory, Dialog|shown: Dialog")]
    [InlineData("click Play|hold RightArrow 7|hold LeftArrow 4", "x 1445|x 503|x 1445")]
    [InlineData("click Play", "coins 750")]
    [InlineData("click Play|hold RightArrow 27|press E|click Buy Wizard|click Buy Wizard", "sound: Purchase|coins 350|coins -50")]
    [InlineData("click Play|hold RightArrow 27|press E|click Sell Knight", "sound: Sale|coins 825|Dialog, Wizard;")]
    [InlineData("click Play|hold RightArrow 3|press I|click Equip Wizard|hold LeftArrow 3", "Wizard(Clone) at (0.30, 0.00)|(0.10, 0.00) facing left, Rogue_walk_01")]
    [InlineData("click Play|wait 25", "sound: Greeting")]
    [InlineData("click Play|wait 24", "!Greeting")]
    [InlineData("click Play|hold RightArrow 27|press E|press E|press E|hold LeftArrow 5", "shown: Dialog|shown: Shop, Dialog|shown: Dialog|shown: Shop|shown: Knight")]
    [InlineData("click Play|press I|press E", "shown: Inventory|shown: Knight")]
    [InlineData("click Play|press Escape|click Main menu|click Play|hold RightArrow 3", "shown: Pause|shown: Menu|(0.20, 0.00)")]
    [InlineData("click Quit|click Play", "!Rogue")]
    [InlineData("click Play|press Escape|click Quit|press I", "!Inventory")]
    [InlineData("click Play|hold RightArrow 100|hold UpArrow 60|hold LeftArrow 200|hold DownArrow 120", "(8.39, 0.00)|(8.39, 4.50)|(-8.39, 4.50)|(-8.39, -4.50)")]
    [InlineData("click Play|hold RightArrow+UpArrow 3", "(0.00, 0.20)")]
    [InlineData("click Play|click Buy Knight", "!Purchase")]
    public void Plays(string commands, string expected)
    {
        // Both are static and outlive a case, and Main's loop ends at once while isPlaying is
        // false, so each case restores them first.
        Time.timeScale = 1;
        Application.isPlaying = true;
        var output = new StringWriter();
        Console.SetOut(output);
        // Main returns when ReadLine gives null at the end of this input, unless isPlaying has
        // turned false before.
        Console.SetIn(new StringReader(commands.Replace('|', '\n')));
        Program.Main();
        var text = output.ToString();
        var at = 0;
        foreach (var part in expected.Split('|'))
            if (part[0] == '!')
                Assert.DoesNotContain(part[1..], text);
            else
            {
                Assert.Contains(part, text[at..]);
                // Moves the search start past this match: for coins 350|coins -50 the second text
                // must appear after the first.
                at = text.IndexOf(part, at) + part.Length;
            }
    }
}
