/*
 * Checks two caption helpers by counting log lines and reading positions. ScrollBarIssues logs a
 * correction while frames run, keeps going for a while after userScrolls, and starts again when
 * re-enabled. ScrollingTextAppearance places its text low at load and lifts it on the second
 * loadIt.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scroll bar correction and the scrolling text of the caption.</summary>
public class CaptionTextHelperTests : SceneTest
{
    [Fact]
    public void ScrollBarIsCorrectedUntilTheUserScrollsAndAgainWhenEnabledAnew()
    {
        ScrollBarIssues scrollBar = null;
        Load(() => scrollBar = Make("Scrollbar").AddComponent<ScrollBarIssues>());
        // Five frames, with the user scrolling after two, yield 3 corrections; re-enabling and
        // running two more frames bring the total to 6.
        Engine.Run(2);
        scrollBar.userScrolls();
        Engine.Run(3);
        Assert.Equal(3, Count("Scrollbar correction"));

        scrollBar.gameObject.SetActive(false);
        scrollBar.gameObject.SetActive(true);
        Engine.Run(2);
        Assert.Equal(6, Count("Scrollbar correction"));
    }

    [Fact]
    public void TextStartsBelowAndComesUpOnTheSecondLoad()
    {
        ScrollingTextAppearance text = null;
        Load(() =>
        {
            var go = Make("Description-Text");
            go.AddComponent<Text>();
            go.transform.position = new Vector3(5, 40, 0);
            text = go.AddComponent<ScrollingTextAppearance>();
        });
        var rect = text.GetComponent<RectTransform>();
        // Before any loadIt, y is already -100, while x and z keep their values.
        Assert.Equal(new Vector3(5, -100, 0), rect.position);

        // The first loadIt leaves y at -100; the second brings it to 0.
        text.loadIt();
        Assert.Equal(-100f, rect.position.y);
        text.loadIt();
        Assert.Equal(new Vector3(5, 0, 0), rect.position);
    }

    /// <summary>
    /// Counts matching lines the same way as in the browser tests: each removed occurrence of the
    /// line plus its newline shortens the split by one.
    /// </summary>
    int Count(string line) => Log.Split('\n').Length - Log.Replace(line + "\n", "").Split('\n').Length;
}
