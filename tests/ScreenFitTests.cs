/*
 * Checks that the camera-fitting components scale and place one-unit sprites against a camera view
 * the tests treat as 10 world units tall, for two screen shapes, a phone-sized screen, tiling and
 * viewport conversion. Each component is built through Fit, which lets a test set fields before
 * the component wakes. Expected values are derived from the view width w. Where a test needs a
 * given screen shape, the size is set before "Page1" loads, because the fitted values follow from
 * it.
 */
using System;
using UnityEngine;
using Xunit;

public class ScreenFitTests : Scene
{
	/// <summary>A one-unit sprite that wakes with the fitting script set up as the scene has it.</summary>
	static T Fit<T>(Action<T> set = null) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(100, 100) };
		// Deactivating first defers the new component's Awake until SetActive(true), so fields set
		// by the callback are already in place when the fitting code first runs.
		go.SetActive(false);
		T fit = go.AddComponent<T>();
		if (set != null) set(fit);
		go.SetActive(true);
		return fit;
	}

	/// <summary>
	/// Compares after rounding to three decimal places, which is enough for float results such as
	/// 13.3333.
	/// </summary>
	static void Near(float expected, float actual) { Assert.Equal(expected, actual, 3); }

	[Theory]
	[InlineData(1024, 768)]
	[InlineData(1366, 768)]
	public void SpritesSnapToTheCameraEdges(int width, int height)
	{
		Player.screenWidth = width;
		Player.screenHeight = height;
		Player.Load("Page1");
		// View width in world units from the 10-unit height: 1024x768 gives 13.333, and 1366x768
		// gives about 17.786.
		float w = 10f / height * width;

		var size = Fit<ResizeToCameraSize>(f => { f.scaleToScreen = ResizeToCameraSize.ScaleToScreen.Width; f.xPositionMultiplier = 0.25f; f.yPositionMultiplier = -0.1f; });
		Near(w, size.transform.localScale.x);
		Near(10, size.transform.localScale.y);
		// With yPositionMultiplier -0.1, the centre sits at -0.1 times the 10-unit height, which
		// is -1.
		Near(w * 0.25f, size.transform.position.x);
		Near(-1, size.transform.position.y);

		// This check uses exact equality, unlike the rounded ones: with no sprite, the scale is
		// expected to be exactly (w, 10, 1).
		var unsprited = Fit<ResizeToCameraSize>(f => { f.GetComponent<SpriteRenderer>().sprite = null; f.scaleToScreen = ResizeToCameraSize.ScaleToScreen.Width; });
		Assert.Equal(new Vector3(w, 10, 1), unsprited.transform.localScale);
		Near(10, Fit<ResizeSpriteOnlyToCamera>(f => f.scaleToScreen = ResizeSpriteOnlyToCamera.ScaleToScreen.Height).transform.localScale.x);
		// Turned 90 degrees about z, the sprite's local x runs vertically, so fitting to the
		// screen width is expected to land in the y scale.
		var turned = Fit<ResizeSpriteOnlyToCamera>(f => { f.scaleToScreen = ResizeSpriteOnlyToCamera.ScaleToScreen.Width; f.transform.localRotation = Quaternion.Euler(0, 0, 90); });
		Assert.Equal(new Vector3(10, w, 1), turned.transform.localScale);
		var left = Fit<ResizeToCameraHeightSnapLeft>(f => f.xScaleMultiplier = 1);
		Near(10, left.transform.localScale.y);
		// The centre sits 5 units in from the left edge at -w/2, which is half of the 10-unit
		// fitted size.
		Near(-w / 2 + 5, left.transform.position.x);
		Near(w / 2 - 5, Fit<ResizeToCameraHeightSnapRight>().transform.position.x);
		Near(0, Fit<ResizeToCameraHeightSnapTop>().transform.position.y);
		var bottom = Fit<ResizeToCameraWidthSnapBtm>();
		Near(w, bottom.transform.localScale.y);
		// The square of side w has its bottom on the lower edge at -5, so its centre is at -5 +
		// w/2, about 1.667 for 1024x768.
		Near(-5 + w / 2, bottom.transform.position.y);
		Near(5 - w / 2, Fit<ResizeToCameraWidthSnapTop>().transform.position.y);
		var proportion = Fit<ResizePositionProportionToCamera>(f => { f.xScaleMultiplier = 0.1f; f.yPositionMultiplier = 0.2f; });
		Near(w * 0.1f, proportion.transform.localScale.x);
		// Top edge 5, minus half of the w*0.1 scale, minus 0.2 of the 10-unit height: for 1024x768
		// that is 5 - 0.667 - 2 = 2.333.
		Near(5 - w * 0.05f - 2, proportion.transform.position.y);
		var vignette = new GameObject("vignette").transform;
		var child = Fit<ResizeChildSpritesToCamera>(f => f.vignetteElements = new[] { vignette });
		Near(w / 20.48f, child.transform.localScale.x);
		Near(10 / 15.36f * 10 / 15.36f / 2, vignette.position.y);

		var corner = Fit<ThreeDObjectAlignment>(f => { f.xPositionMultiplier = 1; f.xFinalAdjustment = -1; });
		// xPositionMultiplier 1 puts x at the right edge w/2, and the -1 adjustment is then
		// applied; y is expected at the bottom edge, -5.
		Assert.Equal(new Vector3(w / 2 - 1, -5, 0), corner.transform.position);
		Near(-w / 2, Fit<PositionRelativeToScreen>(f => f.xPositionMultiplier = -0.5f).transform.position.x);
		var edge = Fit<ScreenRelativePosition>(f => { f.screenEdge = ScreenRelativePosition.ScreenEdge.RIGHT; f.xOffset = -1; });
		var top = Fit<ScreenRelativePosition>(f => { f.screenEdge = ScreenRelativePosition.ScreenEdge.TOP; f.yOffset = -1; });
		var plane = Fit<PlaneSize>();
		// These three results are read only after one frame has run.
		Player.Frame();
		Near(w, plane.BGSize.x);
		Near(w / 2 - 1, edge.transform.position.x);
		// The top edge at 5 plus the -1 offset.
		Near(4, top.transform.position.y);
	}

	[Fact]
	public void PhonesGetSmallerArtAndTheirOwnSprites()
	{
		Player.screenWidth = 1136;
		Player.screenHeight = 640;
		Player.dpi = 326;
		Player.Load("Page1");
		var phone = Fit<ResizeForiPhone>(f => f.scaleMultiplier = 1);
		// For 1136x640, w = 17.75, so 10/17.75/0.75/2 + 0.8 is about 1.1756.
		float size = 10f / (10f / 640 * 1136) / 0.75f / 2 + 0.8f;
		Near(size, phone.transform.localScale.x);
		var late = Fit<ResizeForiPhoneLateUpdate>();
		Player.Frame();
		Player.Frame();
		// After two frames, the late-update version's scale is expected to be the square of that
		// factor.
		Near(size * size, late.transform.localScale.x);
		// The scroll view is built inactive for the same reason as in Fit. It is then checked for
		// a width of 100/1.04, about 96.15, and a height of 80.
		var scroll = new GameObject("scroll", typeof(RectTransform));
		scroll.SetActive(false);
		scroll.AddComponent<ResizeScrollViewiPhone>();
		scroll.SetActive(true);
		Assert.Equal(new Vector2(100 / (0.8f * 1.3f), 80), scroll.GetComponent<RectTransform>().sizeDelta);
		var tall = new Sprite { name = "568" };
		var sprites = Fit<DifferentSpriteForDifferentAspectRatio>(f => f.iPhone568_2x = tall);
		Assert.Same(tall, sprites.GetComponent<SpriteRenderer>().sprite);

		// After Reset and a fresh load, without the phone screen settings, no shrink factor is
		// expected, so the scale is 1.
		Player.Reset();
		Player.Load("Page1");
		Near(1, Fit<ResizeForiPhone>().transform.localScale.x);
	}

	[Fact]
	public void TilesFillTheSpriteAndViewportPointsRoundTrip()
	{
		Player.Load("Page1");
		var tiled = new GameObject("ground", typeof(SpriteRenderer));
		tiled.GetComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(100, 100) };
		tiled.transform.localScale = new Vector3(3, 2, 1);
		tiled.SetActive(false);
		tiled.AddComponent<TileSprite>();
		tiled.SetActive(true);
		// A 3 by 2 scale yields six child tiles, and the parent's own renderer is turned off.
		Assert.Equal(6, tiled.transform.childCount);
		Assert.False(tiled.GetComponent<SpriteRenderer>().enabled);
		var flipped = new GameObject("flipped ground", typeof(SpriteRenderer));
		flipped.GetComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(100, 100) };
		flipped.transform.localScale = new Vector3(-3, 2, 1);
		// Added while active and with a negative x scale, the tile count is still six.
		flipped.AddComponent<TileSprite>();
		Assert.Equal(6, flipped.transform.childCount);

		Vector3 world = new Vector3(2, -1, 5);
		Vector3 normalized = Camera.main.WorldToNormalizedViewportPoint(world);
		// With no size set, the expected value uses a 1024 by 768 view: 0.5 + 2/13.333 = 0.65.
		Near(0.5f + 2 / (10f / 768 * 1024), normalized.x);
		Vector3 back = Camera.main.NormalizedViewportToWorldPoint(normalized);
		Near(world.x, back.x);
		Near(world.z, back.z);
	}
}
