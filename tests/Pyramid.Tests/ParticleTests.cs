/*
 * Checks that PlayParticle moves the scene's only particle system to the given local position and
 * starts it, which was idle after launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ParticleTests : Table
{
	[Fact]
	public void PlayParticleMovesTheStarEmitterThereAndPlays()
	{
		Game game = Launch();
		ParticleSystem stars = Scene.All().Select(g => g.GetComponent<ParticleSystem>()).Single(p => p != null);
		Assert.False(stars.isPlaying);

		game.PlayParticle(new Vector3(120, -40, 0));
		Assert.Equal(new Vector3(120, -40, 0), stars.transform.localPosition);
		Assert.True(stars.isPlaying);
	}
}
