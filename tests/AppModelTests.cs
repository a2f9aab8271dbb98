/*
 * Checks two AppModel helpers: the number formatter, which gives a K or M suffix with three
 * significant digits and AAA for very large values, and ColorFromHSV on a pure hue and on a grey.
 */
using UnityEngine;
using Xunit;

public class AppModelTests : SceneTest {
	[Fact]
	public void FormattedStringsFollowTheirComments(){
		AppModel model = new GameObject("Model").AddComponent<AppModel>();
		Assert.Equal("1.23K", model.CreateFormattedStringFrom(1234));
		Assert.Equal("56.8K", model.CreateFormattedStringFrom(56789));
		Assert.Equal("2.5M", model.CreateFormattedStringFrom(2500000));
		Assert.Equal("AAA", model.CreateFormattedStringFrom(1e21f));
		Assert.Equal("AAA", model.CreateFormattedStringFrom(5e22f));
	}

	[Fact]
	public void ColorFromHSVGivesPureGreenAndGrey(){
		Assert.Equal(new Color(0, 1, 0), AppModel.ColorFromHSV(120, 1, 1));
		// With saturation 0, the hue of 250 has no effect, and every channel takes the value 0.4.
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f), AppModel.ColorFromHSV(250, 0, 0.4f));
	}
}
