using System.Linq;
using UnityEngine;
using Xunit;

public class LatePageTests : Scene
{
	[Fact]
	public void Page15FindsTheBedroomsEightThings()
	{
		Page15Controller page = Page<Page15Controller>("Page15", p =>
		{
			p.gameObject.AddComponent<AudioSource>();
			string[] names = { "lamp", "snowglobe", "flowerLeft", "flowerRight", "teddy", "daisiesBackLeft", "daisiesBackRight", "daisiesFront" };
			BoxCollider2D[] things = names.Select((n, i) =>
			{
				var thing = new GameObject(n, typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
				thing.transform.position = new Vector3(-5.25f + 1.5f * i, 0, 0);
				return thing.GetComponent<BoxCollider2D>();
			}).ToArray();
			p.lamp = things[0]; p.snowglobe = things[1]; p.flowerLeft = things[2]; p.flowerRight = things[3];
			p.teddy = things[4]; p.daisiesBackLeft = things[5]; p.daisiesBackRight = things[6]; p.daisiesFront = things[7];
			new GameObject("snow", typeof(ParticleSystem)).transform.SetParent(p.snowglobe.transform);
			p.glowStartColor = new Color(1, 1, 1, 0);
			p.glowEndColor = Color.white;
			p.buttercupArm = new GameObject("arm", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			var finalDaisy = new GameObject("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer));
			new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(finalDaisy.transform);
			p.finalDaisiesList.Add(finalDaisy);
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page12", Player.log);

		foreach (BoxCollider2D thing in new[] { page.lamp, page.flowerLeft, page.flowerRight, page.teddy, page.daisiesBackLeft, page.daisiesBackRight, page.daisiesFront })
		{
			Player.TapWorld(thing.transform.position);
			Assert.False(thing.enabled);
		}
		Player.TapWorld(page.lamp.transform.position);
		Assert.Single(Player.log, "Sound: lampSFX");
		Assert.True(page.lamp.GetComponent<Animator>().GetBool("shake") && page.teddy.GetComponent<Animator>().GetBool("smile"));
		Player.Run(1.2f);
		Assert.Equal(1f, page.daisiesFront.GetComponent<SpriteRenderer>().color.a, 1);
		Assert.False(page.buttercupArm.GetBool("point"));

		Player.acceleration = new Vector3(2, 0, -1);
		Player.Run(0.1f);
		Player.acceleration = new Vector3(0, 0, -1);
		Assert.True(page.snowglobe.GetComponent<Animator>().GetBool("shake"));
		Assert.True(page.snowglobe.GetComponentInChildren<ParticleSystem>().emissionRate > 0);
		Player.Run(1);
		Assert.Contains(page.glows, g => g.color.a > 0.5f);
		Player.Run(0.5f);
		Assert.True(page.buttercupArm.GetBool("point"));
		Player.Run(8);
		Assert.False(page.finalDaisiesList[0].GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0f, Upright(page.prevPageSign), 2);
		Assert.Equal(0f, Upright(page.nextPageSign), 2);
	}
}
